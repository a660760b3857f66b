/*
 * Pixel format codes 1, 2 and 4, with vfNone as 0.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum VideoFormat
    {
        vfNone = 0,
        vfUYVY = 2,
        vfYUY2 = 1,
        vfYVYU = 4
    }
}
