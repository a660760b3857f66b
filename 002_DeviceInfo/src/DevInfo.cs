/*
 * Finds TV tuner and capture hardware through DirectShow device enumeration and builds, for each
 * device, a description of its digital (BDA) and analog tuners and their features. The constructor
 * loads the test and OEM ID lists from INI files in the application's AppData folder, scans
 * several filter categories into the parallel lists DeviceID, DevicePath and bOEMID, and may then
 * narrow them to the device saved in the registry. getDevInfo walks those lists, counts tuners,
 * collects filter names and paths, and reads capabilities from Device.res or OEMDev.res. A missing
 * or unreadable stored value sets Re_Detect, which makes the code probe the hardware in temporary
 * filter graphs, and ResetKWInfo, which has setKWInfo write the results back to Device.res. The
 * tuner counts, TunerIndex, bOEMDev and the graph fields are shared instance state, so the methods
 * must run in the order getDevInfo calls them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using DirectShowLib;
using DirectShowLib.BDA;
using TalviVel;
using INIFile;

namespace DeviceInfo
{
    /// <summary>
    /// One instance holds one detection pass. Build it, then pass getDevInfo an array holding at
    /// least TotalDeviceCount entries whose DigitalInfo and AnalogInfo lists already exist, because
    /// tuner entries are only appended to them.
    /// </summary>
    public class DevInfo
    {
        /// <summary>
        /// Count of accepted devices. It rises with each append in checkDeviceID, so after
        /// construction it equals the length of DeviceID, DevicePath and bOEMID, and
        /// checkDetectDevice may cut it to 1. getDevInfo fills exactly this many array entries.
        /// </summary>
        public Int32 TotalDeviceCount = 0;

        /// <summary>
        /// Digital tuner count of the device getDevInfo is working on, taken from getTunerCount. It
        /// drives the per-tuner loop, the derived device name and the Model fallback.
        /// </summary>
        private Int32 DigitalTunerCount = 0;

        /// <summary>
        /// Analog counterpart of DigitalTunerCount, also taken from getTunerCount and used in the
        /// same three places.
        /// </summary>
        private Int32 AnalogTunerCount = 0;
       
        /// <summary>
        /// Per-device switch between reading stored capabilities (false) and probing the hardware
        /// (true). getDigitalInfo and getAnalogInfo set it when a stored value is missing or cannot
        /// be parsed. It then stays set for the rest of that device, so later tuners and the name
        /// and Model logic in getDevInfo also take the probe path.
        /// </summary>
        private Boolean Re_Detect = false;

        /// <summary>
        /// The constructor argument, kept unchanged. Re_Detect is restored from it before each
        /// device, so passing true makes every device take the probe path.
        /// </summary>
        private Boolean DetectFlag = false;
        
        /// <summary>
        /// Request to store the current device in Device.res. It is raised on parse failures and
        /// after probing. getDevInfo checks it once per non-OEM device, calls setKWInfo and clears
        /// it.
        /// </summary>
        private Boolean ResetKWInfo = false;

        private Boolean SpecificAudioRender = false;

        /// <summary>
        /// Set by getFilterID when a USB product ID is one of four listed values, and never cleared
        /// afterwards. While it is set, getDevInfo adds a second DVB-C entry for each digital tuner
        /// of any non-OEM device that has no stored SourceType0.
        /// </summary>
        private Boolean IsRealtekDVBCDevice = false;

        private bool bOEMDev = false;

        /// <summary>
        /// COM class IDs of four source filters. checkDigitalAudioFilter creates the CTTB DAB and
        /// CTTB FM ones and reads success as DAB or FM support.
        /// </summary>
        public static Guid RTKDABSourceClsId = new Guid("{d000f6b2-667c-442e-bbbe-ae284e4043b1}");

        public static Guid RTKFMSourceClsId = new Guid("{6b368f8c-f383-44d3-b8c2-3a150b70b1c9}");

        public static Guid RTKCTTBDABSourceClsId = new Guid("{2b8c0895-4151-4338-8c9d-c475cdf15560}");

        public static Guid RTKCTTBFMSourceClsId = new Guid("{94f05bc7-f04d-486d-a53b-832a41e68c37}");

        private IMediaControl mediaControl = null;

        /// <summary>
        /// graphBuilder and mediaControl are shared by checkTunerSourceNum, checkTunerSourceType
        /// and the analog probe in getAnalogInfo. Each of these puts a new graph here and sets both
        /// fields back to null when it runs to the end. conformReceiver declares a local
        /// graphBuilder instead, so its graph is not replaced by the nested checkTunerSourceType
        /// call.
        /// </summary>
        private IGraphBuilder graphBuilder = null;

        /// <summary>
        /// Name of the first video input filter found for the current device. getAnalogInfo sets it
        /// before the AMKSCapture scan, which uses it to drop entries of that name.
        /// </summary>
        private string mVideoDevName = null;

        /// <summary>
        /// With CharSet.Auto the call binds to the wide-character export on Windows NT-based
        /// systems. The text is passed as a char array rather than a string, so the NUL that
        /// OutputString appends is what ends it on the native side.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern void OutputDebugString(char[] Text);

        public static void OutputString(String errorMsg)
        {

            errorMsg = "DevInfo : " + errorMsg + Environment.NewLine + "\0";
            OutputDebugString(errorMsg.ToCharArray());
        }
        /// <summary>
        /// DeviceID, DevicePath and bOEMID are parallel lists: index k in each describes one
        /// device. checkDeviceID appends to all three together and checkDetectDevice cuts all three
        /// together. getDigitalInfo and getAnalogInfo find a device's OEM flag through
        /// DeviceID.IndexOf, so the first entry with a given ID decides.
        /// </summary>
        private List<string> DeviceID = new List<string>();

        /// <summary>
        /// Third '#'-separated field of each device path (see getPath). The duplicate test in
        /// checkDeviceID needs both ID and path to match, so two devices with the same ID but
        /// different paths are both kept.
        /// </summary>
        private List<string> DevicePath = new List<string>();

        /// <summary>
        /// IDs that getFilterID turns into an empty string. getUnActID fills the list from
        /// UnActDev.res, and checkUnActID compares exactly, including letter case.
        /// </summary>
        private List<string> UnActID = new List<string>();
        
        /// <summary>
        /// Section names of OEMDev.res, filled by getOEMID. getFilterID accepts an ID found here in
        /// any letter case and marks it as OEM.
        /// </summary>
        private List<string> OEMID = new List<string>();

        /// <summary>
        /// True where the ID came through the OEM list. In getDevInfo it selects OEMDev.res as the
        /// source of name, Model and flags. In getDigitalInfo and getAnalogInfo it adds OEMDev.res
        /// as a second source after Device.res.
        /// </summary>
        private List<bool> bOEMID = new List<bool>();

        /// <summary>
        /// Maps each digital tuner number to the index of its BDA source filter in the list
        /// getFilterNameandPath returns. Every digital getTunerCount call rebuilds it and
        /// getDigitalInfo reads it, so a device's digital count must be taken right before its
        /// getDigitalInfo calls.
        /// </summary>
        private List<int> TunerIndex = new List<int>();

        /// <summary>
        /// Entries from OEMDevInfo.res: section name in groupTypeName, key in deviceID, value in
        /// deviceTypeName. One group, compared by name in checkDeviceID, getFilterNameandPath and
        /// getAnalogInfo, marks devices for special handling. Its deviceID values are split on a
        /// comma for the video input checks, so each needs at least one comma or IDSplit[1] throws.
        /// </summary>
        public List<DevCustomDef> TestDeviceID = new List<DevCustomDef>();

        /// <summary>
        /// Subkey of HKEY_CURRENT_USER whose CurrentDevice value checkDetectDevice reads.
        /// </summary>
        private string RegKey = "Software\\Renmelio\\TiVme";

        /// <summary>
        /// Public and true from its initializer. Later changes by a caller affect getDevInfo (the
        /// wizard display fields), how the special test group is matched in getFilterNameandPath,
        /// and whether analog probing asks for a write-back.
        /// </summary>
        public bool isWizard = true;

        /// <summary>
        /// The test list and the OEM list must be loaded before getDeviceID, because getFilterID
        /// and checkDeviceID consult them while scanning. checkDetectDevice comes last because it
        /// can only narrow lists that already exist.
        /// </summary>
        public DevInfo(Boolean reDetect)
        {
            getTestOEMID();
            getOEMID();
            getDeviceID();
            // Field initializers run before this body and nothing above changes isWizard. This
            // test is therefore always true during construction, and the saved device is always
            // looked up.
            if (isWizard)
            {
                checkDetectDevice();
            }
            // No step of the scan above reads these flags, so assigning them after it does not
            // change which devices are found.
            Re_Detect = reDetect;
            DetectFlag = reDetect;
        }

        ~DevInfo()
        {
        }

        /// <summary>
        /// Fills Info[i] in place for each detected device: ID, digital and analog tuner entries,
        /// name, Model and the boolean features. Non-OEM devices read Device.res and may write it
        /// back. OEM devices read OEMDev.res, take five wizard fields from Device.res, and are
        /// marked ExtraDev. Tuner entries are appended, so calling it twice on the same array lists
        /// every tuner twice.
        /// </summary>
        public void getDevInfo(ref DevInformation[] Info)
        {
            for (Int32 i = 0; i < TotalDeviceCount; i++)
            {
                Info[i].ID = DeviceID[i];

                // Counts and the re-detect flag start afresh for each device, so a step that is
                // skipped leaves no value of the previous device behind.
                DigitalTunerCount = 0;
                AnalogTunerCount = 0;
                Re_Detect = DetectFlag;

                // Reused for most lookups. getKWInfo and getOEMInfo leave it untouched when the
                // device has no section, so it is cleared before each read whose outcome depends
                // on its old value.
                String result = string.Empty;

                // bOEMID[i] splits the work. False reads Device.res and may rewrite it through
                // setKWInfo; true reads OEMDev.res and never calls setKWInfo.
                if (!bOEMID[i])
                {
                    // This branch is taken when Device.res has a section for the ID with a
                    // nonempty SourceType0. Both branches count digital tuners the same way; only
                    // the else branch can add a DVB-C twin per tuner.
                    if (getKWID(Info[i].ID) && getKWInfo(Info[i].ID, "0", "SourceType", ref result))
                    {
                        // getTunerCount also rebuilds TunerIndex, which getDigitalInfo reads, so
                        // the count must stay ahead of the loop.
                        DigitalTunerCount = getTunerCount(Info[i].ID, DevicePath[i], false);

                        if (DigitalTunerCount != 0)
                        {
                            for (Int32 j = 0; j < DigitalTunerCount; j++)
                            {
                                DigitalDevInfo DInfo = new DigitalDevInfo();

                                // Can set Re_Detect and ResetKWInfo for this device as a side
                                // effect.
                                getDigitalInfo(Info[i].ID, DevicePath[i], j, ref DInfo);

                                Info[i].DigitalInfo.Add(DInfo);
                            }
                        }
                    }
                    else
                    {
                        DigitalTunerCount = getTunerCount(Info[i].ID, DevicePath[i], false);

                        if (DigitalTunerCount != 0)
                        {
                            for (int j = 0; j < DigitalTunerCount; j++)
                            {
                                DigitalDevInfo DInfo = new DigitalDevInfo();

                                getDigitalInfo(Info[i].ID, DevicePath[i], j, ref DInfo);

                                Info[i].DigitalInfo.Add(DInfo);
                                // While the DVB-C flag is set, each tuner gets a second entry,
                                // filled by another getDigitalInfo call and then forced to stDVBC.
                                // Example: one tuner with SourceType stDVBT yields two DigitalInfo
                                // entries, DVB-T first and DVB-C second, and any probing in
                                // getDigitalInfo runs twice.
                                if (IsRealtekDVBCDevice == true)
                                {
                                    DigitalDevInfo dInFo2 = new DigitalDevInfo();

                                    getDigitalInfo(Info[i].ID, DevicePath[i], j, ref dInFo2);
                                    dInFo2.SourceType = (Int32)TVSourceType.stDVBC;

                                    Info[i].DigitalInfo.Add(dInFo2);
                                }
                            }
                        }
                    }

                    // For a device with a Device.res section, analog tuners are skipped only when
                    // Model is "0" and SourceType0 is present. Examples: Model "0" with no
                    // SourceType0 counts analog; Model "2" counts analog whatever SourceType0
                    // holds; a missing Model reads as "", which differs from "0", so analog is
                    // counted.
                    if (getKWID(Info[i].ID))
                    {
                        result = string.Empty;

                        string modelStr = string.Empty;
                        getKWInfo(Info[i].ID, "", "Model", ref modelStr);

                        getKWInfo(Info[i].ID, "0", "SourceType", ref result);

                        if ((modelStr == "0" && result == string.Empty) || modelStr != "0")
                        {
                            // The analog count uses video input filters and falls back to data
                            // compressor filters when none match.
                            AnalogTunerCount = getTunerCount(Info[i].ID, DevicePath[i], true);

                            if (AnalogTunerCount != 0)
                            {
                                for (Int32 j = 0; j < AnalogTunerCount; j++)
                                {
                                    AnalogDevInfo AInfo = new AnalogDevInfo();

                                    getAnalogInfo(Info[i].ID, DevicePath[i], j, ref AInfo);

                                    Info[i].AnalogInfo.Add(AInfo);
                                }
                            }
                        }

                    }
                    else
                    {
                        // Without a Device.res section, analog tuners are always counted.
                        AnalogTunerCount = getTunerCount(Info[i].ID, DevicePath[i], true);

                        if (AnalogTunerCount != 0)
                        {
                            for (Int32 j = 0; j < AnalogTunerCount; j++)
                            {
                                AnalogDevInfo AInfo = new AnalogDevInfo();

                                getAnalogInfo(Info[i].ID, DevicePath[i], j, ref AInfo);

                                Info[i].AnalogInfo.Add(AInfo);
                            }
                        }
                    }

                    // Re_Detect here also reflects the tuner calls above. One missing or
                    // unparsable stored value sends the whole device to the else branch, which
                    // derives name and Model from the counts and sets the three feature flags to
                    // false.
                    if (!Re_Detect)
                    {
                        result = string.Empty;

                        Boolean state = getKWInfo(Info[i].ID, "", "Name", ref result);

                        // The chain covers every pair of non-negative counts exactly once, so a
                        // missing stored name always yields a derived one. Examples: 2 digital and
                        // 0 analog give "Dual Device"; 1 digital and 3 analog give "Hybrid
                        // Device"; 2 and 2 give "Dual-Hybrid Device".
                        if (!state || result == string.Empty)
                        {
                            //分析
                            if (DigitalTunerCount == 1 && AnalogTunerCount == 1)
                            {
                                Info[i].DevName = "Hybrid Device";
                            }
                            else if (DigitalTunerCount == 1 && AnalogTunerCount > 1)
                            {
                                Info[i].DevName = "Hybrid Device";
                            }
                            else if (DigitalTunerCount > 1 && AnalogTunerCount == 1)
                            {
                                Info[i].DevName = "Hybrid Device";
                            }
                            else if (DigitalTunerCount > 1 && AnalogTunerCount == 0)
                            {
                                Info[i].DevName = "Dual Device";
                            }
                            else if (DigitalTunerCount == 0 && AnalogTunerCount > 1)
                            {
                                Info[i].DevName = "Dual Device";
                            }
                            else if (DigitalTunerCount > 1 && AnalogTunerCount > 1)
                            {
                                Info[i].DevName = "Dual-Hybrid Device";
                            }
                            else if (DigitalTunerCount == 1 && AnalogTunerCount == 0)
                            {
                                Info[i].DevName = "Digital Device";
                            }
                            else if (AnalogTunerCount == 1 && DigitalTunerCount == 0)
                            {
                                Info[i].DevName = "Analog Device";
                            }
                            else if (DigitalTunerCount == 0 && AnalogTunerCount == 0)
                            {
                                Info[i].DevName = "No Device";
                            }
                        }
                        else
                        {
                            Info[i].DevName = result;
                        }



                        // In wizard mode six display fields are read, and each becomes "Unknown"
                        // when its key is missing or empty. Outside wizard mode they keep whatever
                        // Info[i] held.
                        if (isWizard)
                        {
                            result = string.Empty;
                            Boolean state2 = getKWInfo(Info[i].ID, "", "Type", ref result);
                            if (!state2 || result == string.Empty)
                            {
                                Info[i].DevType = "Unknown";
                            }
                            else
                            {
                                Info[i].DevType = result;
                            }

                            result = string.Empty;
                            Boolean state3 = getKWInfo(Info[i].ID, "", "SupportResolution", ref result);
                            if (!state3 || result == string.Empty)
                            {
                                Info[i].SupportResolution = "Unknown";
                            }
                            else
                            {
                                Info[i].SupportResolution = result;
                            }

                            result = string.Empty;
                            Boolean state4 = getKWInfo(Info[i].ID, "", "SupportBitrate", ref result);
                            if (!state4 || result == string.Empty)
                            {
                                Info[i].SupportBitrate = "Unknown";
                            }
                            else
                            {
                                Info[i].SupportBitrate = result;
                            }

                            result = string.Empty;
                            // Support0 is the capability list of analog tuner 0 that setKWInfo
                            // writes, such as ",FM,Composite" or "NO". Here it is passed on as
                            // text, not parsed.
                            Boolean state5 = getKWInfo(Info[i].ID, "", "Support0", ref result);
                            if (!state5 || result == string.Empty)
                            {
                                Info[i].SupportInputSource = "Unknown";
                            }
                            else
                            {
                                Info[i].SupportInputSource = result;
                            }

                            result = string.Empty;
                            Boolean state6 = getKWInfo(Info[i].ID, "", "Bitrate", ref result);
                            if (!state6 || result == string.Empty)
                            {
                                Info[i].Bitrate = "Unknown";
                            }
                            else
                            {
                                Info[i].Bitrate = result;
                            }

                            result = string.Empty;
                            Boolean state7 = getKWInfo(Info[i].ID, "", "Resolution", ref result);
                            if (!state7 || result == string.Empty)
                            {
                                Info[i].Resolution = "Unknown";
                            }
                            else
                            {
                                Info[i].Resolution = result;
                            }
                        }

                        // Model falls back to the tuner count when the key is missing. A total
                        // above 1 gives dmHybrid and exactly 1 gives dmSingle; with 0 tuners, Model
                        // keeps whatever value Info[i] already held.
                        if (!getKWInfo(Info[i].ID, "", "Model", ref result))
                        {
                            if (DigitalTunerCount + AnalogTunerCount > 1)
                            {
                                Info[i].Model = (Int32)DeviceModel.dmHybrid;
                            }
                            else if (DigitalTunerCount + AnalogTunerCount == 1)
                            {
                                Info[i].Model = (Int32)DeviceModel.dmSingle;
                            }
                        }
                        else
                        {
                            // A Model that is not an integer falls back to the count rule and asks
                            // for a write-back, so setKWInfo later replaces the bad text. With no
                            // tuners the fallback assigns nothing, and the earlier Model is what
                            // gets stored.
                            try
                            {
                                Info[i].Model = int.Parse(result);
                            }
                            catch
                            {
                                if (DigitalTunerCount + AnalogTunerCount > 1)
                                {
                                    Info[i].Model = (Int32)DeviceModel.dmHybrid;
                                }
                                else if (DigitalTunerCount + AnalogTunerCount == 1)
                                {
                                    Info[i].Model = (Int32)DeviceModel.dmSingle;
                                }
                                ResetKWInfo = true;
                            }
                        }

                        // LineIn, HardwareEncoder and RDS share one rule. A missing key gives
                        // false without a write-back. Text that bool.Parse rejects (it takes
                        // "True" or "False" in any letter case) gives false and asks for a
                        // write-back.
                        if (!getKWInfo(Info[i].ID, "", "LineIn", ref result))
                        {
                            Info[i].LineIn = false;
                        }
                        else
                        {
                            try
                            {
                                Info[i].LineIn = bool.Parse(result);
                            }
                            catch
                            {
                                Info[i].LineIn = false;
                                ResetKWInfo = true;
                            }
                        }

                        if (!getKWInfo(Info[i].ID, "", "HardwareEncoder", ref result))
                        {
                            Info[i].HardwareEncoder = false;
                        }
                        else
                        {
                            try
                            {
                                Info[i].HardwareEncoder = bool.Parse(result);
                            }
                            catch
                            {
                                Info[i].HardwareEncoder = false;
                                ResetKWInfo = true;
                            }
                        }

                        if (!getKWInfo(Info[i].ID, "", "RDS", ref result))
                        {
                            Info[i].RDS = false;
                        }
                        else
                        {
                            try
                            {
                                Info[i].RDS = bool.Parse(result);
                            }
                            catch
                            {
                                Info[i].RDS = false;
                                ResetKWInfo = true;
                            }
                        }
                    }
                    else
                    {
                        // The first two tests stand apart from the else-if chain that starts at
                        // the third. The nine conditions do not overlap and together cover every
                        // pair of counts, so exactly one name is assigned, as in the chain above.
                        if (DigitalTunerCount == 1 && AnalogTunerCount == 1)
                        {
                            //double-single
                            Info[i].DevName = "Hybrid Device";
                        }
                        if (DigitalTunerCount == 1 && AnalogTunerCount > 1)
                        {
                            //double
                            Info[i].DevName = "Hybrid Device";
                        }
                        if (DigitalTunerCount > 1 && AnalogTunerCount == 1)
                        {
                            //master-single
                            Info[i].DevName = "Hybrid Device";
                        }
                        else if (DigitalTunerCount > 1 && AnalogTunerCount == 0)
                        {
                            //multi
                            Info[i].DevName = "Dual Device";
                        }
                        else if (DigitalTunerCount == 0 && AnalogTunerCount > 1)
                        {
                            //multi
                            Info[i].DevName = "Dual Device";
                        }
                        else if (DigitalTunerCount > 1 && AnalogTunerCount > 1)
                        {
                            //double-multi
                            Info[i].DevName = "Dual-Hybrid Device";
                        }
                        else if (DigitalTunerCount == 1 && AnalogTunerCount == 0)
                        {
                            //digital-single
                            Info[i].DevName = "Digital Device";
                        }
                        else if (AnalogTunerCount == 1 && DigitalTunerCount == 0)
                        {
                            //analog-single
                            Info[i].DevName = "Analog Device";
                        }
                        else if (DigitalTunerCount == 0 && AnalogTunerCount == 0)
                        {
                            //no-device
                            Info[i].DevName = "No Device";
                        }


                        // During re-detect, Model comes from the counts alone. Any count above 1
                        // gives dmMultiple, 1 + 1 gives dmHybrid, and a single tuner gives
                        // dmSingle.
                        if (DigitalTunerCount > 1 || AnalogTunerCount > 1)
                        {
                            Info[i].Model = (Int32)DeviceModel.dmMultiple;
                        }
                        else if (DigitalTunerCount + AnalogTunerCount > 1)
                        {
                            Info[i].Model = (Int32)DeviceModel.dmHybrid;
                        }
                        else if (DigitalTunerCount + AnalogTunerCount == 1)
                        {
                            Info[i].Model = (Int32)DeviceModel.dmSingle;
                        }

                        // Probing does not detect these three features, so they are set to false;
                        // if a write-back follows, false is what gets stored.
                        Info[i].LineIn = false;

                        Info[i].HardwareEncoder = false;

                        Info[i].RDS = false;
                    }

                    // ExtraDev records which file described the device: false for Device.res
                    // devices, true for the OEM devices below.
                    Info[i].ExtraDev = false;

                    // Placed after every field is set, so the stored section matches what the
                    // caller receives. setKWInfo writes Name, Model, the per-tuner keys and the
                    // three booleans; the wizard display fields are not stored.
                    if (ResetKWInfo)
                    {
                        DevInformation Dev = Info[i];

                        setKWInfo(Dev);

                        ResetKWInfo = false;

                        Re_Detect = DetectFlag;
                    }

                }
                else
                {
                    // OEM devices count digital tuners only when OEMDev.res gives them a
                    // SourceType0, and no DVB-C twin is added here.
                    if (getOEMInfo(Info[i].ID, "0", "SourceType", ref result))
                    {
                        DigitalTunerCount = getTunerCount(Info[i].ID, DevicePath[i], false);

                        if (DigitalTunerCount != 0)
                        {
                            for (int j = 0; j < DigitalTunerCount; j++)
                            {
                                DigitalDevInfo DInfo = new DigitalDevInfo();

                                getDigitalInfo(Info[i].ID, DevicePath[i], j, ref DInfo);

                                Info[i].DigitalInfo.Add(DInfo);
                            }
                        }
                    }

                    result = string.Empty;

                    string modelStr = string.Empty;
                    getOEMInfo(Info[i].ID, "", "Model", ref modelStr);

                    getOEMInfo(Info[i].ID, "0", "SourceType", ref result);

                    // Same rule as for Device.res devices, applied to OEMDev.res values: analog is
                    // skipped only when Model is "0" and SourceType0 is present. With no
                    // OEMDev.res section both strings stay empty, so analog is counted.
                    if ((modelStr == "0" && result == string.Empty) || modelStr != "0")
                    {
                        AnalogTunerCount = getTunerCount(Info[i].ID, DevicePath[i], true);

                        if (AnalogTunerCount != 0)
                        {
                            for (Int32 j = 0; j < AnalogTunerCount; j++)
                            {
                                AnalogDevInfo AInfo = new AnalogDevInfo();

                                getAnalogInfo(Info[i].ID, DevicePath[i], j, ref AInfo);

                                Info[i].AnalogInfo.Add(AInfo);
                            }
                        }
                    }

                    result = string.Empty;

                    // Unlike the Device.res path, the OEM name is chosen this way whether or not
                    // Re_Detect is set.
                    Boolean state = getOEMInfo(Info[i].ID, "", "Name", ref result);

                    // A missing name is derived with the same non-overlapping rule as in the
                    // re-detect branch above.
                    if (!state || result == string.Empty)
                    {
                        //分析
                        if (DigitalTunerCount == 1 && AnalogTunerCount == 1)
                        {
                            //double-single
                            Info[i].DevName = "Hybrid Device";
                        }
                        if (DigitalTunerCount == 1 && AnalogTunerCount > 1)
                        {
                            //double
                            Info[i].DevName = "Hybrid Device";
                        }
                        if (DigitalTunerCount > 1 && AnalogTunerCount == 1)
                        {
                            //master-single
                            Info[i].DevName = "Hybrid Device";
                        }
                        else if (DigitalTunerCount > 1 && AnalogTunerCount == 0)
                        {
                            //multi
                            Info[i].DevName = "Dual Device";
                        }
                        else if (DigitalTunerCount == 0 && AnalogTunerCount > 1)
                        {
                            //multi
                            Info[i].DevName = "Dual Device";
                        }
                        else if (DigitalTunerCount > 1 && AnalogTunerCount > 1)
                        {
                            //double-multi
                            Info[i].DevName = "Dual-Hybrid Device";
                        }
                        else if (DigitalTunerCount == 1 && AnalogTunerCount == 0)
                        {
                            //digital-single
                            Info[i].DevName = "Digital Device";
                        }
                        else if (AnalogTunerCount == 1 && DigitalTunerCount == 0)
                        {
                            //analog-single
                            Info[i].DevName = "Analog Device";
                        }
                        else if (DigitalTunerCount == 0 && AnalogTunerCount == 0)
                        {
                            //no device
                            Info[i].DevName = "No Device";
                        }
                    }
                    else
                    {
                        Info[i].DevName = result;
                    }

                    // Type comes from OEMDev.res, while the other five fields are read from
                    // Device.res. An OEM device therefore shows them only if Device.res also holds
                    // a section for its ID.
                    if (isWizard)
                    {
                        result = string.Empty;
                        Boolean state2 = getOEMInfo(Info[i].ID, "", "Type", ref result);
                        if (!state2 || result == string.Empty)
                        {
                            Info[i].DevType = "Unknown";
                        }
                        else
                        {
                            Info[i].DevType = result;
                        }

                        result = string.Empty;
                        Boolean state3 = getKWInfo(Info[i].ID, "", "SupportResolution", ref result);
                        if (!state3 || result == string.Empty)
                        {
                            Info[i].SupportResolution = "Unknown";
                        }
                        else
                        {
                            Info[i].SupportResolution = result;
                        }

                        result = string.Empty;
                        Boolean state4 = getKWInfo(Info[i].ID, "", "SupportBitrate", ref result);
                        if (!state4 || result == string.Empty)
                        {
                            Info[i].SupportBitrate = "Unknown";
                        }
                        else
                        {
                            Info[i].SupportBitrate = result;
                        }

                        result = string.Empty;
                        Boolean state5 = getKWInfo(Info[i].ID, "", "Support0", ref result);
                        if (!state5 || result == string.Empty)
                        {
                            Info[i].SupportInputSource = "Unknown";
                        }
                        else
                        {
                            Info[i].SupportInputSource = result;
                        }

                        result = string.Empty;
                        Boolean state6 = getKWInfo(Info[i].ID, "", "Bitrate", ref result);
                        if (!state6 || result == string.Empty)
                        {
                            Info[i].Bitrate = "Unknown";
                        }
                        else
                        {
                            Info[i].Bitrate = result;
                        }

                        result = string.Empty;
                        Boolean state7 = getKWInfo(Info[i].ID, "", "Resolution", ref result);
                        if (!state7 || result == string.Empty)
                        {
                            Info[i].Resolution = "Unknown";
                        }
                        else
                        {
                            Info[i].Resolution = result;
                        }
                    }

                    // Parse failures here fall back exactly like the Device.res ones. This branch
                    // never calls setKWInfo, so the bad OEMDev.res text is left in place.
                    if (!getOEMInfo(Info[i].ID, "", "Model", ref result))
                    {
                        if (DigitalTunerCount + AnalogTunerCount > 1)
                        {
                            Info[i].Model = (Int32)DeviceModel.dmHybrid;
                        }
                        else if (DigitalTunerCount + AnalogTunerCount == 1)
                        {
                            Info[i].Model = (Int32)DeviceModel.dmSingle;
                        }
                    }
                    else
                    {
                        try
                        {
                            Info[i].Model = int.Parse(result);
                        }
                        catch
                        {
                            if (DigitalTunerCount + AnalogTunerCount > 1)
                            {
                                Info[i].Model = (Int32)DeviceModel.dmHybrid;
                            }
                            else if (DigitalTunerCount + AnalogTunerCount == 1)
                            {
                                Info[i].Model = (Int32)DeviceModel.dmSingle;
                            }
                        }
                    }

                    if (!getOEMInfo(Info[i].ID, "", "LineIn", ref result))
                    {
                        Info[i].LineIn = false;
                    }
                    else
                    {
                        try
                        {
                            Info[i].LineIn = bool.Parse(result);
                        }
                        catch
                        {
                            Info[i].LineIn = false;
                        }
                    }

                    if (!getOEMInfo(Info[i].ID, "", "HardwareEncoder", ref result))
                    {
                        Info[i].HardwareEncoder = false;
                    }
                    else
                    {
                        try
                        {
                            Info[i].HardwareEncoder = bool.Parse(result);
                        }
                        catch
                        {
                            Info[i].HardwareEncoder = false;
                        }
                    }

                    if (!getOEMInfo(Info[i].ID, "", "RDS", ref result))
                    {
                        Info[i].RDS = false;
                    }
                    else
                    {
                        try
                        {
                            Info[i].RDS = bool.Parse(result);
                        }
                        catch
                        {
                            Info[i].RDS = false;
                        }
                    }

                    Info[i].ExtraDev = true;
                }
            }
        }

        /// <summary>
        /// If the saved CurrentDevice is among the detected IDs, DeviceID, DevicePath and bOEMID are
        /// cut down to that single entry and TotalDeviceCount becomes 1. With a single detected
        /// device, or no match, the lists stay as they are.
        /// </summary>
        private void checkDetectDevice()
        {
            int total_deviceID = DeviceID.Count;
            int total_devicepath = DevicePath.Count;
            int total_OEMDev = bOEMID.Count;
            String CurrentDeviceID = "";
            String CurrentDevicePath = "";
            Boolean CurrentOEMDev = false;
            Boolean Finded = false;
            // Convert.ToString turns a missing CurrentDevice value (null) into an empty string,
            // which skips the search; a missing key skips it too.
            RegistryKey Mykey = Registry.CurrentUser.OpenSubKey(RegKey, true);
            if (Mykey != null) {
                CurrentDeviceID = Convert.ToString(Mykey.GetValue("CurrentDevice"));
                Mykey.Close();
                if (CurrentDeviceID != "") {
                    // Exact, case-sensitive comparison with the stored ID. The first match
                    // supplies the path and OEM flag that are kept.
                    for (int i = 0; i < DeviceID.Count; i++) {
                        String detectDevice = DeviceID[i];
                        if (detectDevice == CurrentDeviceID) {
                            Finded = true;
                            CurrentDevicePath = DevicePath[i];
                            CurrentOEMDev = bOEMID[i];
                            break;
                        }
                    }
                    if (Finded) {
                        if (total_deviceID > 1) {
                            DeviceID.Clear();
                            DeviceID.Add(CurrentDeviceID);
                            total_deviceID = DeviceID.Count;
                            TotalDeviceCount = 1;
                        }
                        if (total_devicepath > 1) {
                            DevicePath.Clear();
                            DevicePath.Add(CurrentDevicePath);
                            total_devicepath = DevicePath.Count;
                        }
                        if (total_OEMDev > 1) {
                            bOEMID.Clear();
                            bOEMID.Add(CurrentOEMDev);
                            total_OEMDev = bOEMID.Count;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills UnActID from UnActDev.res in the folder named by the AppPath value under the
        /// product's HKEY_LOCAL_MACHINE key, using the Wow6432Node path when the process is 64-bit
        /// (IntPtr.Size 8). A missing key makes GetValue return null, so ToString throws. That, a
        /// DevVersion that is not an integer, or any INI error returns false, as does a missing
        /// file.
        /// </summary>
        private Boolean getUnActID()
        {
            String FilePath = String.Empty;
            String RegKeyPath = String.Empty;
            if (IntPtr.Size == 8)
            {
                RegKeyPath = "Software\\Wow6432Node\\Renmelio\\TiVme";
            }
            else
            {
                RegKeyPath = "Software\\Renmelio\\TiVme";
            }
            String subKeyPath = "HKEY_LOCAL_MACHINE\\" + RegKeyPath;
            try
            {
                FilePath = Microsoft.Win32.Registry.GetValue(subKeyPath, "AppPath", String.Empty).ToString();               
                FilePath += "\\UnActDev.res";
                Int32 Ver = int.Parse(Microsoft.Win32.Registry.GetValue(subKeyPath, "DevVersion", "0").ToString());

                if (!File.Exists(FilePath))
                    return false;
                GetIniFile IniRead = new GetIniFile(FilePath);
                int DevCount = IniRead.GetIntValue("UnActDev", "Count", 0);
                // Keys are read from "1" up to Count-1. Count 3 adds the keys "1" and "2"; Count 0
                // or 1 adds nothing.
                for (int i = 1; i < DevCount; i++ )
                {
                    // A key missing from the file reads as an empty string and is still added.
                    UnActID.Add(IniRead.GetStrValue("UnActDev", i.ToString(), ""));
                }
                IniRead.Dispose();
                return true;
            }catch {
                return false;
            }
        }

        private Boolean checkUnActID(String DevID)
        { 
            for (int i = 0; i < UnActID.Count; i++)
            {
                String dev = UnActID[i];
                if (dev == DevID)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Loads TestDeviceID from OEMDevInfo.res. Every exception is swallowed, so a malformed
        /// file leaves whatever entries were added before the failure. On first use getTestFilePath
        /// creates an empty file, which yields no sections and no entries.
        /// </summary>
        private void getTestOEMID()
        {
            String testFilePath = getTestFilePath();
            if (testFilePath != string.Empty)
            {
                try
                {
                    if (File.Exists(testFilePath))
                    {
                        GetIniFile iniFile = new GetIniFile(testFilePath);

                        String[] Sections = iniFile.GetAllSection();

                        if (Sections != null && Sections.Length > 0)
                        {
                            foreach (String str in Sections)
                            {
                                String[] Keys = iniFile.GetAllKey(str);

                                foreach (String key in Keys)
                                {
                                    DevCustomDef dev;
                                    dev.groupTypeName = str;

                                    dev.deviceTypeName = iniFile.GetStrValue(str, key, "");

                                    dev.deviceID = key;

                                    TestDeviceID.Add(dev);
                                }
                            }
                        }
                        iniFile.Dispose();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds the OEMDevInfo.res path in the application folder under the AppData directory
        /// named in the Shell Folders registry value, creating the folder and an empty file when
        /// absent. Errors are swallowed. A missing Shell Folders key makes GetValue return null and
        /// yields an empty path, which getTestOEMID skips; a later failure still returns the full
        /// path.
        /// </summary>
        private string getTestFilePath()
        {
            String FilePath = "";
            String RenmelioPath = "";
            try
            {
                FilePath = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "AppData", "").ToString();
                RenmelioPath = FilePath + "\\Renmelio";
                FilePath = RenmelioPath + "\\OEMDevInfo.res";

                if (!Directory.Exists(RenmelioPath))
                {
                    Directory.CreateDirectory(RenmelioPath);
                }

                if (!File.Exists(FilePath))
                {
                    // File.Open with FileMode.Create makes an empty file and closes it at once, so
                    // later INI reads find a file with no sections.
                    File.Open(FilePath, FileMode.Create).Close();
                }
            }
            catch
            {
            }
            return FilePath;
        }


        /// <summary>
        /// Collects only the section names of OEMDev.res; key contents are read later through
        /// getOEMInfo. Errors are swallowed, leaving the list as far as it got.
        /// </summary>
        private void getOEMID()
        {
            string filePath = getFilePath(true);
            if(filePath != string.Empty)
            {
                try
                {
                    if (File.Exists(filePath))
                    {
                        GetIniFile iniFile = new GetIniFile(filePath);

                        String[] Sections = iniFile.GetAllSection();

                        if (Sections != null && Sections.Length > 0)
                        {
                            foreach (String str in Sections)
                            {
                                OEMID.Add(str);
                            }
                        }
                        iniFile.Dispose();
                    }
                }
                catch
                { 
                }
            }
        }

        /// <summary>
        /// Compares upper-cased forms, so letter case is ignored. getFilterID passes "ven,dev,sys"
        /// for PCI-style paths and "vid,pid" for USB, so section names must have that shape.
        /// </summary>
        private Boolean checkOEMID(String DevID)
        {
            for (int i = 0; i < OEMID.Count; i++)
            {
                String oem = OEMID[i];
                if ((oem.ToUpper() == DevID.ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The category order fixes the list order: crossbar devices first, then BDA sources, then
        /// data compressors. A device already listed under an earlier category with the same ID and
        /// path is not added again.
        /// </summary>
        private void getDeviceID()
        {
            checkDeviceID(FilterCategory.AMKSCrossbar);

            checkDeviceID(FilterCategory.BDASourceFiltersCategory);

            checkDeviceID(FilterCategory.AMKSDataCompressor);
        }

        /// <summary>
        /// Appends each newly seen, accepted device of one category to the parallel lists. If the
        /// lists are still empty afterwards, it scans video input devices as a fallback. That test
        /// follows every call, so the fallback can run after the crossbar pass and again after
        /// later passes until something is found.
        /// </summary>
        private void checkDeviceID(Guid FilterGategory)
        {
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(FilterGategory))
            {
                string detectDevicePath = "";
                string detectID = "";

                Boolean DidNotListedAlready = true;

                // getFilterID also sets bOEMDev, which the appends below copy into bOEMID. The BDA
                // probe that may run in between does not call getFilterID, so the value still
                // belongs to this device.
                detectID = getFilterID(device.DevicePath);
                Boolean bSaturn7 = false;
                // A match with the special test group ends the scan of this whole category, so
                // devices enumerated after it in the same category are not listed. The fallback
                // check below still runs.
                foreach (DevCustomDef dev in TestDeviceID)
                {
                    if (dev.groupTypeName == "EM28386" && dev.deviceID == detectID)
                    {
                        bSaturn7 = true;
                        break;
                    }
                }
                if (bSaturn7) break;
                if (detectID != string.Empty)
                {
                    // getPath needs at least three '#'-separated fields in the device path, or it
                    // throws.
                    detectDevicePath = getPath(device.DevicePath);

                    for (int i = 0; i < DeviceID.Count; i++)
                    {
                        String deviceID = DeviceID[i];

                        String devicePath = DevicePath[i];

                        if (deviceID == detectID && devicePath == detectDevicePath)
                        {
                            DidNotListedAlready = false;
                            break;
                        }
                    }
                    if (DidNotListedAlready)
                    {
                        // BDA sources count only when they resolve to a broadcast type other than
                        // stUnknow. This can build a filter graph for the device.
                        if (FilterGategory == FilterCategory.BDASourceFiltersCategory)
                        {
                            // Cutting the first 12 characters gives the same key that the
                            // three-argument CreateFilter compares, so the probe binds this exact
                            // device.
                            if (checkTunerSourceType(device.Name, device.DevicePath.Substring(12)) != (Int32)TVSourceType.stUnknow)
                            {
                                DeviceID.Add(detectID);

                                DevicePath.Add(detectDevicePath);

                                bOEMID.Add(bOEMDev);

                                TotalDeviceCount += 1;
                            }
                        }
                        else if (FilterGategory == FilterCategory.AMKSCrossbar)
                        {
                            // Crossbar and data compressor devices are listed on their ID alone,
                            // without any graph probe.
                            DeviceID.Add(detectID);

                            DevicePath.Add(detectDevicePath);

                            bOEMID.Add(bOEMDev);

                            TotalDeviceCount += 1;
                        }
                        else if (FilterGategory == FilterCategory.AMKSDataCompressor)
                        {
                            DeviceID.Add(detectID);

                            DevicePath.Add(detectDevicePath);

                            bOEMID.Add(bOEMDev);

                            TotalDeviceCount += 1;
                        }
                    }
                }
            }

            if (TotalDeviceCount == 0)
            {
                foreach (DsDevice device in DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice))
                {
                    string detectDevicePath = "";
                    string detectID = "";

                    Boolean DidNotListedAlready = true;

                    Boolean bSaturn7 = false;
                    foreach (DevCustomDef dev in TestDeviceID)
                    {
                        // Both comma-separated parts of the entry must occur in the device path as
                        // case-sensitive substrings.
                        if (dev.groupTypeName == "EM28386")
                        {
                            string[] IDSplit = dev.deviceID.Split(',');
                            if (device.DevicePath.Contains(IDSplit[0]) && device.DevicePath.Contains(IDSplit[1]))
                            {
                                bSaturn7 = true;
                                break;
                            }
                        }
                    }
                    // Matched devices are kept only when their path contains the fixed GUID
                    // string. Their ID comes from getFilterIDForSaturnDevice, which skips the
                    // vendor, OEM and UnActID checks of getFilterID.
                    if (bSaturn7)
                    {
                        Boolean isMatched = false;
                        if (device.DevicePath.Contains("{860BB310-5D01-11D0-BD3B-00A0C911CE86}"))
                        {
                            isMatched = true;
                        }
                        if (!isMatched)
                        {
                            continue;
                        }
                        detectID = getFilterIDForSaturnDevice(device.DevicePath);
                    }
                    else
                    {
                        detectID = getFilterID(device.DevicePath);
                    }
                    if (detectID != string.Empty)
                    {
                        detectDevicePath = getPath(device.DevicePath);

                        for (int i = 0; i < DeviceID.Count; i++)
                        {
                            String deviceID = DeviceID[i];

                            String devicePath = DevicePath[i];

                            if (deviceID == detectID && devicePath == detectDevicePath)
                            {
                                DidNotListedAlready = false;
                                break;
                            }
                        }
                        if (DidNotListedAlready)
                        {
                            DeviceID.Add(detectID);

                            DevicePath.Add(detectDevicePath);

                            // bOEMDev holds whatever the most recent getFilterID call left;
                            // getFilterIDForSaturnDevice does not change it.
                            bOEMID.Add(bOEMDev);

                            TotalDeviceCount += 1;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Turns a device path into the ID used throughout this class, or into an empty string when
        /// the device is not accepted. Paths containing "pci" or "ngene" give "ven,dev" from the
        /// four characters after "ven_" and "dev_", extended by the eight after "sys_". Paths
        /// containing "usb" give "vid,pid". Example: "...ven_1234&amp;dev_5678&amp;sys_0a0b0c0d..."
        /// gives "1234,5678,0a0b0c0d" only if that triple is in the OEM list. The tests are
        /// case-sensitive, so an upper-case path matches neither branch.
        /// </summary>
        private String getFilterID(String DevicePath)
        {
            String id = string.Empty;

            String sys = string.Empty;

            // bOEMDev is reset on every call and then set only when the ID was accepted through
            // the OEM list. checkDeviceID reads it immediately after this call to fill bOEMID, the
            // per-device flags that getDigitalInfo and getAnalogInfo read. It holds the outcome of
            // the most recent getFilterID call.
            bOEMDev = false;

            int Pos;

            if (DevicePath.Contains("pci") || DevicePath.Contains("ngene"))
            {
                Pos = DevicePath.IndexOf("ven_");
                id = DevicePath.Substring(Pos + 4, 4);
                Pos = DevicePath.IndexOf("dev_");
                id = id + "," + DevicePath.Substring(Pos + 4, 4);
                Pos = DevicePath.IndexOf("sys_");
                sys = DevicePath.Substring(Pos + 4, 8);

                // A sys value containing either listed string is accepted without the OEM list.
                // Any other needs an OEM entry for the full triple; otherwise the ID is dropped.
                if (sys.Contains("17de"))
                {
                    id = id + "," + sys;
                }
                else if (sys.Contains("1131"))
                {
                    id = id + "," + sys;
                }
                else if (checkOEMID(id + "," + sys))
                {
                    id += "," + sys;
                    bOEMDev = true;
                }
                else
                {
                     id = string.Empty;
                }
            }
            else if (DevicePath.Contains("usb"))
            {
                // Here sys takes the four characters after "vid_" and id the four after "pid_".
                // Example: "vid_abcd&pid_0001" with a vendor not listed below is kept only if
                // "abcd,0001" is an OEM entry.
                Pos = DevicePath.IndexOf("vid_");
                sys = DevicePath.Substring(Pos + 4, 4);
                Pos = DevicePath.IndexOf("pid_");
                id = DevicePath.Substring(Pos + 4, 4);

                // The DVB-C flag depends on the product ID alone and is set before the vendor
                // test, so it is set even when this path is rejected below.
                if (id == "d3ac" || id == "c881" || id == "d3b1" || id == "c882")
                {
                    IsRealtekDVBCDevice = true;
                }

                // For the listed vendor values the ID becomes "vid,pid". The second pid lookup
                // finds the same four characters as the first.
                if (sys == "1b80" ||
                    sys == "eb1a" ||
                    sys == "187f" ||
                    sys == "3344" ||
                    sys == "1f71" ||
                    sys == "117f" ||
                    sys == "0658" ||
                    sys == "1e4e"
                    )
                {
                    id = sys;
                    Pos = DevicePath.IndexOf("pid_");
                    id = id + "," + DevicePath.Substring(Pos + 4, 4);
                }
                else if (checkOEMID(sys + "," + id))
                {
                    id = sys + "," + id;
                    bOEMDev = true;
                }
                else
                {
                    id = string.Empty;
                }
            }

            // The UnActID filter runs last, so it can also drop OEM IDs. bOEMDev may then stay
            // true, but checkDeviceID adds nothing for an empty ID.
            if (id != string.Empty)
            {
                if (checkUnActID(id))
                {
                    id = string.Empty;
                }
            }

            return id;

        }

        /// <summary>
        /// Builds "vid,pid" from the four characters after "vid_" and after "pid_":
        /// "...vid_abcd&amp;pid_1234..." gives "abcd,1234". It consults no list and leaves bOEMDev
        /// as it was.
        /// </summary>
        private String getFilterIDForSaturnDevice(String DevicePath)
        {
            String id = string.Empty;

            String sys = string.Empty;

            int Pos;

            Pos = DevicePath.IndexOf("vid_");
            sys = DevicePath.Substring(Pos + 4, 4);
            Pos = DevicePath.IndexOf("pid_");
            id = DevicePath.Substring(Pos + 4, 4);

            id = sys;
            Pos = DevicePath.IndexOf("pid_");
            id = id + "," + DevicePath.Substring(Pos + 4, 4);

            return id;

        }

        /// <summary>
        /// Returns the third '#'-separated field: "a#b#c#d" gives "c". A path with fewer than three
        /// fields throws IndexOutOfRangeException.
        /// </summary>
        private String getPath(String dpath)
        {
            String path = "";

            String[] arry3 = dpath.Split('#');

            path = arry3[2];

            return path;
        }

        /// <summary>
        /// Appends to FilterName and FilterPath every filter of Gategory that belongs to the device
        /// DevID with path DevPath. Both lists grow together, so one index names and locates one
        /// filter. The stored path is the third ':'-separated field of the device path, a different
        /// split from getPath's. Nothing is cleared first, so callers pass fresh lists, except
        /// getTunerCount's fallback, whose lists are known to be empty.
        /// </summary>
        private void getFilterNameandPath(String DevID, String DevPath, Guid Gategory, ref List<String> FilterName, ref List<String> FilterPath)
        {
            string detectID;

            foreach (DsDevice device in DsDevice.GetDevicesOfCat(Gategory))
            {
                string[] path = device.DevicePath.Split(':');

                if (Gategory == FilterCategory.AMKSCapture)
                {
                    if (device.Name != null)
                    {

                        // DevPath without its last character must occur in a capture filter's
                        // path. An empty DevPath makes Substring throw.
                        String usbPath = DevPath.Substring(0, DevPath.Length - 1);

                        // Names containing "EMP" need only that path match. Other filters also
                        // need "global" and must lack the excluded string in their ':' field.
                        if (device.Name.Contains("EMP") && device.DevicePath.Contains(usbPath))
                        {
                            FilterName.Add(device.Name);

                            FilterPath.Add(path[2]);
                        }
                        else
                        {
                            if (device.DevicePath.Contains(usbPath)
                                && !path[2].Contains("54353d15") && path[2].Contains("global"))
                            {
                                FilterName.Add(device.Name);

                                FilterPath.Add(path[2]);
                            }

                            // With more than one entry listed, entries named mVideoDevName are
                            // removed from both lists; List.Remove deletes the first equal item in
                            // each.
                            if (FilterName.Count > 1 && FilterPath.Count > 1)
                            {
                                for (Int32 i = 0; i < FilterName.Count; i++)
                                {
                                    if (FilterName[i].Equals(mVideoDevName))
                                    {
                                        FilterName.Remove(mVideoDevName);

                                        FilterPath.Remove(FilterPath[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (Gategory == FilterCategory.VideoInputDevice)
                {
                    if (device.Name != null)
                    {
                        // In wizard mode an entry of the special test group must also equal DevID,
                        // so only the device being described takes this path. Outside wizard mode,
                        // any entry of that group whose two parts occur in the path does.
                        Boolean isSaturn7 = false;
                        foreach (DevCustomDef dev in TestDeviceID)
                        {
                            if (dev.groupTypeName == "EM28386")
                            {
                                string[] IDSplit = dev.deviceID.Split(',');
                                if (isWizard)
                                {
                                    if (device.DevicePath.Contains(IDSplit[0]) && device.DevicePath.Contains(IDSplit[1]) && dev.deviceID == DevID)
                                    {
                                        isSaturn7 = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (device.DevicePath.Contains(IDSplit[0]) && device.DevicePath.Contains(IDSplit[1]))
                                    {
                                        isSaturn7 = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // Such filters are listed on the GUID test alone, without comparing ID or
                        // DevPath.
                        if (isSaturn7)
                        {
                            Boolean isMatched = false;
                            if (device.DevicePath.Contains("{860BB310-5D01-11D0-BD3B-00A0C911CE86}"))
                            {
                                isMatched = true;
                            }
                            if (isMatched)
                            {
                                FilterName.Add(device.Name);

                                FilterPath.Add(path[2]);
                            }
                        }
                        else
                        {
                            // This call resets bOEMDev and may set the DVB-C flag. bOEMID was
                            // filled during construction, so the stored OEM flags are not
                            // affected.
                            detectID = getFilterID(device.DevicePath);

                            if (detectID == DevID && getPath(device.DevicePath) == DevPath)
                            {
                                FilterName.Add(device.Name);

                                FilterPath.Add(path[2]);
                            }

                            // A filter whose name contains both tested words is added on an ID
                            // match alone, without the path test.
                            if (device.Name.Contains("Micronas") && device.Name.Contains("Capture"))
                            {
                                if (detectID == DevID)
                                {
                                    FilterName.Add(device.Name);

                                    FilterPath.Add(path[2]);

                                }
                            }
                        }
                    }
                }
                else
                {
                    // All other categories use the same ID-and-path rule and the same name
                    // exception.
                    if (device.Name != null)
                    {
                        detectID = getFilterID(device.DevicePath);

                        if (detectID == DevID && getPath(device.DevicePath) == DevPath)
                        {
                            FilterName.Add(device.Name);

                            FilterPath.Add(path[2]);
                        }

                        if (device.Name.Contains("Micronas") && device.Name.Contains("Capture"))
                        {
                            if (detectID == DevID)
                            {
                                FilterName.Add(device.Name);

                                FilterPath.Add(path[2]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Analog: the number of matching video input filters or, when there are none, of data
        /// compressor filters. Digital: the sum of checkTunerSourceNum over the matching BDA source
        /// filters, each giving 0 or 1, while TunerIndex records which filter each counted tuner
        /// came from. Example: filters A and B where only B connects give a count of 1 and
        /// TunerIndex [1], so tuner 0 is filter B.
        /// </summary>
        private Int32 getTunerCount(String DevID, String DevPath, Boolean ISAnalog)
        {
            Int32 TunerCount = 0;

            Guid Gategory;

            List<String> Name = new List<String>();

            List<String> Path = new List<String>();

            if (ISAnalog)
            {
                Gategory = FilterCategory.VideoInputDevice;
            }
            else
            {
                Gategory = FilterCategory.BDASourceFiltersCategory;
            }

            getFilterNameandPath(DevID, DevPath, Gategory, ref Name, ref Path);

            if (ISAnalog)
            {
                TunerCount = Name.Count;
            }
            else
            {
                TunerIndex.Clear();

                for (Int32 i = 0; i < Name.Count; i++)
                {
                    // Builds a probe graph for every source filter, so counting digital tuners
                    // opens each one.
                    TunerCount += checkTunerSourceNum(Name[i], Path[i]);
                    // Appends index i until TunerIndex has one entry per tuner counted so far; a
                    // filter that adds 0 appends nothing.
                    for (int j = TunerIndex.Count; TunerCount > j; j++)
                    {
                        TunerIndex.Add(i);
                    }
                }
            }

            if (ISAnalog && TunerCount == 0)
            {
                Gategory = FilterCategory.AMKSDataCompressor;

                // Reuses Name and Path, which are empty here because the count above was 0.
                getFilterNameandPath(DevID, DevPath, Gategory, ref Name, ref Path);

                TunerCount = Name.Count;
            }

            return TunerCount;
        }

        /// <summary>
        /// Creates a COM object from its class ID and adds it to graphBuilder under name. A null
        /// graph throws ArgumentNullException. Any later failure, in creation or in AddFilter, is
        /// caught: the half-made filter is released and null is returned, so null means the filter
        /// is not available.
        /// </summary>
        public static IBaseFilter AddFilterFromClsid(
                                                IGraphBuilder graphBuilder,
                                                Guid clsid,
                                                string name
                                                )
        {
            int hr = 0;
            IBaseFilter filter = null;
            if (graphBuilder == null)
            {
                throw new ArgumentNullException("graphBuilder");
            }
            try
            {
                // Type.GetTypeFromCLSID returns a type even for a class that is not registered.
                // The failure then surfaces in CreateInstance and reaches the catch.
                Type comType = Type.GetTypeFromCLSID(clsid);
                filter = (IBaseFilter)Activator.CreateInstance(comType);
                hr = graphBuilder.AddFilter(filter, name);
                // Turns a failing AddFilter HRESULT into an exception, so the same catch releases
                // the filter.
                DirectShowLib.DsError.ThrowExceptionForHR(hr);
            }
            catch
            {
                if (filter != null)
                {
                    Marshal.ReleaseComObject(filter);
                    filter = null;
                }
            }
            return filter;
        }
        /// <summary>
        /// Sets DInfo.DAB and DInfo.DFM when the matching COM source filter can be created and
        /// added to a throwaway graph; each filter is removed and released at once. The flags are
        /// only set, never cleared.
        /// </summary>
        private void checkDigitalAudioFilter(ref DigitalDevInfo DInfo)
        {
            IGraphBuilder graphBuilder2 = null;
            IBaseFilter TemporaryFilter = null;
            // A graph of its own, separate from the graphBuilder field, so this check does not
            // replace the shared graph.
            graphBuilder2 = (IGraphBuilder)new FilterGraph();
            TemporaryFilter = AddFilterFromClsid(
               graphBuilder2,
               RTKCTTBDABSourceClsId,
               "RTK DAB"
               );
            if (TemporaryFilter != null)
            {
                DInfo.DAB = true;
                graphBuilder2.RemoveFilter(TemporaryFilter);
                Marshal.ReleaseComObject(TemporaryFilter);
                TemporaryFilter = null;
            }
            TemporaryFilter = AddFilterFromClsid(
               graphBuilder2,
               RTKCTTBFMSourceClsId,
               "RTK FM"
               );
            if (TemporaryFilter != null)
            {
                DInfo.DFM = true;
                graphBuilder2.RemoveFilter(TemporaryFilter);
                Marshal.ReleaseComObject(TemporaryFilter);
                TemporaryFilter = null;
            }
            // Only a COM graph holds a reference to release; a managed graph (DirectShow's
            // stand-in under Mono) is left to the garbage collector.
            if (Marshal.IsComObject(graphBuilder2))
            {
                Marshal.ReleaseComObject(graphBuilder2);
            }
            graphBuilder2 = null;
        }

        /// <summary>
        /// Fills digital tuner i of the device. The source filter is chosen through TunerIndex and
        /// the receiver by plain index i. SourceType and the digital audio flags then come from
        /// Device.res or OEMDev.res, or from probing when Re_Detect is set or becomes set. The
        /// digital getTunerCount for the same device must have run just before, so that TunerIndex
        /// is current.
        /// </summary>
        private void getDigitalInfo(String DevID, String DevPath, int i, ref DigitalDevInfo DInfo)
        {
            Guid SourceGategory;
            Guid ReceiverGategory;
            List<String> SourceName = new List<String>();
            List<String> SourcePath = new List<String>();
            List<String> ReceiverName = new List<String>();
            List<String> ReceiverPath = new List<String>();


            SourceGategory = FilterCategory.BDASourceFiltersCategory;
            ReceiverGategory = FilterCategory.BDAReceiverComponentsCategory;

            getFilterNameandPath(DevID, DevPath, SourceGategory, ref SourceName, ref SourcePath);//get source filters
            getFilterNameandPath(DevID, DevPath, ReceiverGategory, ref ReceiverName, ref ReceiverPath);

            // i < SourceName.Count guards the list, while the element used is TunerIndex[i]. The
            // source is kept only if checkTunerSourceNum still connects it, which builds a graph
            // again.
            if (i < SourceName.Count)
            {
                if (checkTunerSourceNum(SourceName[TunerIndex[i]], SourcePath[TunerIndex[i]]) > 0)
                {
                    DInfo.SourceFilter = SourceName[TunerIndex[i]];

                    DInfo.SourcePath = SourcePath[TunerIndex[i]];
                }
            }

            // The receiver is taken at index i and kept only when conformReceiver can connect the
            // chosen source's output to it.
            if (i < ReceiverName.Count)
            {
                if (conformReceiver(DInfo.SourceFilter, DInfo.SourcePath, ReceiverName[i], ReceiverPath[i]))
                {
                    DInfo.ReceiverFilter = ReceiverName[i];

                    DInfo.ReceiverPath = ReceiverPath[i];
                }
            }

            if (!Re_Detect)
            {
                String result = string.Empty;
                String result2 = string.Empty;

                // Non-OEM devices need SourceType{i} and DigitalAudio{i} in Device.res; for tuner
                // 1 these are "SourceType1" and "DigitalAudio1". A missing key sets Re_Detect, so
                // the probe below runs for this tuner and every later step for the device takes
                // the probe path.
                if (!bOEMID[DeviceID.IndexOf(DevID)])
                {
                    if (!getKWInfo(DevID, i.ToString(), "SourceType", ref result))
                    {
                        //Registry information error, trigger re-detect.
                        Re_Detect = true;
                    }
                    else
                    {
                        if (getKWInfo(DevID, i.ToString(), "SourceType", ref result))
                        {
                            try
                            {
                                DInfo.SourceType = int.Parse(result);
                            }
                            catch
                            {
                                //Registry information error, trigger re-detect.
                                Re_Detect = true;
                                // An unparsable SourceType switches to probing and asks for a
                                // write-back, so the probed value replaces the bad one.
                                ResetKWInfo = true;
                            }
                        }
                    }

                    String result1 = string.Empty;

                    if (!getKWInfo(DevID, i.ToString(), "DigitalAudio", ref result1))
                    {
                        //Registry information error, trigger re-detect.
                        Re_Detect = true;
                    }
                    else
                    {
                        if (getKWInfo(DevID, i.ToString(), "DigitalAudio", ref result1))
                        {
                            try
                            {
                                // setKWInfo stores this as ",FM,DAB", ",FM", ",DAB" or "NO". "NO"
                                // is nonempty, so it counts as present and leaves both flags unset
                                // without probing.
                                if (result1.Contains("FM"))
                                {
                                    DInfo.DFM = true;
                                }
                                if (result1.Contains("DAB"))
                                {
                                    DInfo.DAB = true;
                                }
                            }
                            catch
                            {
                                //Registry information error, trigger re-detect.
                                Re_Detect = true;
                                ResetKWInfo = true;
                            }
                        }
                    }
                }
                else
                {
                    // OEM devices try Device.res first and OEMDev.res second. Probing starts only
                    // when neither has SourceType{i}, and an unparsable OEM value is ignored
                    // without probing. DigitalAudio is not read for OEM devices, so DAB and DFM
                    // stay unset unless probing runs.
                    if (!getKWInfo(DevID, i.ToString(), "SourceType", ref result) && !getOEMInfo(DevID, i.ToString(), "SourceType", ref result2))
                    {
                        Re_Detect = true;
                    }
                    else
                    {
                        if (getKWInfo(DevID, i.ToString(), "SourceType", ref result))
                        {
                            try
                            {
                                DInfo.SourceType = int.Parse(result);
                            }
                            catch
                            {
                                //Registry information error, trigger re-detect.
                                Re_Detect = true;
                                ResetKWInfo = true;
                            }
                        }
                        else if (getOEMInfo(DevID, i.ToString(), "SourceType", ref result2))
                        {
                            try
                            {
                                DInfo.SourceType = int.Parse(result2);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // Probing replaces SourceType with the type the graph test finds and checks the
            // digital audio filters. getDevInfo acts on the write-back request for non-OEM devices
            // only.
            if (Re_Detect)
            {
                DInfo.SourceType = checkTunerSourceType(DInfo.SourceFilter, DInfo.SourcePath);

                checkDigitalAudioFilter(ref DInfo);

                ResetKWInfo = true;
            }
        }

        /// <summary>
        /// Fills analog tuner i. It gathers the device's filters in seven categories and takes the
        /// i-th of each. It then sets the input and feature flags from the stored Support{i} list
        /// or, under Re_Detect, by placing the TV tuner, TV audio and crossbar filters in a graph
        /// and querying them.
        /// </summary>
        private void getAnalogInfo(String DevID, String DevPath, int i, ref AnalogDevInfo AInfo)
        {
            Guid ETVaudioGategory, CrossbarGategory, TVTunerGategory, VideoGategory, CaptureGategory, CompressorGategory, AudioGategory;

            List<String> TVAudioName = new List<String>();

            List<String> CrossbarName = new List<String>();

            List<String> TVTunerName = new List<String>();

            List<String> CaptureName = new List<String>();

            List<String> AudioName = new List<String>();

            List<String> CompressorName = new List<String>();

            List<String> VideoName = new List<String>();

            List<String> TVAudioPath = new List<String>();

            List<String> CrossbarPath = new List<String>();

            List<String> TVTunerPath = new List<String>();

            List<String> CapturePath = new List<String>();

            List<String> AudioPath = new List<String>();

            List<String> CompressorPath = new List<String>();

            List<String> VideoPath = new List<String>();

            Int32 hr = 0;
            IBaseFilter tvTunerFilter = null;
            IBaseFilter crossbarFilter = null;
            IBaseFilter tvAudioFilter = null;

            ETVaudioGategory = FilterCategory.AMKSTVAudio;//get tv audio
            getFilterNameandPath(DevID, DevPath, ETVaudioGategory, ref TVAudioName, ref TVAudioPath);

            CrossbarGategory = FilterCategory.AMKSCrossbar;//get corssbar
            getFilterNameandPath(DevID, DevPath, CrossbarGategory, ref CrossbarName, ref CrossbarPath);

            TVTunerGategory = FilterCategory.AMKSTVTuner;//get tv tuner
            getFilterNameandPath(DevID, DevPath, TVTunerGategory, ref TVTunerName, ref TVTunerPath);

            VideoGategory = FilterCategory.VideoInputDevice;//get video
            // Must come before the AMKSCapture scan below, which drops entries named after this
            // filter.
            getFilterNameandPath(DevID, DevPath, VideoGategory, ref VideoName, ref VideoPath);
            if (VideoName.Count > 0)
            {
                mVideoDevName = VideoName[0];
            }

            CaptureGategory = FilterCategory.AMKSCapture;//get capture
            getFilterNameandPath(DevID, DevPath, CaptureGategory, ref CaptureName, ref CapturePath);
            SpecificAudioRender = false;

            CompressorGategory = FilterCategory.AMKSDataCompressor;//get compressor
            getFilterNameandPath(DevID, DevPath, CompressorGategory, ref CompressorName, ref CompressorPath);

            AudioGategory = FilterCategory.AudioInputDevice;//get audio input
            getFilterNameandPath(DevID, DevPath, AudioGategory, ref AudioName, ref AudioPath);

            // Each list is indexed by the tuner number i; a list with i or fewer entries leaves
            // that field as it was.
            if (i < TVAudioName.Count)
            {
                AInfo.TVAudioFilter = TVAudioName[i];

                AInfo.TVAudioPath = TVAudioPath[i];
            }

            // Crossbar name and path are not set for a special-test-group device whose ID equals
            // DevID.
            if (i < CrossbarName.Count)
            {
                Boolean isSaturn = false;
                foreach (DevCustomDef dev in TestDeviceID)
                {
                    if (dev.groupTypeName == "EM28386" && dev.deviceID == DevID)
                    {
                        isSaturn = true;
                        break;
                    }
                }
                if (!isSaturn)
                {
                    AInfo.CrossbarFilter = CrossbarName[i];
                    AInfo.CrossbarPath = CrossbarPath[i];
                }
            }

            if (i < TVTunerName.Count)
            {
                AInfo.TVTunerFilter = TVTunerName[i];

                AInfo.TVTunerPath = TVTunerPath[i];
            }

            // The video input filter is stored as CaptureFilter, while the AMKSCapture category
            // feeds AudioCapture.
            if (i < VideoName.Count)
            {
                AInfo.CaptureFilter = VideoName[i];

                AInfo.CapturePath = VideoPath[i];
            }

            if (i < CaptureName.Count)
            {
                AInfo.AudioCapture = CaptureName[i];

                AInfo.AudioCapturePath = CapturePath[i];
            }

            if (i < CompressorName.Count)
            {
                AInfo.CompressorFilter = CompressorName[i];

                AInfo.CompressorPath = CompressorPath[i];
            }

            // Overwrites AudioCapture from the capture category when an audio input filter exists
            // at index i, so the audio input category takes precedence.
            if (i < AudioName.Count)
            {
                AInfo.AudioCapture = AudioName[i];

                AInfo.AudioCapturePath = AudioPath[i];
            }
            {


                if (!Re_Detect)
                {
                    String result = string.Empty;
                    String result2 = string.Empty;

                    // Non-OEM devices need Support{i} in Device.res. A missing key sets Re_Detect,
                    // and the probe below then runs in this same call.
                    if (!bOEMID[DeviceID.IndexOf(DevID)])//onboard
                    {
                        if (!getKWInfo(DevID, i.ToString(), "Support", ref result))
                        {
                            //Registry information error, trigger re-detect.
                            Re_Detect = true;
                        }
                        else
                        {
                            if (getKWInfo(DevID, i.ToString(), "Support", ref result))
                            {
                                try
                                {
                                    // Substring tests against the list setKWInfo writes, such as
                                    // ",FM,Composite,MIC"; "NO" sets nothing. Flags are only set
                                    // to true here.
                                    if (result.Contains("FM"))
                                    {
                                        AInfo.FM = true;
                                    }
                                    if (result.Contains("MultiLanguage"))
                                    {
                                        AInfo.MultiLanguage = true;
                                    }
                                    if (result.Contains("Composite"))
                                    {
                                        AInfo.Composite = true;
                                    }
                                    if (result.Contains("SPDIF"))
                                    {
                                        AInfo.SPDIF = true;
                                    }
                                    if (result.Contains("SVideo"))
                                    {
                                        AInfo.SVideo = true;
                                    }
                                    if (result.Contains("Ypbpr"))
                                    {
                                        AInfo.Ypbpr = true;
                                    }
                                    if (result.Contains("SerialDigital"))
                                    {
                                        AInfo.SerialDigital = true;
                                    }
                                    if (result.Contains("MIC"))
                                    {
                                        AInfo.MIC = true;
                                    }
                                }
                                catch
                                {
                                    //Registry information error, trigger re-detect.
                                    Re_Detect = true;
                                    ResetKWInfo = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // OEM devices use Device.res first and OEMDev.res second. Probing starts
                        // only when both lack Support{i}, and a failure while reading the OEM text
                        // is ignored.
                        if (!getKWInfo(DevID, i.ToString(), "Support", ref result) && !getOEMInfo(DevID, i.ToString(), "Support", ref result2))
                        {
                            Re_Detect = true;
                        }
                        else
                        {
                            if (getKWInfo(DevID, i.ToString(), "Support", ref result))
                            {
                                try
                                {
                                    if (result.Contains("FM"))
                                    {
                                        AInfo.FM = true;
                                    }
                                    if (result.Contains("MultiLanguage"))
                                    {
                                        AInfo.MultiLanguage = true;
                                    }
                                    if (result.Contains("Composite"))
                                    {
                                        AInfo.Composite = true;
                                    }
                                    if (result.Contains("SPDIF"))
                                    {
                                        AInfo.SPDIF = true;
                                    }
                                    if (result.Contains("SVideo"))
                                    {
                                        AInfo.SVideo = true;
                                    }
                                    if (result.Contains("Ypbpr"))
                                    {
                                        AInfo.Ypbpr = true;
                                    }
                                    if (result.Contains("SerialDigital"))
                                    {
                                        AInfo.SerialDigital = true;
                                    }
                                    if (result.Contains("MIC"))
                                    {
                                        AInfo.MIC = true;
                                    }
                                }
                                catch
                                {
                                    //Registry information error, trigger re-detect.
                                    Re_Detect = true;
                                    ResetKWInfo = true;
                                }
                            }
                            else if (getOEMInfo(DevID, i.ToString(), "Support", ref result2))
                            {
                                try
                                {
                                    if (result2.Contains("FM"))
                                    {
                                        AInfo.FM = true;
                                    }
                                    if (result2.Contains("MultiLanguage"))
                                    {
                                        AInfo.MultiLanguage = true;
                                    }
                                    if (result2.Contains("Composite"))
                                    {
                                        AInfo.Composite = true;
                                    }
                                    if (result2.Contains("SPDIF"))
                                    {
                                        AInfo.SPDIF = true;
                                    }
                                    if (result2.Contains("SVideo"))
                                    {
                                        AInfo.SVideo = true;
                                    }
                                    if (result2.Contains("Ypbpr"))
                                    {
                                        AInfo.Ypbpr = true;
                                    }
                                    if (result2.Contains("SerialDigital"))
                                    {
                                        AInfo.SerialDigital = true;
                                    }
                                    if (result2.Contains("MIC"))
                                    {
                                        AInfo.MIC = true;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                {
                    {
                        // Probe path, taken when Re_Detect was set on entry or just above. Filters
                        // are opened by friendly name through the two-argument CreateFilter, so
                        // with two cards of the same name the first enumerated one is queried.
                        if (Re_Detect)
                        {
                            graphBuilder = (IGraphBuilder)new FilterGraph();

                            ICaptureGraphBuilder2 icgb = null;
                            icgb = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();

                            mediaControl = (IMediaControl)graphBuilder;
                            hr = icgb.SetFiltergraph(graphBuilder);
                            if (AInfo.TVTunerFilter != null)
                            {
                                tvTunerFilter = CreateFilter(TVTunerGategory, AInfo.TVTunerFilter);
                                hr = graphBuilder.AddFilter(tvTunerFilter, "tuner filter");
                                if (hr >= 0)
                                {
                                    IAMTVTuner pTVTuner = null;
                                    object tunerobj;
                                    hr = icgb.FindInterface(null, null, tvTunerFilter, typeof(IAMTVTuner).GUID, out tunerobj);
                                    if (hr >= 0)
                                    {
                                        pTVTuner = (IAMTVTuner)tunerobj;
                                    }
                                    if (pTVTuner != null)
                                    {
                                        AMTunerModeType Temp;
                                        hr = pTVTuner.GetAvailableModes(out Temp);
                                        // Only S_OK counts. FM then becomes exactly whether the
                                        // FMRadio bit is among the available modes.
                                        if (hr == 0)
                                        {
                                            AInfo.FM = (Temp & AMTunerModeType.FMRadio) == AMTunerModeType.FMRadio;
                                        }
                                        tunerobj = null;
                                    }
                                }
                            }
                            if (AInfo.TVAudioFilter != null)
                            {
                                tvAudioFilter = CreateFilter(ETVaudioGategory, AInfo.TVAudioFilter);
                                hr = graphBuilder.AddFilter(tvAudioFilter, "TVAudio filter");
                                if (hr >= 0)
                                {
                                    IAMTVAudio ptvaudio = null;
                                    object tunerobj;
                                    hr = icgb.FindInterface(null, null, tvAudioFilter, typeof(IAMTVAudio).GUID, out tunerobj);
                                    if (hr >= 0)
                                    {
                                        ptvaudio = (IAMTVAudio)tunerobj;
                                    }
                                    if (ptvaudio != null)
                                    {
                                        TVAudioMode Temp;
                                        hr = ptvaudio.GetHardwareSupportedTVAudioModes(out Temp);
                                        if (hr == 0)
                                        {
                                            // Multi-language support means the hardware reports
                                            // language B or language C.
                                            AInfo.MultiLanguage = (Temp & TVAudioMode.LangB) == TVAudioMode.LangB
                                                                   || (Temp & TVAudioMode.LangC) == TVAudioMode.LangC;
                                        }
                                        tunerobj = null;
                                    }
                                }
                            }

                            if (AInfo.CrossbarFilter != null && AInfo.CrossbarFilter != "")
                            {
                                crossbarFilter = CreateFilter(CrossbarGategory, AInfo.CrossbarFilter);

                                hr = graphBuilder.AddFilter(crossbarFilter, "crossbar filter");

                                if (hr >= 0)
                                {
                                    IAMCrossbar crossbar = null;
                                    object xbobj;
                                    hr = icgb.FindInterface(null, null, crossbarFilter, typeof(IAMCrossbar).GUID, out xbobj);

                                    // Only S_OK accepts the crossbar interface, while the tuner
                                    // and TV audio lookups accept any success code.
                                    if (hr == 0)
                                    {
                                        crossbar = (IAMCrossbar)xbobj;
                                    }

                                    if (crossbar != null)
                                    {
                                        int chCount;
                                        int outCount;
                                        Int32 RelatedOutputPinIndex;
                                        PhysicalConnectorType PinType;

                                        // get_PinCounts returns the output count first and the
                                        // input count second. chCount is therefore the number of
                                        // input pins, and the loop asks for input pin info (first
                                        // argument true).
                                        hr = crossbar.get_PinCounts(out outCount, out chCount);

                                        if (hr >= 0)
                                        {

                                            for (Int32 j = 0; j < chCount; j++)
                                            {
                                                hr = crossbar.get_CrossbarPinInfo(true, j, out RelatedOutputPinIndex, out PinType);

                                                if (hr >= 0)
                                                {
                                                    // Each input connector type maps to one flag, set
                                                    // when CanRoute returns S_OK for output pin 0 (the
                                                    // video types) or output pin 1 (S/PDIF and
                                                    // microphone). RGB and AES digital inputs skip to
                                                    // the next pin, and types not listed set nothing.
                                                    switch (PinType)
                                                    {
                                                        case PhysicalConnectorType.Video_RGB:
                                                            {
                                                                continue;
                                                            }
                                                        case PhysicalConnectorType.Audio_AESDigital:
                                                            {
                                                                continue;
                                                            }
                                                        case PhysicalConnectorType.Video_Composite:
                                                            {
                                                                // CanRoute gives S_OK when input j can be routed to
                                                                // the output; S_FALSE or an error leaves the flag as
                                                                // it was.
                                                                hr = crossbar.CanRoute(0, j);
                                                                if (hr == 0)
                                                                {
                                                                    AInfo.Composite = true;
                                                                }
                                                                break;
                                                            }
                                                        case PhysicalConnectorType.Audio_SPDIFDigital:
                                                            {
                                                                hr = crossbar.CanRoute(1, j);
                                                                if (hr == 0)
                                                                {
                                                                    AInfo.SPDIF = true;
                                                                }
                                                                break;
                                                            }
                                                        case PhysicalConnectorType.Video_SVideo:
                                                            {
                                                                hr = crossbar.CanRoute(0, j);
                                                                if (hr == 0)
                                                                {
                                                                    AInfo.SVideo = true;
                                                                }
                                                                break;
                                                            }
                                                        case PhysicalConnectorType.Video_YRYBY:
                                                            {
                                                                hr = crossbar.CanRoute(0, j);
                                                                if (hr == 0)
                                                                {
                                                                    AInfo.Ypbpr = true;
                                                                }
                                                                break;
                                                            }
                                                        case PhysicalConnectorType.Video_SerialDigital:
                                                            {
                                                                hr = crossbar.CanRoute(0, j);
                                                                if (hr == 0)
                                                                {
                                                                    AInfo.SerialDigital = true;
                                                                }
                                                                break;
                                                            }
                                                        case PhysicalConnectorType.Audio_Mic:
                                                            {
                                                                hr = crossbar.CanRoute(1, j);
                                                                if (hr == 0)
                                                                {
                                                                    AInfo.MIC = true;
                                                                }
                                                                break;
                                                            }
                                                    }
                                                }
                                            }
                                        }
                                        xbobj = null;
                                    }
                                }
                            }
                            // RemoveFilter is called for all three whether or not each filter was
                            // created, and the graph fields are then set to null.
                            graphBuilder.RemoveFilter(tvTunerFilter);
                            graphBuilder.RemoveFilter(tvAudioFilter);
                            graphBuilder.RemoveFilter(crossbarFilter);
                            mediaControl = null;
                            graphBuilder = null;
                            // In wizard mode, analog probing alone does not request a write-back.
                            // A request raised by getDigitalInfo or by a parse failure still
                            // applies.
                            if (!isWizard)
                            {
                                ResetKWInfo = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the network provider a DVB-T tuning space whose default locator leaves frequency,
        /// FEC, modulation and symbol rate unset (-1 or NotSet). Returns the put_TuningSpace
        /// HRESULT; the probes overwrite it with the Connect result, which alone decides.
        /// </summary>
        private Int32 SetDVBTTuneing(IBaseFilter NetworkProvider)
        {
            Int32 hr = 0;
            ITuningSpace tuningSpace;
            ILocator locator;

            tuningSpace = (ITuningSpace)new DVBTuningSpace();
            // The tuning space is only handed to the provider below; nothing here adds it to a
            // system container.
            tuningSpace.put_UniqueName("DVBT TuningSpace");
            tuningSpace.put_FriendlyName("DVBT TuningSpace");
            tuningSpace.put__NetworkType(typeof(DVBTNetworkProvider).GUID);
            ((IDVBTuningSpace)tuningSpace).put_SystemType(DVBSystemType.Terrestrial);
            locator = (ILocator)new DVBTLocator();
            locator.put_CarrierFrequency(-1);
            locator.put_InnerFEC(FECMethod.MethodNotSet);
            locator.put_InnerFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_Modulation(ModulationType.ModNotSet);
            locator.put_OuterFEC(FECMethod.MethodNotSet);
            locator.put_OuterFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_SymbolRate(-1);
            tuningSpace.put_DefaultLocator(locator);

            hr = ((ITuner)NetworkProvider).put_TuningSpace(tuningSpace);

            return hr;
        }

        /// <summary>
        /// Satellite version of SetDVBTTuneing: a DVB-S tuning space with the satellite system type
        /// and an unset DVB-S locator.
        /// </summary>
        private Int32 SetDVBSTuneing(IBaseFilter NetworkProvider)
        {
            Int32 hr = 0;
            ITuningSpace tuningSpace;
            ILocator locator;

            tuningSpace = (ITuningSpace)new DVBSTuningSpace();
            tuningSpace.put_UniqueName("DVBS TuningSpace");
            tuningSpace.put_FriendlyName("DVBS TuningSpace");
            tuningSpace.put__NetworkType(typeof(DVBSNetworkProvider).GUID);
            ((IDVBSTuningSpace)tuningSpace).put_SystemType(DVBSystemType.Satellite);
            locator = (ILocator)new DVBSLocator();
            locator.put_CarrierFrequency(-1);
            locator.put_InnerFEC(FECMethod.MethodNotSet);
            locator.put_InnerFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_Modulation(ModulationType.ModNotSet);
            locator.put_OuterFEC(FECMethod.MethodNotSet);
            locator.put_OuterFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_SymbolRate(-1);
            tuningSpace.put_DefaultLocator(locator);

            hr = ((ITuner)NetworkProvider).put_TuningSpace(tuningSpace);

            return hr;
        }

        /// <summary>
        /// Builds an ATSC tuning space with channel and minor channel ranges of 0 to 10000 and
        /// antenna input, plus a locator whose physical channel and TSID are -1. Unlike the DVB
        /// setters, it sets no network type.
        /// </summary>
        private Int32 SetATSCTuneing(IBaseFilter NetworkProvider)
        {
            int hr = 0;
            ITuningSpace tuningSpace;
            ILocator locator;

            tuningSpace = (ITuningSpace)new ATSCTuningSpace();
            tuningSpace.put_UniqueName("ATSC TuningSpace");
            tuningSpace.put_FriendlyName("ATSC TuningSpace");
            ((IATSCTuningSpace)tuningSpace).put_MaxChannel(10000);
            ((IATSCTuningSpace)tuningSpace).put_MaxMinorChannel(10000);
            ((IATSCTuningSpace)tuningSpace).put_MinChannel(0);
            ((IATSCTuningSpace)tuningSpace).put_MinMinorChannel(0);
            ((IATSCTuningSpace)tuningSpace).put_MinPhysicalChannel(0);
            ((IATSCTuningSpace)tuningSpace).put_InputType(TunerInputType.Antenna);
            locator = (ILocator)new ATSCLocator();
            locator.put_CarrierFrequency(-1);
            locator.put_InnerFEC(FECMethod.MethodNotSet);
            locator.put_InnerFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_Modulation(ModulationType.ModNotSet);
            locator.put_OuterFEC(FECMethod.MethodNotSet);
            locator.put_OuterFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_SymbolRate(-1);
            locator.put_CarrierFrequency(-1);
            ((IATSCLocator)locator).put_PhysicalChannel(-1);
            ((IATSCLocator)locator).put_TSID(-1);
            tuningSpace.put_DefaultLocator(locator);

            hr = ((ITuner)NetworkProvider).put_TuningSpace(tuningSpace);

            return hr;
        }

        /// <summary>
        /// Cable version: a generic DVB tuning space typed as cable, with the DVB-C network
        /// provider type and an unset DVB-C locator.
        /// </summary>
        private Int32 SetDVBCTuneing(IBaseFilter NetworkProvider)
        {
            int hr = 0;
            ITuningSpace tuningSpace;
            ILocator locator;

            tuningSpace = (ITuningSpace)new DVBTuningSpace();
            tuningSpace.put_UniqueName("DVBC TuningSpace");
            tuningSpace.put_FriendlyName("DVBC TuningSpace");
            tuningSpace.put__NetworkType(typeof(DVBCNetworkProvider).GUID);
            ((IDVBTuningSpace)tuningSpace).put_SystemType(DVBSystemType.Cable);
            locator = (ILocator)new DVBCLocator();
            locator.put_CarrierFrequency(-1);
            locator.put_InnerFEC(FECMethod.MethodNotSet);
            locator.put_InnerFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_Modulation(ModulationType.ModNotSet);
            locator.put_OuterFEC(FECMethod.MethodNotSet);
            locator.put_OuterFECRate(BinaryConvolutionCodeRate.RateNotSet);
            locator.put_SymbolRate(-1);
            tuningSpace.put_DefaultLocator(locator);

            hr = ((ITuner)NetworkProvider).put_TuningSpace(tuningSpace);

            return hr;
        }

        /// <summary>
        /// Tests whether a BDA source filter accepts any network provider, and returns 1 if so and
        /// 0 if not. Providers are tried in the order DVB-T, ATSC, DVB-S, DVB-C. Each is added to
        /// the same graph, connected from its first output pin to the source's first input pin, and
        /// removed again; the first success ends the trials. If DVB-S or DVB-C fails to connect but
        /// the filter name contains that standard's name, the filter still counts.
        /// </summary>
        private Int32 checkTunerSourceNum(String Source, String DevicePath)
        {
            String ProviderFilter;

            Int32 hr = 0;

            Int32 Result = 0;

            IBaseFilter NetworkProvider = null;

            IBaseFilter SourceFilter = null;

            IPin SourcePin;

            IPin ReceiverPin;
            Guid SourceGategory;


            SourceGategory = FilterCategory.BDASourceFiltersCategory;
            SourceFilter = CreateFilter(SourceGategory, Source, DevicePath);

            graphBuilder = (IGraphBuilder)new FilterGraph();

            ICaptureGraphBuilder2 icgb = null;
            icgb = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();

            mediaControl = (IMediaControl)graphBuilder;
            hr = icgb.SetFiltergraph(graphBuilder);

            // Every early exit returns 0, so a filter that cannot be placed in a graph counts as
            // no tuner.
            if (hr != 0)
            {
                return Result;
            }

            hr = graphBuilder.AddFilter(SourceFilter, "source filter");

            if (hr != 0)
            {
                return Result;
            }

            // Input pin 0 of the source is the connection point for every provider tried below.
            SourcePin = DsFindPin.ByDirection(SourceFilter, PinDirection.Input, 0);

            if (Result == 0)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft DVBT Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                hr = SetDVBTTuneing(NetworkProvider);

                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result += 1;
                }
                else
                {
                    Result = 0;
                }
                // Each stage removes its provider whether or not it connected, so between stages
                // the graph holds only the source.
                graphBuilder.RemoveFilter(NetworkProvider);
                NetworkProvider = null;
                ReceiverPin = null;
            }

            if (Result == 0)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft ATSC Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                // The ATSC provider is connected without a tuning space, as is the DVB-C one
                // below, while the DVB-T and DVB-S stages set one first.
                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result += 1;
                }
                else
                {
                    Result = 0;
                }
                graphBuilder.RemoveFilter(NetworkProvider);
                NetworkProvider = null;
                ReceiverPin = null;
            }

            if (Result == 0)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft DVBS Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                hr = SetDVBSTuneing(NetworkProvider);

                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result += 1;
                }
                else
                {
                    Result = 0;
                }

                // The name rescue exists only for DVB-S and, below, DVB-C. A DVB-T or ATSC filter
                // that fails to connect is not counted.
                if ((Result == 0 && (Source.Contains("DVBS") | Source.Contains("DVB-S"))))
                {
                    Result += 1;
                }

                graphBuilder.RemoveFilter(NetworkProvider);
                NetworkProvider = null;
                ReceiverPin = null;
            }

            if (Result == 0)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft DVBC Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);



                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result += 1;
                }
                else
                {
                    Result = 0;
                }

                if ((Result == 0 && (Source.Contains("DVBC") | Source.Contains("DVB-C"))))
                {
                    Result += 1;
                }

                graphBuilder.RemoveFilter(NetworkProvider);
                NetworkProvider = null;
                ReceiverPin = null;
            }
            // NetworkProvider is already null after every stage, so only the source filter is
            // still in the graph here.
            graphBuilder.RemoveFilter(NetworkProvider);
            graphBuilder.RemoveFilter(SourceFilter);
            SourceFilter = null;
            NetworkProvider = null;
            SourcePin = null;
            ReceiverPin = null;
            icgb = null;
            mediaControl = null;
            graphBuilder = null;

            return Result;
        }

        /// <summary>
        /// Decides the broadcast type of a BDA source filter, first from its friendly name and
        /// otherwise by connecting network providers in a graph. The name tests run in the order
        /// DVB-T, DVB-S, ATSC, DVB-C, so "DVB-T/DVB-C Tuner" gives stDVBT; the graph trials run
        /// DVB-T, ATSC, DVB-S, DVB-C. A name match returns before the graph fields are touched, and
        /// a failure while building the graph returns stUnknow.
        /// </summary>
        private Int32 checkTunerSourceType(String Source, String DevicePath)
        {
            String ProviderFilter;
            Int32 Result = (Int32)TVSourceType.stUnknow;
            if (Source.Contains("DVBT") | Source.Contains("DVB-T"))
            {
                Result = (Int32)TVSourceType.stDVBT;
                return Result;
            }
            else if (Source.Contains("DVBS") | Source.Contains("DVB-S"))
            {
                Result = (Int32)TVSourceType.stDVBS;
                return Result;
            }
            else if (Source.Contains("ATSC"))
            {
                Result = (Int32)TVSourceType.stATSC;
                return Result;
            }
            else if (Source.Contains("DVBC") | Source.Contains("DVB-C"))
            {
                Result = (Int32)TVSourceType.stDVBC;
                return Result;
            }

            Int32 hr = 0;

            IBaseFilter NetworkProvider = null;

            IBaseFilter SourceFilter = null;

            IPin SourcePin;

            IPin ReceiverPin;

            Guid SourceGategory;
            SourceGategory = FilterCategory.BDASourceFiltersCategory;
            // The three-argument CreateFilter binds one device: its path, minus the first 12
            // characters, must equal DevicePath.
            SourceFilter = CreateFilter(SourceGategory, Source, DevicePath);

            graphBuilder = (IGraphBuilder)new FilterGraph();

            ICaptureGraphBuilder2 icgb = null;
            icgb = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();

            mediaControl = (IMediaControl)graphBuilder;
            hr = icgb.SetFiltergraph(graphBuilder);

            if (hr != 0)
            {
                return Result;
            }

            hr = graphBuilder.AddFilter(SourceFilter, "source filter");

            if (hr != 0)
            {
                return Result;
            }

            SourcePin = DsFindPin.ByDirection(SourceFilter, PinDirection.Input, 0);

            // Result starts at stUnknow (0), so each probe runs only while no type has been found.
            // The first provider that connects fixes the type, and its filter
            // stays in the graph until the removal at the end.
            if (Result == (Int32)TVSourceType.stUnknow)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft DVBT Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                hr = SetDVBTTuneing(NetworkProvider);

                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result = (Int32)TVSourceType.stDVBT;
                }
                else
                {
                    Result = (Int32)TVSourceType.stUnknow;
                    graphBuilder.RemoveFilter(NetworkProvider);
                    NetworkProvider = null;
                    ReceiverPin = null;
                }
            }

            if (Result == (Int32)TVSourceType.stUnknow)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft ATSC Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                // As in checkTunerSourceNum, the ATSC and DVB-C providers get no tuning space
                // before Connect.
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result = (Int32)TVSourceType.stATSC;
                }
                else
                {
                    Result = (Int32)TVSourceType.stUnknow;
                    graphBuilder.RemoveFilter(NetworkProvider);
                    NetworkProvider = null;
                    ReceiverPin = null;
                }
            }

            if (Result == (Int32)TVSourceType.stUnknow)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft DVBS Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                hr = SetDVBSTuneing(NetworkProvider);

                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result = (Int32)TVSourceType.stDVBS;
                }
                else
                {
                    Result = (Int32)TVSourceType.stUnknow;
                    graphBuilder.RemoveFilter(NetworkProvider);
                    NetworkProvider = null;
                    ReceiverPin = null;
                }
            }

            if (Result == (Int32)TVSourceType.stUnknow)
            {
                SourceGategory = FilterCategory.BDANetworkProvidersCategory;
                ProviderFilter = "Microsoft DVBC Network Provider";
                NetworkProvider = CreateFilter(SourceGategory, ProviderFilter);

                hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                if (hr != 0)
                {
                    return Result;
                }
                ReceiverPin = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                hr = graphBuilder.Connect(ReceiverPin, SourcePin);

                if (hr == 0)
                {
                    Result = (Int32)TVSourceType.stDVBC;
                }
                else
                {
                    Result = (Int32)TVSourceType.stUnknow;
                    graphBuilder.RemoveFilter(NetworkProvider);
                    NetworkProvider = null;
                    ReceiverPin = null;
                }
            }

            // When no provider connected, NetworkProvider is already null at this point.
            graphBuilder.RemoveFilter(NetworkProvider);
            graphBuilder.RemoveFilter(SourceFilter);

            SourceFilter = null;
            NetworkProvider = null;
            SourcePin = null;
            ReceiverPin = null;
            icgb = null;
            mediaControl = null;
            graphBuilder = null;

            return Result;
        }

        /// <summary>
        /// Reports whether a receiver filter can be connected downstream of a source filter. It
        /// builds its own graph and adds the network provider matching checkTunerSourceType's
        /// answer (the DVB-T provider also serves ISDB-T and DMB-TH). It then adds the source,
        /// connects provider to source, and returns true only when the source's first output pin
        /// connects to the receiver's first input pin. The provider connection does not decide the
        /// result.
        /// </summary>
        private bool conformReceiver(String Source, String SourcePath, String Receiver, String ReceiverPath)
        {
            Int32 hr = 0;

            Boolean Result = false;

            IGraphBuilder graphBuilder = null;

            ICaptureGraphBuilder2 icgb = null;

            TVSourceType SourceType = TVSourceType.stUnknow;

            IBaseFilter NetworkProvider = null;

            IPin NetworkProviderOutput = null;

            IBaseFilter SourceFilter = null;

            IBaseFilter ReceiverFilter = null;

            IPin SourcePin;

            IPin SourceOutput;

            IPin ReceiverPin;


            Guid SourceGategory;
            SourceGategory = FilterCategory.BDASourceFiltersCategory;
            SourceFilter = CreateFilter(SourceGategory, Source, SourcePath);

            graphBuilder = (IGraphBuilder)new FilterGraph();
            icgb = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();

            hr = icgb.SetFiltergraph(graphBuilder);
            if (hr != 0)
            {
                return Result;
            }

            // checkTunerSourceType runs its own probe graph in the graphBuilder field. This
            // method's graph is the local of the same name, so the two do not interfere.
            SourceType = (TVSourceType)checkTunerSourceType(Source, SourcePath);

            SourceGategory = FilterCategory.BDANetworkProvidersCategory;
            // Any other type, stUnknow included, leaves NetworkProvider null, so no provider is
            // added.
            switch (SourceType)
            {
                case TVSourceType.stDVBT:
                case TVSourceType.stISDBT:
                case TVSourceType.stDMBTH:
                    {
                        NetworkProvider = CreateFilter(SourceGategory, "Microsoft DVBT Network Provider");
                        hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                        NetworkProviderOutput = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                        break;
                    }
                case TVSourceType.stDVBS:
                    {
                        NetworkProvider = CreateFilter(SourceGategory, "Microsoft DVBS Network Provider");
                        hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                        NetworkProviderOutput = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                        break;
                    }
                case TVSourceType.stDVBC:
                    {
                        NetworkProvider = CreateFilter(SourceGategory, "Microsoft DVBC Network Provider");
                        hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                        NetworkProviderOutput = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                        break;
                    }
                case TVSourceType.stATSC:
                    {
                        NetworkProvider = CreateFilter(SourceGategory, "Microsoft ATSC Network Provider");
                        hr = graphBuilder.AddFilter(NetworkProvider, "Network Provider");
                        NetworkProviderOutput = DsFindPin.ByDirection(NetworkProvider, PinDirection.Output, 0);

                        break;
                    }
            }

            hr = graphBuilder.AddFilter(SourceFilter, "source filter");

            if (hr != 0)
            {
                return Result;
            }

            SourcePin = DsFindPin.ByDirection(SourceFilter, PinDirection.Input, 0);

            hr = graphBuilder.Connect(NetworkProviderOutput, SourcePin);

            SourceOutput = DsFindPin.ByDirection(SourceFilter, PinDirection.Output, 0);

            SourceGategory = FilterCategory.BDAReceiverComponentsCategory;

            ReceiverFilter = CreateFilter(SourceGategory, Receiver, ReceiverPath);

            hr = graphBuilder.AddFilter(ReceiverFilter, "receiver filter");

            if (hr != 0)
            {
                return Result;
            }

            ReceiverPin = DsFindPin.ByDirection(ReceiverFilter, PinDirection.Input, 0);

            // IGraphBuilder.Connect may insert intermediate filters, so true means a path from
            // source to receiver exists, not necessarily a direct pin link. The same holds for the
            // provider connections in the probes above.
            hr = graphBuilder.Connect(SourceOutput, ReceiverPin);

            if (hr == 0)
            {
                Result = true;
            }

            graphBuilder.RemoveFilter(NetworkProvider);
            graphBuilder.RemoveFilter(SourceFilter);
            graphBuilder.RemoveFilter(ReceiverFilter);
            SourceFilter = null;
            ReceiverFilter = null;
            NetworkProvider = null;
            ReceiverPin = null;
            SourceOutput = null;
            SourcePin = null;
            NetworkProviderOutput = null;
            icgb = null;
            graphBuilder = null;

            return Result;

        }

        /// <summary>
        /// Binds the first device of the category whose friendly name equals friendlyname to an
        /// IBaseFilter, or returns null when none matches. With two devices of the same name, the
        /// first enumerated one is always used.
        /// </summary>
        private IBaseFilter CreateFilter(Guid category, String friendlyname)
        {
            object source = null;

            Guid iid = typeof(IBaseFilter).GUID;

            foreach (DsDevice device in DsDevice.GetDevicesOfCat(category))
            {
                if (device.Name == friendlyname)
                {
                    device.Mon.BindToObject(null, null, ref iid, out source);
                    break;
                }
            }

            return (IBaseFilter)source;
        }

        /// <summary>
        /// Also requires the device path minus its first 12 characters to equal DevPath. Callers
        /// pass either a path cut that way (checkDeviceID) or the third ':'-separated field stored
        /// by getFilterNameandPath.
        /// </summary>
        private IBaseFilter CreateFilter(Guid category, String friendlyname, String DevPath)
        {
            object source = null;

            Guid iid = typeof(IBaseFilter).GUID;
            String Path2 = "";
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(category))
            {
                Path2 = device.DevicePath.Substring(12);
                if (device.Name == friendlyname && Path2 == DevPath)
                {
                    device.Mon.BindToObject(null, null, ref iid, out source);
                    break;
                }
            }

            return (IBaseFilter)source;
        }

        /// <summary>
        /// Path of Device.res in the application folder under the AppData directory named in the
        /// Shell Folders registry value; the folder and an empty file are created when missing.
        /// Errors are swallowed: a missing Shell Folders key yields an empty path, and a later
        /// failure still returns the full path.
        /// </summary>
        private String getFilePath()
        {
            String FilePath = "";
            String RenmelioPath = "";
            try
            {
                FilePath = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "AppData", "").ToString();
                RenmelioPath = FilePath + "\\Renmelio";
                FilePath = RenmelioPath + "\\Device.res";

                if (!Directory.Exists(RenmelioPath))
                {
                    Directory.CreateDirectory(RenmelioPath);
                }

                if (!File.Exists(FilePath))
                {
                    File.Open(FilePath, FileMode.Create).Close();
                }
            }
            catch
            {
            }      

            return FilePath;
        }
        /// <summary>
        /// isOEM selects OEMDev.res instead of Device.res; otherwise it behaves like the overload
        /// without arguments.
        /// </summary>
        private string getFilePath(bool isOEM)
        {
            String FilePath = "";
            String RenmelioPath = "";
            try
            {
                FilePath = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "AppData", "").ToString();
                RenmelioPath = FilePath + "\\Renmelio";
                
                if (isOEM)
                {
                    FilePath = RenmelioPath + "\\OEMDev.res";
                }
                else
                {
                    FilePath = RenmelioPath + "\\Device.res";
                }

                if (!Directory.Exists(RenmelioPath))
                {
                    Directory.CreateDirectory(RenmelioPath);
                }

                if (!File.Exists(FilePath))
                {
                    File.Open(FilePath, FileMode.Create).Close();
                }
            }
            catch
            {
            }
            return FilePath;
        }

        /// <summary>
        /// True when Device.res has a section named exactly devID in upper case. setKWInfo writes
        /// section names in upper case, so devices it stored are found.
        /// </summary>
        private Boolean getKWID(String devID)
        {
            GetIniFile ini = new GetIniFile(getFilePath());

            Boolean result = false;

            String id = devID.ToUpper();

            String[] Sections = ini.GetAllSection();

            if (Sections != null && Sections.Length > 0)
            {
                foreach (String str in Sections)
                {
                    if (str == id)
                    {
                        result = true;
                        break;
                    }
                }
            }

            ini.Dispose();

            return result;
        }

        /// <summary>
        /// Reads the key Item followed by i from devID's section of Device.res: "SourceType" and
        /// "1" give "SourceType1", and i "" gives the bare item name. Returns true only for a
        /// nonempty value. With no section, result keeps what the caller put in; with a section,
        /// result is overwritten, even by an empty string. The file is opened and disposed on every
        /// call.
        /// </summary>
        private Boolean getKWInfo(String devID, String i, String Item, ref String result)
        {
            Boolean state = false;

            GetIniFile ini = new GetIniFile(getFilePath());

            Boolean found = false;

            String id = devID.ToUpper();

            String[] Sections = ini.GetAllSection();

            if (Sections != null && Sections.Length > 0)
            {
                foreach (String str in Sections)
                {
                    if (str == id)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    String key = "";
                    if (Item == "")
                    {
                        key = Item;
                    }
                    else
                    {
                        key = Item + i;
                    }

                    // The value is looked up with devID as given, while the section test above
                    // used its upper-case form.
                    result = ini.GetStrValue(devID, key, "");

                    if (result != "")
                    {
                        state = true;
                    }
                }
            }

            ini.Dispose();

            return state;
        }

        /// <summary>
        /// Builds the OEMDev.res path inside the folder named by AppPath under the product's
        /// HKEY_LOCAL_MACHINE key, choosing the Wow6432Node path in a 64-bit process. Any exception
        /// gives an empty string, such as ToString on the null that GetValue returns for a missing
        /// key.
        /// </summary>
        private String getOEMPath()
        {
            String FilePath = String.Empty;
            String RegKeyPath = String.Empty;
            if (IntPtr.Size == 8)
            {
                RegKeyPath = "Software\\Wow6432Node\\Renmelio\\TiVme";
            }
            else
            {
                RegKeyPath = "Software\\Renmelio\\TiVme";
            }
            String subKeyPath = "HKEY_LOCAL_MACHINE\\" + RegKeyPath;
            try
            {
                FilePath = Microsoft.Win32.Registry.GetValue(subKeyPath, "AppPath", String.Empty).ToString();
                FilePath += "\\OEMDev.res";
            }
            catch
            {
                FilePath = String.Empty;
            }
            return FilePath;
        }

        /// <summary>
        /// This mirrors getKWInfo but reads OEMDev.res from the AppData folder, and matches the
        /// section in any case, as checkOEMID does. Nothing in this class writes that file.
        /// </summary>
        private Boolean getOEMInfo(String devID, String i, String Item, ref String result)
        {
            Boolean state = false;

            GetIniFile ini = new GetIniFile(getFilePath(true));

            Boolean found = false;

            String id = devID.ToUpper();

            String[] Sections = ini.GetAllSection();

            if (Sections != null && Sections.Length > 0)
            {
                foreach (String str in Sections)
                {
                    if (str.ToUpper() == id)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    String key = "";
                    if (Item == "")
                    {
                        key = Item;
                    }
                    else
                    {
                        key = Item + i;
                    }

                    result = ini.GetStrValue(devID, key, "");

                    if (result != "")
                    {
                        state = true;
                    }
                }
            }

            ini.Dispose();

            return state;

        }

        /// <summary>
        /// Writes one device's section of Device.res: Name (empty when null), Model, SourceType and
        /// DigitalAudio per digital entry, Support per analog entry, and the LineIn,
        /// HardwareEncoder and RDS flags. Per-entry keys are numbered by list position. These are
        /// the keys that getKWInfo callers read back; the wizard display fields are not written.
        /// </summary>
        private void setKWInfo(DevInformation Info)
        {
            SetInifile ini = new SetInifile(getFilePath());

            // Upper case, so that getKWID and getKWInfo, which compare against devID.ToUpper(),
            // find the section.
            String id = Info.ID.ToUpper();

            String keyStr = "";

            if (Info.DevName != null)
            {
                ini.SetStrValue(id, "Name", Info.DevName);
            }
            else
            {
                ini.SetStrValue(id, "Name", "");
            }

            ini.SetIntValue(id, "Model", Info.Model);

            for (Int32 i = 0; i < Info.DigitalInfo.Count; i++)
            {
                keyStr = "SourceType" + i.ToString();

                ini.SetIntValue(id, keyStr, Info.DigitalInfo[i].SourceType);
            }

            for (Int32 i = 0; i < Info.AnalogInfo.Count; i++)
            {
                string ValueStr = "";

                keyStr = "Support" + i.ToString();

                // Each set flag adds a comma and its name, so FM plus SVideo gives ",FM,SVideo";
                // readers use substring tests, so the leading comma does no harm. With no flag set
                // the value is "NO". That keeps the key nonempty, so a later read finds it and
                // does not trigger probing.
                if (Info.AnalogInfo[i].FM)
                {
                    ValueStr += ",FM";
                }

                if (Info.AnalogInfo[i].MultiLanguage)
                {
                    ValueStr += ",MultiLanguage";
                }

                if (Info.AnalogInfo[i].Composite)
                {
                    ValueStr += ",Composite";
                }

                if (Info.AnalogInfo[i].SPDIF)
                {
                    ValueStr += ",SPDIF";
                }

                if (Info.AnalogInfo[i].SVideo)
                {
                    ValueStr += ",SVideo";
                }

                if (Info.AnalogInfo[i].Ypbpr)
                {
                    ValueStr += ",Ypbpr";
                }

                if (Info.AnalogInfo[i].SerialDigital)
                {
                    ValueStr += ",SerialDigital";
                }

                if (Info.AnalogInfo[i].MIC)
                {
                    ValueStr += ",MIC";
                }
                if (ValueStr == "")
                {
                    ValueStr += "NO";
                }

                ini.SetStrValue(id, keyStr, ValueStr);
            }

            // Digital audio uses the same scheme: ",FM,DAB", ",FM", ",DAB" or "NO".
            for (Int32 i = 0; i < Info.DigitalInfo.Count; i++)
            {
                String ValueStr = "";

                keyStr = "DigitalAudio" + i.ToString();

                if (Info.DigitalInfo[i].DFM)
                {
                    ValueStr += ",FM";
                }

                if (Info.DigitalInfo[i].DAB)
                {
                    ValueStr += ",DAB";
                }
                if (ValueStr == "")
                {
                    ValueStr += "NO";
                }

                ini.SetStrValue(id, keyStr, ValueStr);
            }

            // getDevInfo reads these back with bool.Parse; text it rejects is replaced on the next
            // write-back.
            ini.SetBoolVale(id, "LineIn", Info.LineIn);

            ini.SetBoolVale(id, "HardwareEncoder", Info.HardwareEncoder);

            ini.SetBoolVale(id, "RDS", Info.RDS);

            ini.Dispose();
        }
    };
}
