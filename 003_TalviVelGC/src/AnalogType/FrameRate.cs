/*
 * Frame-rate choices with implicit values 0 to 4 in declaration order.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum FrameRate
    {
        fr25,
        fr29,
        fr30,
        fr50,
        fr60
    }
}
