using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TalviVel.GC.AnalogType;

namespace TalviVel.GC
{
    public partial class AnalogTV
    {
        /// <summary>
        /// Native object; null means no device, and every wrapper then returns -1 without calling
        /// native code.
        /// </summary>
        private unsafe global::TalviVel.AnalogTV* mpAnalogTV;
        /// <summary>
        /// Holds the managed message callbacker for this device.
        /// </summary>
        private MessageCallbacker mpMessageCallbacker;

        /// <summary>
        /// Gets the state of RTMP.
        /// </summary>
        /// <returns></returns>
        public unsafe int getRTMPStatus()
        {
            // The field is read once into a local so the null test and the native call use the
            // same pointer.
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Native results pass through unchanged. -1 only marks the missing-device case
                // here, and native code may also return it.
                return Module1.getRTMPStatus(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Starts the preview.
        /// </summary>
        /// <returns></returns>
        public unsafe int startPreview()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Starts live preview on the native device. Returns -1 when no native object is
                // attached.
                return Module1.startPreview(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Stops the preview.
        /// </summary>
        /// <returns></returns>
        public unsafe int stopPreview()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.stopPreview(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Stops the capture.
        /// </summary>
        /// <returns></returns>
        public unsafe int stopCapture()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.stopCapture(analogTV);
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
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // cmd goes to native code as a raw int, with no range check on this side.
                return Module1.sendWMVCommandtoServer(analogTV, cmd);
            }
            return -1;
        }

        /// <summary>
        /// Sets the state of the close caption.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <returns></returns>
        public unsafe int setCloseCaptionState([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            // Bools in this class are marshalled as one byte because of the U1 attribute.
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setCloseCaptionState(analogTV, enable);
            }
            return -1;
        }

        /// <summary>
        /// Sets the state of the teletext.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <returns></returns>
        public unsafe int setTeletextState([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setTeletextState(analogTV, enable);
            }
            return -1;
        }

        /// <summary>
        /// Sets the teletext current page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns></returns>
        public unsafe int setTeletextCurPage(int page)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Both page overloads use the same native entry. This one passes the page alone,
                // and the other adds a sub page.
                return Module1.setTeletextCurPage(analogTV, page);
            }
            return -1;
        }

