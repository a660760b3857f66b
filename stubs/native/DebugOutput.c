/* Stand-in for KERNEL32.DLL's OutputDebugString, which Linux lacks; DeviceInfo.dll.config maps
   the entry here. Mono passes the characters as bytes; the text ends with a NUL and is written as
   it is to standard error. */
#include <stdio.h>

void OutputDebugString(const char *text)
{
    fputs(text, stderr);
}
