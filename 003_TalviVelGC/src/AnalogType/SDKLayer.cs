/*
 * Layer codes run from source at 1 through middle at 2 to display at 3.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum SDKLayer
    {
        slDisplayLayer = 3,
        slMiddleLayer = 2,
        slSourceLayer = 1
    }
}
