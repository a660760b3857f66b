/*
 * Sample-rate codes rise with rate from 1 to 7; asrERROR takes 0, the enum default.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum AudioSampleRate
    {
        asr176K = 6,
        asr192K = 7,
        asr32K = 1,
        asr44K = 2,
        asr48K = 3,
        asr88K = 4,
        asr96K = 5,
        asrERROR = 0
    }
}
