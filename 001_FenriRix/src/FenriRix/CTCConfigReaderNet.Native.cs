using System.Runtime.InteropServices;

namespace FenriRix
{
    /// <summary>
    /// The native config reader. The wrapper only holds pointers to it, so its layout stays
    /// opaque here.
    /// </summary>
    public struct CTCConfigReaderWin_Export
    {
    }

    public sealed partial class CTCConfigReaderNet
    {
        /// <summary>
        /// The native factory. It returns null when no reader can be made.
        /// </summary>
        [DllImport("CTCConfigReaderWin", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe CTCConfigReaderWin_Export* CreateConfigReader_Export();

        /// <summary>
        /// Frees an object that the native factory allocated.
        /// </summary>
        [DllImport("msvcrt.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void delete(void* pObject);
    }
}
