using System.Runtime.InteropServices;

namespace IxroVo
{
    public sealed unsafe partial class WrapperUtil
    {
        /// <summary>
        /// The C runtime's strlen: the byte count before the null terminator.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint strlen(sbyte* pStr);

        /// <summary>
        /// The native logger's export. sev is a LoggingSeverity value.
        /// </summary>
        [DllImport("NativeLogger", CallingConvention = CallingConvention.Cdecl)]
        private static extern void OutputLogMessage(int sev, sbyte* pLog);
    }
}
