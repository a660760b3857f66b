/*
 * Tests the AnalogTV and FilePlayback wrappers. Their control calls must return 0 while the native
 * object lives and -1 after release, and release may be called twice. The helper methods gather
 * each group of calls as Func<int> so that AssertAll can check a whole group against one code. The
 * message tests reach private fields by reflection and IL. They call the native callback pointer
 * directly and expect messages to stop once the callback holder is disposed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using TalviVel.GC;
using TalviVel.GC.AnalogType;
using Xunit;

namespace TVCapture.Tests
{
    public unsafe class TalviVelGCTests
    {
        /// <summary>
        /// Runs the calls in order. The first call with a different result fails the test, and the
        /// later calls are not run.
        /// </summary>
        private static void AssertAll(int expected, IEnumerable<Func<int>> calls)
        {
            foreach (Func<int> call in calls)
            {
                Assert.Equal(expected, call());
            }
        }

        /// <summary>
        /// Reads a private instance field by reflection. A wrong name gives a null FieldInfo, and
        /// the call then throws.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Reads a native pointer field through IL: Mono's FieldInfo.GetValue boxes pointer fields
        /// wrongly.
        /// </summary>
        private static IntPtr NativeField(object owner, string name)
        {
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            // skipVisibility is true, so the emitted method may read the private field.
            DynamicMethod read = new DynamicMethod(name, typeof(IntPtr), new[] { typeof(object) }, typeof(TalviVelGCTests).Module, true);
            ILGenerator il = read.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Castclass, owner.GetType());
            // The IL casts the argument to the owner's type and loads the pointer field. The
            // method then returns it as an IntPtr.
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);
            return (IntPtr)read.Invoke(null, new[] { owner });
        }

        /// <summary>
        /// Covers the live controls of AnalogTV. The tests check only the return codes, not what
        /// each call does.
        /// </summary>
        private static Func<int>[] Controls(AnalogTV tv)
        {
            return new Func<int>[]
            {
                tv.startPreview, tv.stopPreview, tv.stopCapture, tv.getRTMPStatus,
                () => tv.setTunerType(AnalogInputType.aitCable), () => tv.setCountryCode(86),
                () => tv._SetCountryCode(86), () => tv.setChannel(12), () => tv.setFrequency(175250),
                () => tv.setVideoSource(VideoSource.vidSrcYPbPr, YPbPrAudioSource.yasLineIn),
                () => tv.setYPbPrAudioSource(YPbPrAudioSource.yasSPDIF), () => tv.setVideoStandard(VideoStandard.vsPAL_I),
                () => tv.changeVideoFilter(VideoSource.vidSrcComposite, VideoRenderType.vrtVMR9), () => tv.setVRType(VideoRenderType.vrtEVR),
                () => tv.setBrightness(50), () => tv.setContrast(50), () => tv.setHue(0), () => tv.setSaturation(50), () => tv.setSharpness(5),
                () => tv.setVolume(-2000), () => tv.setMute(true), () => tv.setBalance(10000), () => tv.setTVAudioMode(TVAudioMode.tvAudioDualB),
                () => tv.setTeletextState(true), () => tv.setTeletextCurPage(100), () => tv.setTeletextCurPage(100, 2),
                () => tv.setTeletextCurSubPage(3), tv.resetTeletextdata, tv.selRedKey, tv.selGreenKey, tv.selBlueKey, tv.selYellowKey,
                () => tv.setTeletextTransparentMode(true), () => tv.setCloseCaptionState(true), () => tv.sendWMVCommandtoServer(1),
                () => tv.setKeepRatio(true), tv.refleshVideoWindow, () => tv.adjustVideoPos(0, 480, 0, 640), tv.rebuildAudioDisplayLayer,
            };
        }

        /// <summary>
        /// Covers the time-shift calls, starting with startTSPreview and ending with stopTS.
        /// </summary>
        private static Func<int>[] TimeShift(AnalogTV tv)
        {
            return new Func<int>[]
            {
                () => tv.startTSPreview(new IntPtr(0x1234)), tv.playTS, tv.pauseTS, () => tv.setCurrentPosition(30),
                () => tv.setTSVolume(-500), () => tv.setTSMute(false), () => tv.setTSKeepRatio(true), tv.refleshTSVideoWindow,
                () => tv.stopTS(true),
            };
        }

        /// <summary>
        /// Covers the player calls, starting with init and initWithAllocator.
        /// </summary>
        private static Func<int>[] Player(FilePlayback player)
        {
            return new Func<int>[]
            {
                () => player.init(1, new IntPtr(0x1234)), () => player.initWithAllocator(new IntPtr(0x5678)),
                player.play, player.pause, player.stop, () => player.setPosition(1000), () => player.setPlayRate(1.5),
                () => player.setVolume(-1000), () => player.setMute(true), () => player.setBalance(-10000), () => player.setLRmode(1),
                () => player.setSubtitleStatus(true), () => player.setSubtitleIndex(1), () => player.setAudio(0, 1), () => player.setTSChannel(2),
                player.startClosedCaption, player.stopClosedCaption, player.ChangeMPEG2Decoder, player.ChangeH264Decoder, player.reLoadClient,
                () => player.adjustVideoPos(0, 480, 0, 640), () => player.setKeepRatio(false), player.refleshVideoWindow,
            };
        }

        private static Func<int>[] ServerCommands(FilePlayback player)
        {
            return new Func<int>[]
            {
                () => player.sendTSCommandtoServer(1), () => player.sendWMVCommandtoServer(1), () => player.SetCaptureSourceType(2),
                () => player.StartCaptureSourceForPS(true), () => player.StartCaptureSourceForTS(true),
            };
        }

        [Fact]
        public void AnalogTVControlsAnswerTheDeviceUntilReleased()
        {
            AnalogTV tv = new AnalogTV(0, (index, cmd) => { });
            AssertAll(0, Controls(tv));
            tv.ReleaseDevice();
            // A second release must not throw, and the controls must still answer -1 afterwards.
            tv.ReleaseDevice();
            AssertAll(-1, Controls(tv));
        }

        [Fact]
        public void TimeShiftAnswersTheDeviceUntilReleased()
        {
            AnalogTV tv = new AnalogTV(1, (index, cmd) => { });
            AssertAll(0, TimeShift(tv));
            tv.ReleaseDevice();
            AssertAll(-1, TimeShift(tv));
        }

        [Fact]
        public void FilePlaybackAnswersThePlayerUntilReleased()
        {
            FilePlayback player = new FilePlayback(cmd => { });
            AssertAll(0, Player(player));
            AssertAll(-1, ServerCommands(player));
            player.ReleasePlayback();
            // Releasing twice must not throw.
            player.ReleasePlayback();
            AssertAll(-1, Player(player));
            AssertAll(-1, ServerCommands(player));
        }

        [Fact]
        public void AnalogTVMessagesReachTheCallbackUntilDisposed()
        {
            List<string> messages = new List<string>();
            AnalogTV tv = new AnalogTV(3, (index, cmd) => messages.Add(index + ":" + cmd));
            // The native object is reached through the raw pointer field. Its nIndex is expected
            // to carry the index given to the constructor.
            global::TalviVel.AnalogTV* native = (global::TalviVel.AnalogTV*)NativeField(tv, "mpAnalogTV");
            Assert.Equal(3, native->nIndex);
            // Turns the stored function pointer back into a delegate, so the test can call it the
            // way native code would.
            MessageCallbacker.MCDelegate send = Marshal.GetDelegateForFunctionPointer<MessageCallbacker.MCDelegate>(native->pMessageCallback);

            send(3, 42u);
            ((MessageCallbacker)Field(tv, "mpMessageCallbacker")).Dispose();
            // This message is sent after the callback holder is disposed and must not reach the
            // list. Only "3:42" is expected.
            send(3, 43u);

            Assert.Equal(new[] { "3:42" }, messages);
            // Releases the native device once the callback checks are done.
            tv.ReleaseDevice();
        }

        [Fact]
        public void PlaybackMessagesReachTheCallbackUntilDisposed()
        {
            List<int> messages = new List<int>();
            FilePlayback player = new FilePlayback(cmd => messages.Add(cmd));
            global::TalviVel.FilePlayback* native = (global::TalviVel.FilePlayback*)NativeField(player, "mpFilePlayback");
            // Turns the playback callback pointer into a delegate, in the same way as the AnalogTV
            // test.
            PlaybackMessageCallbacker.MCDelegate send = Marshal.GetDelegateForFunctionPointer<PlaybackMessageCallbacker.MCDelegate>(native->pMessageCallback);

            send(7);
            ((PlaybackMessageCallbacker)Field(player, "mpMessageCallbacker")).Dispose();
            // This message is sent after disposal and must be dropped, so only 7 is expected.
            send(8);

            Assert.Equal(new[] { 7 }, messages);
            // Releases the native player once the callback checks are done.
            player.ReleasePlayback();
        }
    }
}
