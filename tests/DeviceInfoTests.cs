/*
 * Tests device detection from the DeviceInfo library against a device list in a text file named by
 * the DSHOW_DEVICES variable. Each line of that list holds a category, a friendly name, a device
 * path and a comma list of capabilities, split by '|'. The constructor points the per-user AppData
 * shell folder at a fresh temporary folder, clears the saved current device, and aims
 * DSHOW_DEVICES at that folder's devices.txt. Dispose then deletes the folder. Each test writes
 * the list and any .res files through Write, runs Detect, and checks the IDs, names, models and
 * filter lists. Some tests also read back the Device.res file that detection writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceInfo;
using DirectShowLib;
using Microsoft.Win32;
using Xunit;

namespace TVCapture.Tests
{
    /// <summary>
    /// Each test gets its own AppData folder and device list; the registry and DSHOW_DEVICES are
    /// shared, so these tests run one at a time (one class, one collection).
    /// </summary>
    public class DeviceInfoTests : IDisposable
    {
        /// <summary>
        /// Usb, then a vendor and product fragment, then Capture, make up a device path. The tests
        /// expect entries whose paths carry the same vendor and product numbers to merge into one
        /// device with an ID such as "eb1a,2861". This holds even for the audio capture path, which
        /// has its own interface and instance parts.
        /// </summary>
        private const string Usb = @"@device:pnp:\\?\usb#vid_";
        private const string Capture = "#{65e8773d-8f56-11d0-a3b9-00a0c9223196}\\global";

        /// <summary>
        /// Four network provider entries, one for each digital standard, each naming its standard
        /// in the capability field. The tests that check digital source types include them in the
        /// list.
        /// </summary>
        private const string Providers =
            "BDANetworkProvidersCategory|Microsoft DVBT Network Provider|@device:sw:{71985f4b-1ca1-11d3-9cc8-00c04f7971e0}\\DVBT|DVBT\n" +
            "BDANetworkProvidersCategory|Microsoft ATSC Network Provider|@device:sw:{71985f4b-1ca1-11d3-9cc8-00c04f7971e0}\\ATSC|ATSC\n" +
            "BDANetworkProvidersCategory|Microsoft DVBS Network Provider|@device:sw:{71985f4b-1ca1-11d3-9cc8-00c04f7971e0}\\DVBS|DVBS\n" +
            "BDANetworkProvidersCategory|Microsoft DVBC Network Provider|@device:sw:{71985f4b-1ca1-11d3-9cc8-00c04f7971e0}\\DVBC|DVBC\n";

        /// <summary>A hybrid USB tuner: DVB-T source and receiver, and an analog tuner with FM.</summary>
        private const string Hybrid =
            "# hybrid tuner\n" +
            "AMKSCrossbar|EM2861 Crossbar|" + Usb + "eb1a&pid_2861#5&1a2b&0&3" + Capture + "|Video_Composite,Video_SVideo\n" +
            "BDASourceFiltersCategory|EM2861 BDA Tuner|" + Usb + "eb1a&pid_2861#5&1a2b&0&3" + Capture + "|DVBT\n" +
            "BDAReceiverComponentsCategory|EM2861 BDA Demodulator|" + Usb + "eb1a&pid_2861#5&1a2b&0&3" + Capture + "|DVBT\n" +
            "AMKSTVTuner|EM2861 TV Tuner|" + Usb + "eb1a&pid_2861#5&1a2b&0&3" + Capture + "|TV,FMRadio\n" +
            "AMKSTVAudio|EM2861 TV Audio|" + Usb + "eb1a&pid_2861#5&1a2b&0&3" + Capture + "|Stereo,LangA,LangB\n" +
            "VideoInputDevice|EM2861 Video Capture|" + Usb + "eb1a&pid_2861#5&1a2b&0&3" + Capture + "|\n" +
            "AMKSCapture|EM2861 Audio Capture|" + Usb + "eb1a&pid_2861&mi_01#5&1a2b&0&4" + Capture + "|\n";

        /// <summary>
        /// Holds the unique temporary folder that serves as AppData. xUnit builds a new instance of
        /// the class for each test, so every test gets a folder of its own.
        /// </summary>
        private readonly string mAppData;

        public DeviceInfoTests()
        {
            // The "N" format gives 32 hex digits with no hyphens, so the folder name cannot clash
            // with one from another test or run.
            mAppData = Path.Combine(Path.GetTempPath(), "DeviceInfoTests-" + Guid.NewGuid().ToString("N"));
            // Write and Read keep every .res file in this subfolder, where detection is expected
            // to look for them.
            Directory.CreateDirectory(Path.Combine(mAppData, "Renmelio"));
            // Detection is expected to find its .res folder through this per-user registry value.
            // The value must therefore be set before any Detect call.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "AppData", mAppData);
            // CreateSubKey opens the key, or creates it if absent. Passing false to DeleteValue
            // means nothing is thrown when the value is missing. This stops a CurrentDevice saved
            // by another test from narrowing this test's list.
            Registry.CurrentUser.CreateSubKey(@"Software\Renmelio\TiVme").DeleteValue("CurrentDevice", false);
            // Sets the variable for this process only. It points at the file that Write creates
            // for the name "devices.txt".
            Environment.SetEnvironmentVariable("DSHOW_DEVICES", Path.Combine(mAppData, "devices.txt"));
        }

        public void Dispose()
        {
            // The recursive delete removes the device list, the .res subfolder and everything
            // detection wrote there.
            Directory.Delete(mAppData, true);
        }

        private void Write(string name, string text)
        {
            // Only the device list sits at the top of the folder, where DSHOW_DEVICES points. Any
            // other name, such as OEMDev.res or Device.res, goes into the subfolder.
            File.WriteAllText(name == "devices.txt" ? Path.Combine(mAppData, name) : Path.Combine(mAppData, "Renmelio", name), text);
        }

        private string Read(string name)
        {
            // Reads only from the subfolder, so it serves the .res files and not the device list.
            return File.ReadAllText(Path.Combine(mAppData, "Renmelio", name));
        }

        /// <summary>
        /// Sizes the array from TotalDeviceCount and gives each entry empty digital and analog
        /// lists. getDevInfo then receives the array by ref, with both lists ready for every entry.
        /// </summary>
        private static DevInformation[] Detect()
        {
            DevInfo devInfo = new DevInfo(false);
            DevInformation[] info = new DevInformation[devInfo.TotalDeviceCount];
            for (int i = 0; i < info.Length; i++)
            {
                info[i].DigitalInfo = new List<DigitalDevInfo>();
                info[i].AnalogInfo = new List<AnalogDevInfo>();
            }
            devInfo.getDevInfo(ref info);
            return info;
        }

        [Fact]
        public void ListedVendorsAndOemSectionsAreDetected()
        {
            // Of the two 0bda crossbars, only pid 2838 has an OEMDev.res section. Of the two PCI
            // encoders, only the one with subsystem d61917de is expected, and its ID carries the
            // subsystem as a third part.
            Write("devices.txt", Hybrid +
                "AMKSCrossbar|Stick Crossbar|" + Usb + "0bda&pid_2838#6&3c4d&0&1" + Capture + "|Video_Composite\n" +
                "AMKSCrossbar|Unknown Crossbar|" + Usb + "0bda&pid_2839#6&3c4d&0&2" + Capture + "|Video_Composite\n" +
                @"AMKSDataCompressor|PCI Encoder|@device:pnp:\\?\pci#ven_14f1&dev_8880&subsys_d61917de&rev_0f#4&2a5e&0&00e0" + Capture + "|\n" +
                @"AMKSDataCompressor|Other Encoder|@device:pnp:\\?\pci#ven_14f1&dev_8880&subsys_88010070&rev_0f#4&2a5e&0&00e1" + Capture + "|\n");
            // The section header is in capitals while the expected ID is in lowercase. The test
            // expects Model=0 to be read as dmSingle.
            Write("OEMDev.res", "[0BDA,2838]\nName=OEM Stick\nModel=0\n");

            DevInformation[] info = Detect();

            // The devices come out in list order: the hybrid eb1a group, then the OEM stick, then
            // the PCI encoder. The unlisted 0bda,2839 crossbar and the other encoder are dropped.
            Assert.Equal(new[] { "eb1a,2861", "0bda,2838", "14f1,8880,d61917de" }, info.Select(device => device.ID));
            // Only the device found through OEMDev.res carries ExtraDev.
            Assert.Equal(new[] { false, true, false }, info.Select(device => device.ExtraDev));
            Assert.Equal("OEM Stick", info[1].DevName);
            Assert.Equal((int)DeviceModel.dmSingle, info[1].Model);
        }

        [Fact]
        public void OemDevicesReadTheirOwnEntriesAfterOtherDevices()
        {
            Write("devices.txt", Providers +
                "BDASourceFiltersCategory|Stick BDA Tuner|" + Usb + "0bda&pid_2838#6&3c4d&0&1" + Capture + "|DVBT\n" +
                "BDAReceiverComponentsCategory|Stick BDA Receiver|" + Usb + "0bda&pid_2838#6&3c4d&0&1" + Capture + "|DVBT\n" +
                Hybrid +
                "AMKSCrossbar|Lower Crossbar|" + Usb + "0bda&pid_2839#6&3c4d&0&2" + Capture + "|Video_Composite\n" +
                "AMKSCrossbar|Nameless Crossbar|" + Usb + "0bda&pid_2840#6&3c4d&0&3" + Capture + "|Video_Composite\n");
            Write("OEMDev.res", "[0BDA,2838]\nName=OEM Tuner\nSourceType0=6\n[0bda,2839]\nName=Lower Stick\n[0BDA,2840]\nType=Grabber\n");

            DevInformation[] info = Detect();

            Assert.Equal(new[] { "eb1a,2861", "0bda,2839", "0bda,2840", "0bda,2838" }, info.Select(device => device.ID));
            Assert.Equal("Lower Stick", info[1].DevName);
            Assert.Equal("No Device", info[2].DevName);
            Assert.Equal((int)TVSourceType.stDVBC, Assert.Single(info[3].DigitalInfo).SourceType);
        }

        [Fact]
        public void SavedCurrentDeviceNarrowsTheListWithItsOemFlag()
        {
            Write("devices.txt", Hybrid + "AMKSCrossbar|Stick Crossbar|" + Usb + "0bda&pid_2838#6&3c4d&0&1" + Capture + "|Video_Composite\n");
            Write("OEMDev.res", "[0BDA,2838]\nName=OEM Stick\n");
            // A saved CurrentDevice is expected to narrow detection to that one ID. The
            // constructor clears this value before every test.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Renmelio\TiVme", "CurrentDevice", "0bda,2838");

            DevInformation[] info = Detect();

            Assert.Equal("0bda,2838", Assert.Single(info).ID);
            Assert.True(info[0].ExtraDev);
            Assert.Equal("OEM Stick", info[0].DevName);
        }

        [Fact]
        public void Em28386GroupIsFoundThroughItsVideoInput()
        {
            // The video input path ends in a different interface suffix from Capture. The group
            // also has no tuner entries, only a crossbar and a video input.
            Write("devices.txt",
                "AMKSCrossbar|Saturn Crossbar|" + Usb + "eb1a&pid_2888#7&5e6f&0&2" + Capture + "|Video_Composite\n" +
                "VideoInputDevice|Saturn Capture|" + Usb + "eb1a&pid_2888#7&5e6f&0&2#{860BB310-5D01-11D0-BD3B-00A0C911CE86}\\global|\n");
            // This uses OEMDevInfo.res, a separate file from OEMDev.res. Its EM28386 section lists
            // eb1a,2888, which is the only ID expected.
            Write("OEMDevInfo.res", "[EM28386]\neb1a,2888=Saturn\n");

            DevInformation[] info = Detect();

            Assert.Equal("eb1a,2888", Assert.Single(info).ID);
        }

        [Fact]
        public void FirstDetectionProbesTheFiltersAndCachesThem()
        {
            Write("devices.txt", Providers + Hybrid +
                "BDASourceFiltersCategory|Siano Tuner|" + Usb + "187f&pid_0202#8&1&0&1" + Capture + "|ATSC\n" +
                "BDAReceiverComponentsCategory|Siano Receiver|" + Usb + "187f&pid_0202#8&1&0&1" + Capture + "|ATSC\n" +
                "BDASourceFiltersCategory|Sat DVB-S Tuner|" + Usb + "3344&pid_0101#8&2&0&1" + Capture + "|\n" +
                "BDASourceFiltersCategory|Cable Tuner|" + Usb + "1f71&pid_0301#8&3&0&1" + Capture + "|DVBC\n");

            DevInformation[] info = Detect();

            Assert.Equal(new[] { "eb1a,2861", "187f,0202", "3344,0101", "1f71,0301" }, info.Select(device => device.ID));
            Assert.Equal(new[] { (int)TVSourceType.stDVBT, (int)TVSourceType.stATSC, (int)TVSourceType.stDVBS, (int)TVSourceType.stDVBC },
                info.Select(device => Assert.Single(device.DigitalInfo).SourceType));
            DigitalDevInfo digital = info[0].DigitalInfo[0];
            Assert.Equal("EM2861 BDA Tuner", digital.SourceFilter);
            Assert.Equal("EM2861 BDA Demodulator", digital.ReceiverFilter);
            Assert.Equal("Siano Receiver", info[1].DigitalInfo[0].ReceiverFilter);
            Assert.Null(info[3].DigitalInfo[0].ReceiverFilter);

            AnalogDevInfo analog = Assert.Single(info[0].AnalogInfo);
            Assert.Equal("EM2861 TV Tuner", analog.TVTunerFilter);
            Assert.Equal("EM2861 Crossbar", analog.CrossbarFilter);
            Assert.Equal("EM2861 Video Capture", analog.CaptureFilter);
            Assert.Equal("EM2861 Audio Capture", analog.AudioCapture);
            // The expected flags line up with the listed capabilities: FMRadio on the TV tuner,
            // LangA and LangB on the TV audio, and Video_Composite and Video_SVideo on the
            // crossbar. No entry names SPDIF.
            Assert.Equal(new[] { true, true, true, true, false }, new[] { analog.FM, analog.MultiLanguage, analog.Composite, analog.SVideo, analog.SPDIF });
            // A device with both digital and analog entries is expected to be called "Hybrid
            // Device" with dmHybrid. A device with digital entries only is expected to be called
            // "Digital Device".
            Assert.Equal("Hybrid Device", info[0].DevName);
            Assert.Equal((int)DeviceModel.dmHybrid, info[0].Model);
            Assert.Equal("Digital Device", info[1].DevName);
            // The first detection is expected to write Device.res, with the section header in
            // capitals. The Support0 line starts with an empty item before the first flag.
            Assert.Contains("[EB1A,2861]", Read("Device.res"));
            Assert.Contains("Support0=,FM,MultiLanguage,Composite,SVideo", Read("Device.res"));
        }

        [Fact]
        public void RealtekDvbcProductAddsADvbcEntryPerTuner()
        {
            // Only a single DVBT source filter is listed for product 1b80,d3ac. The test expects a
            // second, DVBC entry for it.
            Write("devices.txt", Providers +
                "BDASourceFiltersCategory|RTL2832 BDA Tuner|" + Usb + "1b80&pid_d3ac#9&1&0&1" + Capture + "|DVBT\n");

            DigitalDevInfo[] digital = Assert.Single(Detect()).DigitalInfo.ToArray();

            Assert.Equal(new[] { (int)TVSourceType.stDVBT, (int)TVSourceType.stDVBC }, digital.Select(tuner => tuner.SourceType));
            // The added DVBC entry is expected to be stored as the second tuner's source type in
            // Device.res.
            Assert.Contains("SourceType1=6", Read("Device.res"));
        }

        [Fact]
        public void CachedDetectionGivesTheSameAnswerAndABrokenValueIsRewritten()
        {
            Write("devices.txt", Providers + Hybrid);
            DevInformation first = Assert.Single(Detect());
            Write("Device.res", "; kept\n[OTHER]\nName=Other\n" + Read("Device.res"));

            // This second run finds the device in Device.res from the first run.
            DevInformation cached = Assert.Single(Detect());

            Assert.Equal(first.DevName, cached.DevName);
            Assert.Equal(first.Model, cached.Model);
            // Assert.Equal compares the lists element by element with each element's default
            // equality.
            Assert.Equal(first.DigitalInfo, cached.DigitalInfo);
            Assert.Equal(first.AnalogInfo, cached.AnalogInfo);

            // Breaks the cached Model value so that it no longer parses as a number. The next run
            // is expected to work out dmHybrid again and write Model=1 back.
            Write("Device.res", Read("Device.res").Replace("Model=1", "Model=abc"));
            Assert.Equal((int)DeviceModel.dmHybrid, Assert.Single(Detect()).Model);
            Assert.Contains("Model=1", Read("Device.res"));
            // Carriage returns are stripped before the check, so the prefix matches whether the
            // rewrite uses CRLF or LF.
            Assert.StartsWith("; kept\n[OTHER]\nName=Other\n", Read("Device.res").Replace("\r", ""));
        }

        [Fact]
        public void AddFilterFromClsidNeedsAGraphAndAnswersNullForUnknownClasses()
        {
            // A null graph is expected to throw ArgumentNullException before the class ID is used.
            Assert.Throws<ArgumentNullException>(() => DevInfo.AddFilterFromClsid(null, DevInfo.RTKDABSourceClsId, "RTK DAB"));
            // With a fresh, empty FilterGraph, the test expects null rather than an exception.
            Assert.Null(DevInfo.AddFilterFromClsid((IGraphBuilder)new FilterGraph(), DevInfo.RTKDABSourceClsId, "RTK DAB"));
        }

        [Fact]
        public void OutputStringReachesTheDebugOutput()
        {
            // Passes as long as the call does not throw.
            DevInfo.OutputString("detection finished");
        }
    }
}
