using System;
using System.Runtime.InteropServices;
using TalviVel.GC.Playback;


namespace TalviVel.GC
{
    public partial class FilePlayback

    {
        /// <summary>
        /// Native player. Null means every wrapper returns -1.
        /// </summary>
        private unsafe global::TalviVel.FilePlayback* mpFilePlayback;
        /// <summary>
        /// Holds the managed callbacker for player messages.
        /// </summary>
        private PlaybackMessageCallbacker mpMessageCallbacker;

        /// <summary>
        /// Adjusts the video pos.
        /// </summary>
        /// <param name="top">The top.</param>
        /// <param name="buttom">The buttom.</param>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public unsafe int adjustVideoPos(int top, int buttom, int left, int right)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.adjustVideoPos(playback, top, buttom, left, right);
            }
            return -1;
        }

        /// <summary>
        /// Initializes the specified acceleration type.
        /// </summary>
        /// <param name="accelerationType">Type of the acceleration.</param>
        /// <param name="handle">The HWND.</param>
        /// <returns></returns>
        public unsafe int init(int accelerationType, IntPtr handle)
        {
            if (this.mpFilePlayback != null)
            {
                // accelerationType is a raw int, and the handle becomes the video window pointer.
                return Module1.init(this.mpFilePlayback, accelerationType, handle.ToPointer());
            }
            return -1;
        }

        /// <summary>
        /// Inits the with allocator.
        /// </summary>
        /// <param name="handle">The HWND.</param>
        /// <returns></returns>
        public unsafe int initWithAllocator(IntPtr handle)
        {
            if (this.mpFilePlayback != null)
            {
                // The handle is reinterpreted as a COM IUnknown pointer, so the caller must pass
                // an interface pointer, not a window handle.
                return Module1.init(this.mpFilePlayback, (IUnknown*)handle.ToPointer());
            }
            return -1;
        }

        /// <summary>
        /// Sets the mute.
        /// </summary>
        /// <param name="isMute">if set to <c>true</c> [is mute].</param>
        /// <returns></returns>
        public unsafe int setMute([MarshalAs(UnmanagedType.U1)] bool isMute)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setMute(playback, isMute);
            }
            return -1;
        }

        /// <summary>
        /// Sets the volume.
        /// </summary>
        /// <param name="volume">The volume.</param>
        /// <returns></returns>
        public unsafe int setVolume(int volume)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setVolume(playback, volume);
            }
            return -1;
        }

        /// <summary>
        /// Sets the balance.
        /// </summary>
        /// <param name="balance">The balance.</param>
        /// <returns></returns>
        public unsafe int setBalance(int balance)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setBalance(playback, balance);
            }
            return -1;
        }

        /// <summary>
        /// Sets the play rate.
        /// </summary>
        /// <param name="rate">The rate.</param>
        /// <returns></returns>
        public unsafe int setPlayRate(double rate)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                // The rate is a double passed unchanged to native code.
                return Module1.setPlayRate(playback, rate);
            }
            return -1;
        }

        /// <summary>
        /// Plays this instance.
        /// </summary>
        /// <returns></returns>
        public unsafe int play()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.play(playback);
            }
            return -1;
        }

        /// <summary>
        /// Pauses this instance.
        /// </summary>
        /// <returns></returns>
        public unsafe int pause()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.pause(playback);
            }
            return -1;
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        /// <returns></returns>
        public unsafe int stop()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.stop(playback);
            }
            return -1;
        }

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public unsafe int setPosition(int position)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setPosition(playback, position);
            }
            return -1;
        }

        /// <summary>
        /// Sets the keep ratio.
        /// </summary>
        /// <param name="keepRatio">if set to <c>true</c> [keep ratio].</param>
        /// <returns></returns>
        public unsafe int setKeepRatio([MarshalAs(UnmanagedType.U1)] bool keepRatio)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setKeepRatio(playback, keepRatio);
            }
            return -1;
        }

        /// <summary>
        /// Reflesh Video Window.
        /// </summary>
        /// <returns></returns>
        public unsafe int refleshVideoWindow()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.refleshVideoWindow(playback);
            }
            return -1;
        }

        /// <summary>
        /// Sets the index of the TS channel.
        /// </summary>
        /// <param name="Index">The index.</param>
        /// <returns></returns>
        public unsafe int setTSChannel(int Index)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setTSChannel(playback, Index);
            }
            return -1;
        }

        /// <summary>
        /// Sets the subtitle status.
        /// </summary>
        /// <param name="status">if set to <c>true</c> [status].</param>
        /// <returns></returns>
        public unsafe int setSubtitleStatus([MarshalAs(UnmanagedType.U1)] bool status)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setSubtitleStatus(playback, status);
            }
            return -1;
        }

        /// <summary>
        /// Sets the index of the subtitle.
        /// </summary>
        /// <param name="rIndex">Index of the r.</param>
        /// <returns></returns>
        public unsafe int setSubtitleIndex(int rIndex)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.setSubtitleIndex(playback, rIndex);
            }
            return -1;
        }

        /// <summary>
        /// Sets the audio.
        /// </summary>
        /// <param name="CHIndex">Index of the CH.</param>
        /// <param name="AIndex">Index of the A.</param>
        /// <returns></returns>
        public unsafe int setAudio(int CHIndex, int AIndex)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                // CHIndex selects the channel and AIndex selects the audio track. Both are passed
                // unchecked.
                return Module1.setAudio(playback, CHIndex, AIndex);
            }
            return -1;
        }

        /// <summary>
        /// Starts the close caption.
        /// </summary>
        /// <returns></returns>
        public unsafe int startClosedCaption()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.startClosedCaption(playback);
            }
            return -1;
        }

        /// <summary>
        /// Stops the close caption.
        /// </summary>
        /// <returns></returns>
        public unsafe int stopClosedCaption()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.stopClosedCaption(playback);
            }
            return -1;
        }

        /// <summary>
        /// Changes the MPE g2 decoder.
        /// </summary>
        /// <returns></returns>
        public unsafe int ChangeMPEG2Decoder()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.ChangeMPEG2Decoder(playback);
            }
            return -1;
        }

        /// <summary>
        /// Changes the H264 decoder.
        /// </summary>
        /// <returns></returns>
        public unsafe int ChangeH264Decoder()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.ChangeH264Decoder(playback);
            }
            return -1;
        }

        /// <summary>
        /// Res the load client.
        /// </summary>
        /// <returns></returns>
        public unsafe int reLoadClient()
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                return Module1.reLoadClient(playback);
            }
            return -1;
        }

        /// <summary>
        /// Sets the L rmode.
        /// </summary>
        /// <param name="curLR">The cur LR.</param>
        /// <returns></returns>
        public unsafe int setLRmode(int curLR)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (playback != null)
            {
                // For the L/R mode, balance limits are in Playback.ConstDef.
                return Module1.setLRmode(playback, curLR);
            }
            return -1;
        }

        /// <summary>
        /// Sends the TS command.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns></returns>
        public unsafe int sendTSCommandtoServer(int cmd)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (null != playback)
            {
                Module1.sendTSCommandtoServer(playback, cmd);
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Sends the WMV command to server.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns></returns>
        public unsafe int sendWMVCommandtoServer(int cmd)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (null != playback)
            {
                Module1.sendWMVCommandtoServer(playback, cmd);
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Sets the type of the capture source.
        /// </summary>
        /// <param name="iType">Type of the i.</param>
        /// <returns></returns>
        public unsafe int SetCaptureSourceType(int iType)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (null != playback)
            {
                Module1.SetCaptureSourceType(playback, iType);
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Starts the capture source for PS.
        /// </summary>
        /// <param name="bCapture">if set to <c>true</c> [b capture].</param>
        /// <returns></returns>
        public unsafe int StartCaptureSourceForPS([MarshalAs(UnmanagedType.U1)] bool bCapture)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (null != playback)
            {
                Module1.StartCaptureSourceForPS(playback, bCapture);
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Starts the capture source for TS.
        /// </summary>
        /// <param name="bCapture">if set to <c>true</c> [b capture].</param>
        /// <returns></returns>
        public unsafe int StartCaptureSourceForTS([MarshalAs(UnmanagedType.U1)] bool bCapture)
        {
            global::TalviVel.FilePlayback* playback = this.mpFilePlayback;
            if (null != playback)
            {
                Module1.StartCaptureSourceForTS(playback, bCapture);
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Explicit release. It suppresses the finalizer first, then releases the native object.
        /// </summary>
        public void ReleasePlayback()
        {
            System.GC.SuppressFinalize(this);
            this.ReleaseNative();
        }
    }

    public partial class PlaybackMessageCallbacker
    {
        /// <summary>
        /// This reference keeps the marshalled delegate alive for as long as native code may call
        /// it.
        /// </summary>
        public PlaybackMessageCallbacker.Delegate_Wrapper mpWrapper;

        protected PlaybackType.MessageCall mpMessageCallback;

        protected PlaybackMessageCallbacker()
        {

        }

        /// <summary>
        /// Routes native messages through MessageCall so the user callback can be cleared safely.
        /// </summary>
        public PlaybackMessageCallbacker(PlaybackType.MessageCall pMessageCallback)
        {
            this.mpWrapper = null;
            this.mpMessageCallback = pMessageCallback;
            this.mpWrapper = new Delegate_Wrapper();
            this.mpWrapper.pMCDelegate = new MCDelegate(this.MessageCall);
        }

        /// <summary>
        /// Clears only the managed callback. Later messages are ignored.
        /// </summary>
        public void Dispose()
        {
            mpMessageCallback = null;
        }

        public void MessageCall(int cmd)
        {
            // A local copy guards against the callback being cleared between the test and the
            // call.
            PlaybackType.MessageCall callback = this.mpMessageCallback;
            if (null != callback)
            {
                callback(cmd);
            }
        }

        public void ReleaseCallbacks()
        {
            System.GC.SuppressFinalize(this);
            this.ReleaseNative();
        }

        /// <summary>
        /// Sequential layout so that the delegate field marshals as a function pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
        public class Delegate_Wrapper
        {
            /// <summary>
            /// message callback
            /// define message callback
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public MCDelegate pMCDelegate;
        }

        /// <summary>
        /// The signature must match the native player callback, which takes a single int command.
        /// </summary>
        public delegate void MCDelegate(int cmd);
    }
}
