/* Stand-in for KERNEL32.DLL's OutputDebugString, which Linux lacks; DeviceInfo.dll.config maps
   the entry here. Mono passes the text as bytes with no closing NUL, and the text always ends
   with a newline, so it is written to standard error up to and including the first '\n'. */
#include <stdio.h>

void OutputDebugString(const char *text)
{
    size_t length = 0;
    while (text[length] != '\n')
    {
        length++;
    }
    fwrite(text, 1, length + 1, stderr);
}
