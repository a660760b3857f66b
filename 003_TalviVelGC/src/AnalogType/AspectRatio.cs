/*
 * Aspect ratio codes; numeric order differs from declaration order, since ar4_3 is 1.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum AspectRatio
    {
        ar1_1 = 0,
        ar16_9 = 2,
        ar4_3 = 1
    }
}
