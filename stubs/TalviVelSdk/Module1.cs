// Stand-in for the capture SDK's native side (Module1 and its native objects). The SDK drives a
// capture card, a device that is not to be had here: creating and deleting allocate and free the
// native objects in unmanaged memory, keeping what they were given, and every other entry answers
// S_OK, as a device that accepts the command.
using System;
using System.Runtime.InteropServices;

namespace TalviVel
{
    /// <summary>The SDK's native analog-TV object: the device index and the message callback.</summary>
    public struct AnalogTV
    {
        public int nIndex;
        public IntPtr pMessageCallback;
    }

    /// <summary>The SDK's native file player: the message callback.</summary>
    public struct FilePlayback
    {
        public IntPtr pMessageCallback;
    }

    /// <summary>A COM interface pointer handed to the player as an allocator.</summary>
    public struct IUnknown
    {
    }

    public static unsafe class Module1
    {
        private const int S_OK = 0;

        public static AnalogTV* newAnalogTV(int nIndex, void* pMessageCallback)
        {
            AnalogTV* p = (AnalogTV*)Marshal.AllocHGlobal(sizeof(AnalogTV));
            p->nIndex = nIndex;
            p->pMessageCallback = (IntPtr)pMessageCallback;
            return p;
        }

        public static void deleteAnalogTV(AnalogTV* p) => Marshal.FreeHGlobal((IntPtr)p);

        public static FilePlayback* newFilePlayback(void* pMessageCallback)
        {
            FilePlayback* p = (FilePlayback*)Marshal.AllocHGlobal(sizeof(FilePlayback));
            p->pMessageCallback = (IntPtr)pMessageCallback;
            return p;
        }

        public static void deleteFilePlayback(FilePlayback* p) => Marshal.FreeHGlobal((IntPtr)p);

        public static int getRTMPStatus(AnalogTV* p) => S_OK;
        public static int startPreview(AnalogTV* p) => S_OK;
        public static int stopPreview(AnalogTV* p) => S_OK;
        public static int stopCapture(AnalogTV* p) => S_OK;
        public static int sendWMVCommandtoServer(AnalogTV* p, int cmd) => S_OK;
        public static int setCloseCaptionState(AnalogTV* p, bool enable) => S_OK;
        public static int setTeletextState(AnalogTV* p, bool enable) => S_OK;
        public static int setTeletextCurPage(AnalogTV* p, int page) => S_OK;
        public static int setTeletextCurPage(AnalogTV* p, int page, int subPage) => S_OK;
        public static int setTeletextCurSubPage(AnalogTV* p, int subPage) => S_OK;
        public static int resetTeletextdata(AnalogTV* p) => S_OK;
        public static int selRedKey(AnalogTV* p) => S_OK;
        public static int selGreenKey(AnalogTV* p) => S_OK;
        public static int selBlueKey(AnalogTV* p) => S_OK;
        public static int selYellowKey(AnalogTV* p) => S_OK;
        public static int setTeletextTransparentMode(AnalogTV* p, bool enable) => S_OK;
        public static int setTunerType(AnalogTV* p, int tunerType) => S_OK;
        public static int _SetCountryCode(AnalogTV* p, int cNum) => S_OK;
        public static int setChannel(AnalogTV* p, int channelNum) => S_OK;
        public static int setFrequency(AnalogTV* p, int frequency) => S_OK;
        public static int setKeepRatio(AnalogTV* p, bool keepRatio) => S_OK;
        public static int setVideoSource(AnalogTV* p, int sourceType, int audioSource) => S_OK;
        public static int setYPbPrAudioSource(AnalogTV* p, int audioSource) => S_OK;
        public static int setTVAudioMode(AnalogTV* p, int audioMode) => S_OK;
        public static int setCountryCode(AnalogTV* p, int countryCode) => S_OK;
        public static int setVideoStandard(AnalogTV* p, int videoStandard) => S_OK;
        public static int changeVideoFilter(AnalogTV* p, int cvFilter, int vrType) => S_OK;
        public static int setVRType(AnalogTV* p, int vrType) => S_OK;
        public static int setBrightness(AnalogTV* p, int brightnessVal) => S_OK;
        public static int setContrast(AnalogTV* p, int contrastVal) => S_OK;
        public static int setHue(AnalogTV* p, int hueVal) => S_OK;
        public static int setSaturation(AnalogTV* p, int saturationVal) => S_OK;
        public static int setSharpness(AnalogTV* p, int sharpnessVal) => S_OK;
        public static int setVolume(AnalogTV* p, int volume) => S_OK;
        public static int setMute(AnalogTV* p, bool isMute) => S_OK;
        public static int setBalance(AnalogTV* p, int balance) => S_OK;
        public static int refleshVideoWindow(AnalogTV* p) => S_OK;
        public static int adjustVideoPos(AnalogTV* p, int top, int buttom, int left, int right) => S_OK;
        public static int rebuildAudioDisplayLayer(AnalogTV* p) => S_OK;
        public static int startTSPreview(AnalogTV* p, void* window) => S_OK;
        public static int stopTS(AnalogTV* p, bool keepFile) => S_OK;
        public static int setTSMute(AnalogTV* p, bool isMute) => S_OK;
        public static int setTSVolume(AnalogTV* p, int volume) => S_OK;
        public static int setCurrentPosition(AnalogTV* p, int pos) => S_OK;
        public static int playTS(AnalogTV* p) => S_OK;
        public static int pauseTS(AnalogTV* p) => S_OK;
        public static int setTSKeepRatio(AnalogTV* p, bool keepRatio) => S_OK;
        public static int refleshTSVideoWindow(AnalogTV* p) => S_OK;

