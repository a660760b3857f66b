/*
 * Tests the wrapper helpers: the config reader's lifetime, the conversion of native
 * zero-terminated UTF-8 and UTF-16 strings to managed strings, the application folder, and
 * logging. The class is unsafe so it can pin buffers and pass raw pointers.
 */
using System;
using System.IO;
using System.Text;
using FenriRix;
using IxroVo;
using Xunit;

namespace TVCapture.Tests
{
    public unsafe class FenriRixTests
    {
        [Fact]
        public void ConfigReaderIsCreatedAndFreedOnce()
        {
            CTCConfigReaderNet config = CTCConfigReaderNet.CreateInstance();
            Assert.NotNull(config);
            // Calling Dispose twice and then Dealloc must not throw.
            config.Dispose();
            config.Dispose();
            config.Dealloc();
        }

        [Fact]
        public void ConvertStringDecodesUtf8AndEmptyStrings()
        {
            // The trailing '\0' is the terminator that ConvertString stops at. The fixed statement
            // pins the buffer while its pointer is in use.
            byte[] utf8 = Encoding.UTF8.GetBytes("Kanal ä 频道\0");
            fixed (byte* p = utf8)
            {
                Assert.Equal("Kanal ä 频道", WrapperUtil.ConvertString((sbyte*)p));
            }
            // A single zero byte is an empty native string and must map to string.Empty.
            sbyte empty = 0;
            Assert.Equal(string.Empty, WrapperUtil.ConvertString(&empty));
        }

        [Fact]
        public void ConvertWStringReadsToTheTerminator()
        {
            // The embedded '\0' ends the native string, so "rest" is never read.
            fixed (char* p = "Tuner\0rest")
            {
                Assert.Equal("Tuner", WrapperUtil.ConvertWString(p));
            }
        }

        [Fact]
        public void ApplicationDirectoryIsTheExecutablesFolder()
        {
            // argv[0] may be relative, so it is made absolute before its folder is compared.
            string executable = Path.GetFullPath(Environment.GetCommandLineArgs()[0]);
            Assert.Equal(Path.GetDirectoryName(executable), WrapperUtil.ApplicationDirectory);
        }

        [Fact]
        public void OutputLogReachesTheNativeLogger()
        {
            // Passes as long as the call does not throw.
            WrapperUtil.OutputLog((int)LoggingSeverity.LS_INFO, "tuner ready");
        }
    }
}
