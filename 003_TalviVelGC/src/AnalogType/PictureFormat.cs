/*
 * Image file format codes numbered 1 to 3; no member has the value 0.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum PictureFormat
    {
        pfBMP = 1,
        pfJPG = 2,
        pfPNG = 3
    }
}