        /// <summary>
        /// Sets the teletext current page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="subPage">The sub page.</param>
        /// <returns></returns>
        public unsafe int setTeletextCurPage(int page, int subPage)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Selects a page and a sub page in one native call.
                return Module1.setTeletextCurPage(analogTV, page, subPage);
            }
            return -1;
        }

        /// <summary>
        /// Sets the teletext current sub page.
        /// </summary>
        /// <param name="subPage">The sub page.</param>
        /// <returns></returns>
        public unsafe int setTeletextCurSubPage(int subPage)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setTeletextCurSubPage(analogTV, subPage);
            }
            return -1;
        }

        /// <summary>
        /// Resets the teletextdata.
        /// </summary>
        /// <returns></returns>
        public unsafe int resetTeletextdata()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.resetTeletextdata(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Selections the red key.
        /// </summary>
        /// <returns></returns>
        public unsafe int selRedKey()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.selRedKey(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Selections the green key.
        /// </summary>
        /// <returns></returns>
        public unsafe int selGreenKey()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.selGreenKey(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Selections the blue key.
        /// </summary>
        /// <returns></returns>
        public unsafe int selBlueKey()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.selBlueKey(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Selections the yellow key.
        /// </summary>
        /// <returns></returns>
        public unsafe int selYellowKey()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.selYellowKey(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Sets the teletext transparent mode.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <returns></returns>
        public unsafe int setTeletextTransparentMode([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setTeletextTransparentMode(analogTV, enable);
            }
            return -1;
        }

        /// <summary>
        /// Sets the type of the tuner.
        /// </summary>
        /// <param name="tunerType">Type of the tuner.</param>
        /// <returns></returns>
        public unsafe int setTunerType(AnalogInputType tunerType)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // The enum travels as its numeric value, so AnalogInputType values must match the
                // native codes: cable is 0 and antenna is 1.
                return Module1.setTunerType(analogTV, (int)tunerType);
            }
            return -1;
        }

        /// <summary>
        /// Set analog country code.
        /// </summary>
        /// <param name="cNum">The c num.</param>
        /// <returns></returns>
        public unsafe int _SetCountryCode(int cNum)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // This native entry differs from the one used by setCountryCode, even though both
                // take a country number.
                return Module1._SetCountryCode(analogTV, cNum);
            }
            return -1;
        }

        /// <summary>
        /// Sets the channel.
        /// </summary>
        /// <param name="channelNum">The channel num.</param>
        /// <returns></returns>
        public unsafe int setChannel(int channelNum)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setChannel(analogTV, channelNum);
            }
            return -1;
        }

        /// <summary>
        /// Sets the frequency.
        /// </summary>
        /// <param name="frequency">The frequency.</param>
        /// <returns></returns>
        public unsafe int setFrequency(int frequency)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setFrequency(analogTV, frequency);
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
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setKeepRatio(analogTV, keepRatio);
            }
            return -1;
        }

        /// <summary>
        /// Sets the type of the video source.
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="audioSource">The audio source.</param>
        /// <returns></returns>
        public unsafe int setVideoSource(VideoSource sourceType, YPbPrAudioSource audioSource)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Sets the video input and the audio source for YPbPr together. Both enums travel
                // as raw ints.
                return Module1.setVideoSource(analogTV, (int)sourceType, (int)audioSource);
            }
            return -1;
        }

        /// <summary>
        /// Sets the YAs PB pr audio source.
        /// </summary>
        /// <param name="audioSource">The audio source.</param>
        /// <returns></returns>
        public unsafe int setYPbPrAudioSource(YPbPrAudioSource audioSource)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setYPbPrAudioSource(analogTV, (int)audioSource);
            }
            return -1;
        }

        /// <summary>
        /// Sets the TV audio mode.
        /// </summary>
        /// <param name="audioMode">The audio mode.</param>
        /// <returns></returns>
        public unsafe int setTVAudioMode(TVAudioMode audioMode)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setTVAudioMode(analogTV, (int)audioMode);
            }
            return -1;
        }

        /// <summary>
        /// Sets the country.
        /// </summary>
        /// <param name="countryCode">The countryCode code.</param>
        /// <returns></returns>
        public unsafe int setCountryCode(int countryCode)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Country code setter that uses a different native entry from _SetCountryCode.
                return Module1.setCountryCode(analogTV, countryCode);
            }
            return -1;
        }

        /// <summary>
        /// Sets the video standard.
        /// </summary>
        /// <param name="videoStandard">The video standard.</param>
        /// <returns></returns>
        public unsafe int setVideoStandard(VideoStandard videoStandard)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // VideoStandard values are bit flags, for example PAL_I is 0x100. Several names
                // share one value.
                return Module1.setVideoStandard(analogTV, (int)videoStandard);
            }
            return -1;
        }

        /// <summary>
        /// Switches the video source and the renderer together. Both enums travel as ints.
        /// </summary>
        public unsafe int changeVideoFilter(VideoSource cvFilter, VideoRenderType vrType)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.changeVideoFilter(analogTV, (int)cvFilter, (int)vrType);
            }
            return -1;
        }

        /// <summary>
        /// Sets the type of the vr.
        /// </summary>
        /// <param name="vrType">Type of the vr.</param>
        /// <returns></returns>
        public unsafe int setVRType(VideoRenderType vrType)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setVRType(analogTV, (int)vrType);
            }
            return -1;
        }

        /// <summary>
        /// Sets the brightness.
        /// </summary>
        /// <param name="brightnessVal">The brightness val.</param>
        /// <returns></returns>
        public unsafe int setBrightness(int brightnessVal)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setBrightness(analogTV, brightnessVal);
            }
            return -1;
        }

        /// <summary>
        /// Sets the contrast.
        /// </summary>
        /// <param name="contrastVal">The contrast val.</param>
        /// <returns></returns>
        public unsafe int setContrast(int contrastVal)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setContrast(analogTV, contrastVal);
            }
            return -1;
        }

        /// <summary>
        /// Sets the hue.
        /// </summary>
        /// <param name="hueVal">The hue val.</param>
        /// <returns></returns>
        public unsafe int setHue(int hueVal)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setHue(analogTV, hueVal);
            }
            return -1;
        }

        /// <summary>
        /// Sets the saturation.
        /// </summary>
        /// <param name="saturationVal">The saturation val.</param>
        /// <returns></returns>
        public unsafe int setSaturation(int saturationVal)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setSaturation(analogTV, saturationVal);
            }
            return -1;
        }

        /// <summary>
        /// Sets the sharpness.
        /// </summary>
        /// <param name="sharpnessVal">The sharpness val.</param>
        /// <returns></returns>
        public unsafe int setSharpness(int sharpnessVal)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setSharpness(analogTV, sharpnessVal);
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
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Volume runs from GC_VOLUME_MIN (-10000) to GC_VOLUME_MAX (0), where 0 is
                // loudest. No clamping happens here.
                return Module1.setVolume(analogTV, volume);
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
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setMute(analogTV, isMute);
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
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // Balance runs from -10000 to 10000 (0x2710) according to ConstDef. The value is
                // not checked here.
                return Module1.setBalance(analogTV, balance);
            }
            return -1;
        }

        /// <summary>
        /// Reflesh Video Window.
        /// </summary>
        /// <returns></returns>
        public unsafe int refleshVideoWindow()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.refleshVideoWindow(analogTV);
            }
            return -1;
        }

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
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // The native call takes its arguments in the order top, bottom, left, right, not
                // left/top/right/bottom.
                return Module1.adjustVideoPos(analogTV, top, buttom, left, right);
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds the audio display layer.
        /// </summary>
        /// <returns></returns>
        public unsafe int rebuildAudioDisplayLayer()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.rebuildAudioDisplayLayer(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Starts the TS preview.
        /// </summary>
        /// <param name="handle">The HWND.</param>
        /// <returns></returns>
        public unsafe int startTSPreview(IntPtr handle)
        {
            // The field is tested directly here, not through a local.
            if (this.mpAnalogTV != null)
            {
                // The window handle goes to native code as a raw pointer. It must stay valid while
                // the time-shift preview runs.
                return Module1.startTSPreview(this.mpAnalogTV, handle.ToPointer());
            }
            return -1;
        }

        /// <summary>
        /// Stops the TS.
        /// </summary>
        /// <param name="keepFile">if set to <c>true</c> [keep file].</param>
        /// <returns></returns>
        public unsafe int stopTS([MarshalAs(UnmanagedType.U1)] bool keepFile)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // keepFile is passed on unchanged when time-shift playback stops.
                return Module1.stopTS(analogTV, keepFile);
            }
            return -1;
        }

        /// <summary>
        /// Sets the TS mute.
        /// </summary>
        /// <param name="isMute">if set to <c>true</c> [is mute].</param>
        /// <returns></returns>
        public unsafe int setTSMute([MarshalAs(UnmanagedType.U1)] bool isMute)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setTSMute(analogTV, isMute);
            }
            return -1;
        }

        /// <summary>
        /// Sets the TS volume.
        /// </summary>
        /// <param name="volume">The volume.</param>
        /// <returns></returns>
        public unsafe int setTSVolume(int volume)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setTSVolume(analogTV, volume);
            }
            return -1;
        }

        /// <summary>
        /// Sets the current position.
        /// </summary>
        /// <param name="pos">The pos.</param>
        /// <returns></returns>
        public unsafe int setCurrentPosition(int pos)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                // pos is passed as an int with no range check on this side.
                return Module1.setCurrentPosition(analogTV, pos);
            }
            return -1;
        }

        /// <summary>
        /// Plays the TS.
        /// </summary>
        /// <returns></returns>
        public unsafe int playTS()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.playTS(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Pauses the TS.
        /// </summary>
        /// <returns></returns>
        public unsafe int pauseTS()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.pauseTS(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// Sets the TS keep ratio.
        /// </summary>
        /// <param name="keepRatio">if set to <c>true</c> [keep ratio].</param>
        /// <returns></returns>
        public unsafe int setTSKeepRatio([MarshalAs(UnmanagedType.U1)] bool keepRatio)
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.setTSKeepRatio(analogTV, keepRatio);
            }
            return -1;
        }

        /// <summary>
        /// Reflesh TS video window.
        /// </summary>
        /// <returns></returns>
        public unsafe int refleshTSVideoWindow()
        {
            global::TalviVel.AnalogTV* analogTV = this.mpAnalogTV;
            if (analogTV != null)
            {
                return Module1.refleshTSVideoWindow(analogTV);
            }
            return -1;
        }

        /// <summary>
        /// The finalizer is suppressed because release is done here explicitly. The method keeps no
        /// flag, so repeated calls reach ReleaseNative again.
        /// </summary>
        public void ReleaseDevice()
        {
            System.GC.SuppressFinalize(this);
            this.ReleaseNative();
        }
    }

    public partial class MessageCallbacker
    {

        /// <summary>
        /// Holds the delegate that native code calls. Keeping this reference keeps the delegate
        /// reachable, so it is not collected while native code still has the function pointer.
        /// </summary>
        public MessageCallbacker.Delegate_Wrapper mpWrapper;

        protected AnalogType.MessageCall mpMessageCallback;

        protected MessageCallbacker()
        {

        }

        /// <summary>
        /// Wraps the user callback in a delegate bound to MessageCall, so native messages always
        /// pass through the null check below.
        /// </summary>
        public MessageCallbacker(AnalogType.MessageCall pMessageCallback)
        {
            this.mpWrapper = null;
            this.mpMessageCallback = pMessageCallback;
            this.mpWrapper = new Delegate_Wrapper();
            this.mpWrapper.pMCDelegate = new MCDelegate(this.MessageCall);
        }

        /// <summary>
        /// Only the managed callback is cleared. After this, native messages still arrive and are
        /// dropped.
        /// </summary>
        public void Dispose()
        {
            mpMessageCallback = null;
        }

        public void MessageCall(int nIndex, uint cmd)
        {
            // The callback is copied into a local so that a Dispose on another thread between the
            // test and the call cannot lead to invoking null.
            AnalogType.MessageCall callback = this.mpMessageCallback;
            if (null != callback)
            {
                callback(nIndex, cmd);
            }
        }

        /// <summary>
        /// Suppresses finalization before the explicit native release.
        /// </summary>
        public void ReleaseCallbacks()
        {
            System.GC.SuppressFinalize(this);
            this.ReleaseNative();
        }

        /// <summary>
        /// Sequential layout lets the single delegate field marshal as a native function pointer.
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
        /// The signature must match the native callback: an int index and an unsigned command.
        /// </summary>
        public delegate void MCDelegate(int nIndex, uint cmd);
    }
}
