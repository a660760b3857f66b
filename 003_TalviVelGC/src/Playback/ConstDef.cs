/*
 * Volume runs from -10000 to 0; balance runs from 10000 at left maximum to -10000 at right
 * maximum.
 */
namespace TalviVel.GC.Playback
{
    using System;

    public enum ConstDef
    {
        GC_VOLUME_BALANCE = 0,
        GC_VOLUME_LEFTMAX = 0x2710,
        GC_VOLUME_MAX = 0,
        GC_VOLUME_MIN = -10000,
        GC_VOLUME_RIGHTMAX = -10000
    }
}
