using System;
using System.Runtime.InteropServices;

namespace TalviVel.GC
{
    public partial class AnalogTV
    {
        /// <summary>
        /// Creates the native device object for the device at nIndex. Its messages reach
        /// messageCall through the callbacker.
        /// </summary>
        public unsafe AnalogTV(int nIndex, AnalogType.MessageCall messageCall)
        {
            this.mpMessageCallbacker = new MessageCallbacker(messageCall);
            IntPtr callback = Marshal.GetFunctionPointerForDelegate(this.mpMessageCallbacker.mpWrapper.pMCDelegate);
            this.mpAnalogTV = Module1.newAnalogTV(nIndex, callback.ToPointer());
        }

        ~AnalogTV()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// Deletes the native object and releases the callbacker. Clearing the fields makes a
        /// second call do nothing, and later wrapper calls return -1.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            if (this.mpAnalogTV != null)
            {
                Module1.deleteAnalogTV(this.mpAnalogTV);
                this.mpAnalogTV = null;
            }
            if (this.mpMessageCallbacker != null)
            {
                this.mpMessageCallbacker.ReleaseCallbacks();
                this.mpMessageCallbacker = null;
            }
        }
    }

    public partial class MessageCallbacker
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
