/*
 * Audio mode codes that setTVAudioMode casts to int; each member is a distinct single bit.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum TVAudioMode
    {
        tvAudioDualA = 0x10,
        tvAudioDualB = 0x20,
        tvAudioDualC = 0x40,
        tvAudioMono = 1,
        tvAudioStereo = 2
    }
}
