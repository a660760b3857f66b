/*
 * Renderer codes that setVRType and changeVideoFilter cast to int; vrtOverlay is 0.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum VideoRenderType
    {
        vrtEVR = 3,
        vrtOverlay = 0,
        vrtVMR7 = 1,
        vrtVMR9 = 2
    }
}
