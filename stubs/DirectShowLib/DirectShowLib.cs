// Stand-in for DirectShowLib and the Windows DirectShow host with its tuner devices, which this
// machine lacks. Only the types and members DevInfo calls. The devices come from a list: the text
// file named by the environment variable DSHOW_DEVICES, read at each enumeration, one filter a line,
// "Category|Friendly name|Device path|words" (Category a FilterCategory field name; words
// comma-separated; '#' starts a comment line). A filter decides from its words alone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using DirectShowLib.BDA;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid AMKSCapture = new Guid("65e8773d-8f56-11d0-a3b9-00a0c9223196");
        public static readonly Guid AMKSCrossbar = new Guid("a799a801-a46d-11d0-a18c-00a02401dcd4");
        public static readonly Guid AMKSDataCompressor = new Guid("1e84c900-7e70-11d0-a5d6-28db04c10000");
        public static readonly Guid AMKSTVAudio = new Guid("a799a802-a46d-11d0-a18c-00a02401dcd4");
        public static readonly Guid AMKSTVTuner = new Guid("a799a800-a46d-11d0-a18c-00a02401dcd4");
        public static readonly Guid AudioInputDevice = new Guid("33d9a762-90c8-11d0-bd43-00a0c911ce86");
        public static readonly Guid BDANetworkProvidersCategory = new Guid("71985f4b-1ca1-11d3-9cc8-00c04f7971e0");
        public static readonly Guid BDAReceiverComponentsCategory = new Guid("fd0a5af4-b41d-11d2-9c95-00c04f7971e0");
        public static readonly Guid BDASourceFiltersCategory = new Guid("71985f48-1ca1-11d3-9cc8-00c04f7971e0");
        public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
    }

    public class DsDevice
    {
        public string Name { get; private set; }

        public string DevicePath { get; private set; }

        public DsMoniker Mon { get; private set; }

        /// <summary>The list's filters of the category, in file order.</summary>
        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            List<DsDevice> devices = new List<DsDevice>();
            string list = Environment.GetEnvironmentVariable("DSHOW_DEVICES");
            if (string.IsNullOrEmpty(list) || !File.Exists(list))
            {
                return devices.ToArray();
            }
            foreach (string line in File.ReadAllLines(list))
            {
                string[] parts = line.Split('|');
                if (line.TrimStart().StartsWith("#") || parts.Length < 4)
                {
                    continue;
                }
                var field = typeof(FilterCategory).GetField(parts[0].Trim());
                if (field != null && (Guid)field.GetValue(null) == category)
                {
                    string[] words = parts[3].Split(',').Select(word => word.Trim()).Where(word => word != "").ToArray();
                    devices.Add(new DsDevice { Name = parts[1], DevicePath = parts[2], Mon = new DsMoniker(category, words) });
                }
            }
            return devices.ToArray();
        }
    }

    /// <summary>Binds a listed device to its filter.</summary>
    public class DsMoniker
    {
        private readonly Guid mCategory;
        private readonly string[] mWords;

        internal DsMoniker(Guid category, string[] words)
        {
            mCategory = category;
            mWords = words;
        }

        /// <summary>
        /// Ignores pbc, pmkToLeft and riidResult, picks the object by category alone and never
        /// fails. A Windows device moniker binds to the interface asked for and throws when it
        /// cannot.
        /// </summary>
        public void BindToObject(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            if (mCategory == FilterCategory.AMKSTVTuner)
            {
                ppvResult = new TVTunerFilter(mWords);
            }
            else if (mCategory == FilterCategory.AMKSTVAudio)
            {
                ppvResult = new TVAudioFilter(mWords);
            }
            else if (mCategory == FilterCategory.AMKSCrossbar)
            {
                ppvResult = new CrossbarFilter(mWords);
            }
            else if (mCategory == FilterCategory.BDANetworkProvidersCategory)
            {
                ppvResult = new NetworkProviderFilter(mWords);
            }
            else
            {
                ppvResult = new Filter(mWords);
            }
        }
    }

    public interface IBaseFilter
    {
    }

    public interface IPin
    {
    }

    public enum PinDirection
    {
        Input,
        Output
    }

    public interface IMediaControl
    {
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int RemoveFilter(IBaseFilter pFilter);
        int Connect(IPin ppinOut, IPin ppinIn);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder pfg);
        int FindInterface(object pCategory, object pType, IBaseFilter pbf, Guid riid, out object ppint);
    }

    [Flags]
    public enum AMTunerModeType
    {
        Default = 0,
        TV = 0x1,
        FMRadio = 0x2,
        AMRadio = 0x4,
        Dss = 0x8,
        DTV = 0x10
    }

    [Flags]
    public enum TVAudioMode
    {
        Mono = 0x1,
        Stereo = 0x2,
        LangA = 0x10,
        LangB = 0x20,
        LangC = 0x40
    }

    public enum PhysicalConnectorType
    {
        Video_Composite = 2,
        Video_SVideo = 3,
        Video_RGB = 4,
        Video_YRYBY = 5,
        Video_SerialDigital = 6,
        Audio_Mic = 0x1002,
        Audio_AESDigital = 0x1003,
        Audio_SPDIFDigital = 0x1004
    }

    [Guid("211a8766-03ac-11d1-8d13-00aa00bd8339")]
    public interface IAMTVTuner
    {
        int GetAvailableModes(out AMTunerModeType plModes);
    }

    [Guid("83ec1c30-23d1-11d1-99e6-00a0c9560266")]
    public interface IAMTVAudio
    {
        int GetHardwareSupportedTVAudioModes(out TVAudioMode plModes);
    }

    [Guid("c6e13380-30ac-11d0-a18c-00a0c9118956")]
    public interface IAMCrossbar
    {
        int get_PinCounts(out int OutputPinCount, out int InputPinCount);
        int get_CrossbarPinInfo(bool IsInputPin, int PinIndex, out int PinIndexRelated, out PhysicalConnectorType PhysicalType);
        int CanRoute(int OutputPinIndex, int InputPinIndex);
    }

    /// <summary>A listed filter: one input and one output pin, and its words.</summary>
    internal class Filter : IBaseFilter
    {
        internal readonly string[] Words;

        internal Filter(string[] words)
        {
            Words = words;
        }

        /// <summary>The words that name values of T, in list order.</summary>
        internal T[] WordsOf<T>() where T : struct
        {
            List<T> values = new List<T>();
            foreach (string word in Words)
            {
                T value;
                if (Enum.TryParse(word, out value) && Enum.IsDefined(typeof(T), value))
                {
                    values.Add(value);
                }
            }
            return values.ToArray();
        }
    }

    internal class Pin : IPin
    {
        internal readonly Filter Owner;

        internal Pin(Filter owner)
        {
            Owner = owner;
        }
    }

    internal class TVTunerFilter : Filter, IAMTVTuner
    {
        internal TVTunerFilter(string[] words) : base(words)
        {
        }

        public int GetAvailableModes(out AMTunerModeType plModes)
        {
            plModes = WordsOf<AMTunerModeType>().Aggregate(AMTunerModeType.Default, (modes, mode) => modes | mode);
            return DsError.S_OK;
        }
    }

    internal class TVAudioFilter : Filter, IAMTVAudio
    {
        internal TVAudioFilter(string[] words) : base(words)
        {
        }

        public int GetHardwareSupportedTVAudioModes(out TVAudioMode plModes)
        {
            plModes = WordsOf<TVAudioMode>().Aggregate((TVAudioMode)0, (modes, mode) => modes | mode);
            return DsError.S_OK;
        }
    }

    /// <summary>
    /// Its input pins are its connector words; output 0 carries video and output 1 audio.
    /// </summary>
    internal class CrossbarFilter : Filter, IAMCrossbar
    {
        internal CrossbarFilter(string[] words) : base(words)
        {
        }

        public int get_PinCounts(out int OutputPinCount, out int InputPinCount)
        {
            OutputPinCount = 2;
            InputPinCount = WordsOf<PhysicalConnectorType>().Length;
            return DsError.S_OK;
        }

        public int get_CrossbarPinInfo(bool IsInputPin, int PinIndex, out int PinIndexRelated, out PhysicalConnectorType PhysicalType)
        {
            PinIndexRelated = -1;
            // An input index past the connector words throws IndexOutOfRangeException, where a
            // crossbar returns an error code. PinIndexRelated is always -1 here.
            PhysicalType = IsInputPin ? WordsOf<PhysicalConnectorType>()[PinIndex] : 0;
            return DsError.S_OK;
        }

        public int CanRoute(int OutputPinIndex, int InputPinIndex)
        {
            bool audio = WordsOf<PhysicalConnectorType>()[InputPinIndex] >= PhysicalConnectorType.Audio_Mic;
            return OutputPinIndex == (audio ? 1 : 0) ? DsError.S_OK : DsError.S_FALSE;
        }
    }

    internal class NetworkProviderFilter : Filter, ITuner
    {
        internal NetworkProviderFilter(string[] words) : base(words)
        {
        }

        public int put_TuningSpace(ITuningSpace tuningSpace)
        {
            return DsError.S_OK;
        }
    }

    public static class DsFindPin
    {
        /// <summary>
        /// vDir is ignored here. Index 0 gives a new pin of the filter on every call, and any other
        /// index or a filter not made by this stub gives null. DirectShowLib returns the filter's
        /// pin of that direction at that index.
        /// </summary>
        public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex)
        {
            Filter filter = vSource as Filter;
            return filter != null && iIndex == 0 ? new Pin(filter) : null;
        }
    }

    public static class DsError
    {
        internal const int S_OK = 0;
        internal const int S_FALSE = 1;
        internal const int E_POINTER = unchecked((int)0x80004003);
        internal const int E_NOINTERFACE = unchecked((int)0x80004002);
        internal const int VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217);

        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                throw new COMException("DirectShow call failed", hr);
            }
        }
    }

    /// <summary>
    /// Holds the filters added to it. Two pins connect when their filters share a word.
    /// </summary>
    public class FilterGraph : IGraphBuilder, IMediaControl
    {
        private readonly List<IBaseFilter> mFilters = new List<IBaseFilter>();

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            if (pFilter == null)
            {
                return DsError.E_POINTER;
            }
            mFilters.Add(pFilter);
            return DsError.S_OK;
        }

        public int RemoveFilter(IBaseFilter pFilter)
        {
            if (pFilter == null)
            {
                return DsError.E_POINTER;
            }
            mFilters.Remove(pFilter);
            return DsError.S_OK;
        }

        /// <summary>
        /// The pins' filters need not have been added to this graph, and no media type is checked.
        /// A DirectShow graph refuses pins whose filters are not in it.
        /// </summary>
        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            Pin output = ppinOut as Pin;
            Pin input = ppinIn as Pin;
            if (output == null || input == null)
            {
                return DsError.E_POINTER;
            }
            return output.Owner.Words.Intersect(input.Owner.Words).Any() ? DsError.S_OK : DsError.VFW_E_CANNOT_CONNECT;
        }
    }

    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        public int SetFiltergraph(IGraphBuilder pfg)
        {
            return DsError.S_OK;
        }

        /// <summary>Finds the interface by its GUID on the filter itself.</summary>
        public int FindInterface(object pCategory, object pType, IBaseFilter pbf, Guid riid, out object ppint)
        {
            ppint = null;
            if (pbf == null)
            {
                return DsError.E_POINTER;
            }
            // Only the filter itself is searched, and pCategory and pType are ignored. The Windows
            // capture graph builder also searches the filters connected to it.
            if (!pbf.GetType().GetInterfaces().Any(type => type.GUID == riid))
            {
                return DsError.E_NOINTERFACE;
            }
            ppint = pbf;
            return DsError.S_OK;
        }
    }
}
