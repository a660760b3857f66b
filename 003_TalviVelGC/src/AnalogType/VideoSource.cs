/*
 * Input source codes passed as int by setVideoSource and changeVideoFilter; vidSrcAuto (0x12,
 * which is 18) follows HDMI at 16 and DVI at 17.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum VideoSource
    {
        vidSrcAuto = 0x12,
        vidSrcComposite = 2,
        vidSrcDVI = 0x11,
        vidSrcHDMI = 0x10,
        vidSrcNone = 0,
        vidSrcSerialDigital = 6,
        vidSrcSVideo = 3,
        vidSrcTVTuner = 1,
        vidSrcYPbPr = 5
    }
}
