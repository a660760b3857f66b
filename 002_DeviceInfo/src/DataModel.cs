using System.Collections.Generic;

namespace DeviceInfo
{
    /// <summary>
    /// Values are fixed from zero in declaration order, so dmSingle is 0, dmHybrid 1 and dmMultiple
    /// 2.
    /// </summary>
    public enum DeviceModel
    {
        /// <summary>单模设备</summary>
        dmSingle = 0,
        /// <summary>混合模型设备</summary>
        dmHybrid,
        /// <summary>多模设备</summary>
        dmMultiple
    };

    /// <summary>
    /// stUnknow is 0, so a default value reads as an unknown source type.
    /// </summary>
    public enum TVSourceType
    {
        /// <summary>未知设备类型</summary>
        stUnknow = 0,
        /// <summary>DVB-T射频高频广播电视设备</summary>
        stDVBT,
        /// <summary>DVB-S卫星广播电影设备</summary>
        stDVBS,
        /// <summary>ATSC广播电视设备</summary>
        stATSC,
        /// <summary>ISDB-T</summary>
        stISDBT,
        /// <summary>DMB－TH广播电影设备</summary>
        stDMBTH,
        /// <summary>DVB-C广播电视设备</summary>
        stDVBC
    }

    /// <summary>
    /// As a struct it is copied on assignment, but both lists stay shared between copies.
    /// </summary>
    public struct DevInformation
    {
        /// <summary>设备名称</summary>
        public string DevName;
        public string ID;                         // 设备ID
        /// <summary>
        /// Held as an int rather than DeviceModel, so any integer fits, including ones outside the
        /// enum.
        /// </summary>
        public int Model;                       // 设备模型
        /// <summary>
        /// Null by default until assigned.
        /// </summary>
        public List<DigitalDevInfo> DigitalInfo;      // 数字端口信息
        public List<AnalogDevInfo> AnalogInfo;       // 模拟端口信息

        public bool HardwareEncoder;            // HardwareEncoder 标志

        public bool LineIn;                     // LineIn 标志

        public bool RDS;                        // RDS 标志

        /// <summary>是否有中间件</summary>
        public bool ExtraDev;

        /// <summary>设备的类型</summary>
        public string DevType;

        /// <summary>
        /// 设备支持的分辨率
        /// </summary>
        public string SupportResolution;

        /// <summary>
        /// 支持的设备的比特率
        /// </summary>
        public string SupportBitrate;

        /// <summary>
        /// 设备的输出比特率
        /// </summary>
        public string Bitrate;

        /// <summary>
        /// 设备的输出的分辨率
        /// </summary>
        public string Resolution;

        /// <summary>
        /// 支持的输入源
        /// </summary>
        public string SupportInputSource;
    }

    /// <summary>
    /// One digital tuner: its BDA source and receiver filters with their device paths, the broadcast
    /// type (a TVSourceType value) and the digital radio sources found.
    /// </summary>
    public struct DigitalDevInfo
    {
        public string SourceFilter;
        public string SourcePath;
        public string ReceiverFilter;
        public string ReceiverPath;
        public int SourceType;
        /// <summary>DAB radio source available</summary>
        public bool DAB;
        /// <summary>digital FM radio source available</summary>
        public bool DFM;
    }

    /// <summary>
    /// One analog tuner: the names and device paths of its filters, and the inputs and modes it
    /// supports.
    /// </summary>
    public struct AnalogDevInfo
    {
        public string TVAudioFilter;
        public string TVAudioPath;
        public string CrossbarFilter;
        public string CrossbarPath;
        public string TVTunerFilter;
        public string TVTunerPath;
        public string CaptureFilter;
        public string CapturePath;
        public string AudioCapture;
        public string AudioCapturePath;
        public string CompressorFilter;
        public string CompressorPath;
        public bool FM;
        public bool MultiLanguage;
        public bool Composite;
        public bool SPDIF;
        public bool SVideo;
        public bool Ypbpr;
        public bool SerialDigital;
        public bool MIC;
    }

    /// <summary>
    /// All three fields are plain strings with no check for empty or duplicate values.
    /// </summary>
    public struct DevCustomDef
    {
        public string groupTypeName;
        public string deviceTypeName;
        public string deviceID;
    }
}