        public static int adjustVideoPos(FilePlayback* p, int top, int buttom, int left, int right) => S_OK;
        public static int init(FilePlayback* p, int accelerationType, void* window) => S_OK;
        public static int init(FilePlayback* p, IUnknown* unknown) => S_OK;
        public static int setMute(FilePlayback* p, bool isMute) => S_OK;
        public static int setVolume(FilePlayback* p, int volume) => S_OK;
        public static int setBalance(FilePlayback* p, int balance) => S_OK;
        public static int setPlayRate(FilePlayback* p, double rate) => S_OK;
        public static int play(FilePlayback* p) => S_OK;
        public static int pause(FilePlayback* p) => S_OK;
        public static int stop(FilePlayback* p) => S_OK;
        public static int setPosition(FilePlayback* p, int position) => S_OK;
        public static int setKeepRatio(FilePlayback* p, bool keepRatio) => S_OK;
        public static int refleshVideoWindow(FilePlayback* p) => S_OK;
        public static int setTSChannel(FilePlayback* p, int Index) => S_OK;
        public static int setSubtitleStatus(FilePlayback* p, bool status) => S_OK;
        public static int setSubtitleIndex(FilePlayback* p, int rIndex) => S_OK;
        public static int setAudio(FilePlayback* p, int CHIndex, int AIndex) => S_OK;
        public static int startClosedCaption(FilePlayback* p) => S_OK;
        public static int stopClosedCaption(FilePlayback* p) => S_OK;
        public static int ChangeMPEG2Decoder(FilePlayback* p) => S_OK;
        public static int ChangeH264Decoder(FilePlayback* p) => S_OK;
        public static int reLoadClient(FilePlayback* p) => S_OK;
        public static int setLRmode(FilePlayback* p, int curLR) => S_OK;
        public static int sendTSCommandtoServer(FilePlayback* p, int cmd) => S_OK;
        public static int sendWMVCommandtoServer(FilePlayback* p, int cmd) => S_OK;
        public static int SetCaptureSourceType(FilePlayback* p, int iType) => S_OK;
        public static int StartCaptureSourceForPS(FilePlayback* p, bool bCapture) => S_OK;
        public static int StartCaptureSourceForTS(FilePlayback* p, bool bCapture) => S_OK;
    }
}
