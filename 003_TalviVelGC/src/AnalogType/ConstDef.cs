/*
 * Numeric limits kept as enum members, so callers must cast them to int; volume runs from -10000
 * to 0 and balance from -10000 to 10000 (0x2710).
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum ConstDef
    {
        GC_AUDIO_BALANCE_MAX = 0x2710,
        GC_AUDIO_BALANCE_MIN = -10000,
        GC_DEFAULT_DENOISE_LEVEL = 5,
        GC_DENOISE_LEVEL_MAX = 15,
        GC_DENOISE_LEVEL_MIN = 1,
        GC_FM_LOCK_INTERVAL = 300,
        GC_TV_LOCK_INTERVAL = 300,
        GC_VD_RELOCK_COUNT = 5,
        GC_VD_RELOCK_INTERVAL = 50,
        GC_VOLUME_MAX = 0,
        GC_VOLUME_MIN = -10000
    }
}
