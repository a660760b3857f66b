using System;
using System.Runtime.InteropServices;

namespace TalviVel.GC
{
    public partial class FilePlayback
    {
        /// <summary>
        /// Creates the native player. Its messages reach messageCall through the callbacker.
        /// </summary>
        public unsafe FilePlayback(PlaybackType.MessageCall messageCall)
        {
            this.mpMessageCallbacker = new PlaybackMessageCallbacker(messageCall);
            IntPtr callback = Marshal.GetFunctionPointerForDelegate(this.mpMessageCallbacker.mpWrapper.pMCDelegate);
            this.mpFilePlayback = Module1.newFilePlayback(callback.ToPointer());
        }

        ~FilePlayback()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// Deletes the native player and releases the callbacker. Clearing the fields makes a
        /// second call do nothing, and later wrapper calls return -1.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            if (this.mpFilePlayback != null)
            {
                Module1.deleteFilePlayback(this.mpFilePlayback);
                this.mpFilePlayback = null;
            }
            if (this.mpMessageCallbacker != null)
            {
                this.mpMessageCallbacker.ReleaseCallbacks();
                this.mpMessageCallbacker = null;
            }
        }
    }

    public partial class PlaybackMessageCallbacker
    {
        /// <summary>
        /// Lets go of the delegate that native code called.
        /// </summary>
        private void ReleaseNative()
        {
            this.mpWrapper = null;
        }
    }
}
