/*
 * Quality levels ordered 1 to 7, from cqFastest through cqNormal at 4 to cqHighest.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum CaptureQuality
    {
        cqFast = 3,
        cqFaster = 2,
        cqFastest = 1,
        cqHigh = 5,
        cqHigher = 6,
        cqHighest = 7,
        cqNormal = 4
    }
}
