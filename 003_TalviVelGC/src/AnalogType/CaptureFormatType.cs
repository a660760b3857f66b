/*
 * Capture output format codes grouped in numeric ranges: 1 to 14, 100 to 102, 1001 and 1002, and
 * 2002 and 2003; the hex literals 0x65, 0x3e9 and 0x7d3 equal 101, 1001 and 2003.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public enum CaptureFormatType
    {
        cfpAAC = 0x66,
        cfpAVI = 5,
        cfpDivX = 6,
        cfpDVD = 4,
        cfpH264 = 11,
        cfpH264_iPod = 13,
        cfpH264_PSP = 12,
        cfpM101 = 0x3e9,
        cfpM102 = 0x3ea,
        cfpMPEG1 = 1,
        cfpMPEG2 = 3,
        cfpMPEG4 = 8,
        cfpMPEG4_iPod = 10,
        cfpMPEG4_PSP = 9,
        cfpTS = 0x7d3,
        cfpVCD = 2,
        cfpWAVE = 100,
        cfpWMA = 0x65,
        cfpWMV = 14,
        cfpWMVStream = 0x7d2,
        cfpXvid = 7
    }
}
