/*
 * Tuner input kinds; setTunerType casts them to int for the native call.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum AnalogInputType
    {
        aitAntenna = 1,
        aitCable = 0
    }
}
