/*
 * Interop helpers that turn native strings into .NET strings, pass log text to the native logger,
 * and find the executable's folder.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace IxroVo
{
    /// <summary>
    /// Higher values mark more severe messages, from LS_SENSITIVE at 0 up to LS_ERROR at 4.
    /// </summary>
    public enum LoggingSeverity
    {
	    LS_ERROR = 4,
	    LS_WARNING = 3,
	    LS_INFO = 2,
	    LS_VERBOSE = 1,
	    LS_SENSITIVE = 0
    }

    public sealed unsafe partial class WrapperUtil
    {
        public static string ApplicationDirectory
        { 
            get 
            {
                return Directory.GetParent(Application.ExecutablePath).FullName;
            }
        }

        /// <summary>
        /// strlen counts the bytes before the terminating zero, so the copy leaves the zero out,
        /// and the bytes are then decoded as UTF-8.
        /// </summary>
        public static unsafe string ConvertString(sbyte* pStr)
        {
            // Get length of buffer
            uint len = strlen(pStr);

            // Copy bytes to array
            byte[] bs = new byte[len];

            for (int i = 0; i < len; i++)
            {
                bs[i] = (byte)(*(pStr + i));
            }

            // Convert UTF8 string to .Net string
            return Encoding.UTF8.GetString(bs);
        }

        public static unsafe string ConvertWString(char* pStr)
        {
            return new string(pStr);
        }

        public static unsafe void OutputLog(int sev, string log)
        {
            // The text is copied into unmanaged ANSI memory that must stay alive through the
            // native call and is freed right after it.
            IntPtr buf = Marshal.StringToHGlobalAnsi(log);
            OutputLogMessage(sev, (sbyte*)buf.ToPointer());
            Marshal.FreeHGlobal(buf);
        }
    }
}
