/*
 * Capture modes; ctNormal is 0, so a default-initialized value selects it.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum CaptureType
    {
        ctNormal = 0,
        ctOnlyAudio = 2,
        ctOnlyVideo = 1
    }
}
