/* Stand-in for the native logger, which is not to be had here.
   OutputLogMessage writes the severity and the text as one line to standard error. */
#include <stdio.h>

void OutputLogMessage(int sev, const char *log)
{
    fprintf(stderr, "%d %s\n", sev, log);
}
