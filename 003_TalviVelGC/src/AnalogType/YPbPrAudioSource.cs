/*
 * Audio source codes used by setVideoSource and setYPbPrAudioSource; yasNone is 0.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum YPbPrAudioSource
    {
        yasLineIn = 0x1001,
        yasNone = 0,
        yasSPDIF = 0x1004
    }
}
