/*
 * Video standard flags in which each nonzero value is a single bit; vsSECAM_BG shares 0x1000 with
 * vsSECAM_B, and vsSECAM_DK shares 0x2000 with vsSECAM_D, so each of those pairs compares equal.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum VideoStandard
    {
        vsNone = 0,
        vsNTSC_M = 1,
        vsNTSC_M_J = 2,
        vsPAL_60 = 0x800,
        vsPAL_BG = 0x10,
        vsPAL_DK = 0x20,
        vsPAL_I = 0x100,
        vsPAL_M = 0x200,
        vsPAL_N = 0x400,
        vsSECAM_B = 0x1000,
        vsSECAM_BG = 0x1000,
        vsSECAM_D = 0x2000,
        vsSECAM_DK = 0x2000,
        vsSECAM_G = 0x4000,
        vsSECAM_K = 0x10000,
        vsSECAM_L = 0x40000
    }
}
