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

        public static int su(AnalogTV* p) => S_OK;
        public static int sw(AnalogTV* p) => S_OK;
        public static int sx(AnalogTV* p) => S_OK;
        public static int sz(AnalogTV* p) => S_OK;
        public static int tb(AnalogTV* p, int cmd) => S_OK;
        public static int td(AnalogTV* p, bool enable) => S_OK;
        public static int tf(AnalogTV* p, bool enable) => S_OK;
        public static int th(AnalogTV* p, int page) => S_OK;
        public static int th(AnalogTV* p, int page, int subPage) => S_OK;
        public static int tj(AnalogTV* p, int subPage) => S_OK;
        public static int tl(AnalogTV* p) => S_OK;
        public static int tm(AnalogTV* p) => S_OK;
        public static int tn(AnalogTV* p) => S_OK;
        public static int to(AnalogTV* p) => S_OK;
        public static int tp(AnalogTV* p) => S_OK;
        public static int tr(AnalogTV* p, bool enable) => S_OK;
        public static int tu(AnalogTV* p, int tunerType) => S_OK;
        public static int tw(AnalogTV* p, int cNum) => S_OK;
        public static int tx(AnalogTV* p, int channelNum) => S_OK;
        public static int tz(AnalogTV* p, int frequency) => S_OK;
        public static int ub(AnalogTV* p, bool keepRatio) => S_OK;
        public static int ud(AnalogTV* p, int sourceType, int audioSource) => S_OK;
        public static int uf(AnalogTV* p, int audioSource) => S_OK;
        public static int uh(AnalogTV* p, int audioMode) => S_OK;
        public static int uk(AnalogTV* p, int countryCode) => S_OK;
        public static int um(AnalogTV* p, int videoStandard) => S_OK;
        public static int uo(AnalogTV* p, int cvFilter, int vrType) => S_OK;
        public static int up(AnalogTV* p, int vrType) => S_OK;
        public static int uw(AnalogTV* p, int brightnessVal) => S_OK;
        public static int uz(AnalogTV* p, int contrastVal) => S_OK;
        public static int vc(AnalogTV* p, int hueVal) => S_OK;
        public static int vf(AnalogTV* p, int saturationVal) => S_OK;
        public static int vi(AnalogTV* p, int sharpnessVal) => S_OK;
        public static int vx(AnalogTV* p, int volume) => S_OK;
        public static int vz(AnalogTV* p, bool isMute) => S_OK;
        public static int wb(AnalogTV* p, int balance) => S_OK;
        public static int wg(AnalogTV* p) => S_OK;
        public static int wh(AnalogTV* p, int top, int buttom, int left, int right) => S_OK;
        public static int wi(AnalogTV* p) => S_OK;
        public static int wk(AnalogTV* p, void* window) => S_OK;
        public static int wl(AnalogTV* p, bool keepFile) => S_OK;
        public static int wm(AnalogTV* p, bool isMute) => S_OK;
        public static int wo(AnalogTV* p, int volume) => S_OK;
        public static int wq(AnalogTV* p, int pos) => S_OK;
        public static int ws(AnalogTV* p) => S_OK;
        public static int wt(AnalogTV* p) => S_OK;
        public static int wu(AnalogTV* p, bool keepRatio) => S_OK;
        public static int ww(AnalogTV* p) => S_OK;

        public static int xb(FilePlayback* p, int top, int buttom, int left, int right) => S_OK;
        public static int xc(FilePlayback* p, int accelerationType, void* window) => S_OK;
        public static int xc(FilePlayback* p, IUnknown* unknown) => S_OK;
        public static int xe(FilePlayback* p, bool isMute) => S_OK;
        public static int xg(FilePlayback* p, int volume) => S_OK;
        public static int xi(FilePlayback* p, int balance) => S_OK;
        public static int xk(FilePlayback* p, double rate) => S_OK;
        public static int xm(FilePlayback* p) => S_OK;
        public static int xn(FilePlayback* p) => S_OK;
        public static int xo(FilePlayback* p) => S_OK;
        public static int xp(FilePlayback* p, int position) => S_OK;
        public static int xs(FilePlayback* p, bool keepRatio) => S_OK;
        public static int xu(FilePlayback* p) => S_OK;
        public static int xv(FilePlayback* p, int Index) => S_OK;
        public static int xz(FilePlayback* p, bool status) => S_OK;
        public static int yc(FilePlayback* p, int rIndex) => S_OK;
        public static int yf(FilePlayback* p, int CHIndex, int AIndex) => S_OK;
        public static int yg(FilePlayback* p) => S_OK;
        public static int yh(FilePlayback* p) => S_OK;
        public static int yi(FilePlayback* p) => S_OK;
        public static int yj(FilePlayback* p) => S_OK;
        public static int yk(FilePlayback* p) => S_OK;
        public static int ym(FilePlayback* p, int curLR) => S_OK;
        public static int yr(FilePlayback* p, int cmd) => S_OK;
        public static int yu(FilePlayback* p, int cmd) => S_OK;
        public static int yw(FilePlayback* p, int iType) => S_OK;
        public static int yx(FilePlayback* p, bool bCapture) => S_OK;
        public static int yy(FilePlayback* p, bool bCapture) => S_OK;
    }
}
