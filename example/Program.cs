/*
 * Runs each library once in turn and prints every call's result: device detection through DevInfo,
 * then the analog TV and file-playback wrappers, then the config reader and the string and log
 * helpers. The AppData setup must come before DevInfo is built. Each wrapper is released before
 * the next part starts. The TV wrapper is called once more after its release.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DeviceInfo;
using FenriRix;
using IxroVo;
using Microsoft.Win32;
using TalviVel.GC;

namespace Example
{
    /// <summary>
    /// Does the host program's part for the three libraries and prints each result, one line a call.
    /// </summary>
    internal static unsafe class Program
    {
        private static void Main()
        {
            // DevInfo keeps its INI files under AppData\Renmelio: the example points AppData at its own folder.
            string appData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData");
            Directory.CreateDirectory(appData);
            // Registry.SetValue creates the key if it is missing, and the value stays in the
            // current user's registry after the program ends.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "AppData", appData);

            DevInfo devInfo = new DevInfo(false);
            Console.WriteLine("DevInfo.TotalDeviceCount: " + devInfo.TotalDeviceCount);
            DevInformation[] info = new DevInformation[devInfo.TotalDeviceCount];
            // A new array's elements hold null lists, so each element gets empty lists before
            // getDevInfo receives the array by ref. A count of 0 gives an empty array and no
            // device lines.
            for (int i = 0; i < info.Length; i++)
            {
                info[i].DigitalInfo = new List<DigitalDevInfo>();
                info[i].AnalogInfo = new List<AnalogDevInfo>();
            }
            devInfo.getDevInfo(ref info);
            foreach (DevInformation device in info)
            {
                // Model is cast to an enum only so it prints as a name. A number with no named
                // member prints as the number, and SourceType below works the same way.
                Console.WriteLine($"Device {device.ID}: {device.DevName}, model {(DeviceModel)device.Model}, type {device.DevType}, OEM {device.ExtraDev}");
                foreach (DigitalDevInfo digital in device.DigitalInfo)
                {
                    Console.WriteLine($"  Digital tuner {(TVSourceType)digital.SourceType}: source {digital.SourceFilter}, receiver {digital.ReceiverFilter}");
                }
                foreach (AnalogDevInfo analog in device.AnalogInfo)
                {
                    Console.WriteLine($"  Analog tuner: TV tuner {analog.TVTunerFilter}, TV audio {analog.TVAudioFilter}, crossbar {analog.CrossbarFilter}, " +
                        $"capture {analog.CaptureFilter}, audio capture {analog.AudioCapture}; FM {analog.FM}, multi-language {analog.MultiLanguage}, " +
                        $"composite {analog.Composite}, S-Video {analog.SVideo}");
                }
            }
            DevInfo.OutputString("example: detection finished");
            Console.WriteLine("DevInfo.OutputString: done");

            // The constructor wraps this lambda in a MessageCallbacker and passes that delegate's
            // function pointer to Module1.newAnalogTV with device index 0.
            AnalogTV tv = new AnalogTV(0, (index, cmd) => Console.WriteLine($"AnalogTV message: device {index}, command {cmd}"));
            Console.WriteLine("AnalogTV.startPreview: " + tv.startPreview());
            Console.WriteLine("AnalogTV.setChannel(12): " + tv.setChannel(12));
            Console.WriteLine("AnalogTV.setVolume(-2000): " + tv.setVolume(-2000));
            Console.WriteLine("AnalogTV.stopPreview: " + tv.stopPreview());
            tv.ReleaseDevice();
            Console.WriteLine("AnalogTV.ReleaseDevice: done");
            // Shows what the wrapper returns once ReleaseDevice has run.
            Console.WriteLine("AnalogTV.startPreview after ReleaseDevice: " + tv.startPreview());

            FilePlayback player = new FilePlayback(cmd => Console.WriteLine($"FilePlayback message: command {cmd}"));
            // The arguments are acceleration type 0 and a null window handle.
            Console.WriteLine("FilePlayback.init: " + player.init(0, IntPtr.Zero));
            Console.WriteLine("FilePlayback.play: " + player.play());
            Console.WriteLine("FilePlayback.stop: " + player.stop());
            player.ReleasePlayback();
            Console.WriteLine("FilePlayback.ReleasePlayback: done");

            // CreateInstance can give null, so Dispose runs only when a reader was made.
            CTCConfigReaderNet config = CTCConfigReaderNet.CreateInstance();
            Console.WriteLine("CTCConfigReaderNet.CreateInstance: " + (config != null ? "reader created" : "null"));
            config?.Dispose();
            Console.WriteLine("CTCConfigReaderNet.Dispose: done");
            // ConvertString gets only a bare pointer, so the trailing \0 marks where the text
            // ends. The en dash takes three bytes in UTF-8, so the byte count exceeds the
            // character count.
            byte[] utf8 = Encoding.UTF8.GetBytes("Kanal 1 – Nachrichten\0");
            // fixed pins the array so the pointer stays valid while ConvertString reads it.
            fixed (byte* text = utf8)
            {
                Console.WriteLine("WrapperUtil.ConvertString: " + WrapperUtil.ConvertString((sbyte*)text));
            }
            WrapperUtil.OutputLog((int)LoggingSeverity.LS_INFO, "example: wrappers ready");
            Console.WriteLine("WrapperUtil.OutputLog: done");
        }
    }
}
