/* Stand-in for the native config reader (CTCConfigReaderWin), which is not to be had here.
   Only its factory is called: it allocates a reader object with malloc, and the managed
   wrapper frees it with the C runtime's free. */
#include <stdlib.h>

typedef struct CTCConfigReaderWin_Export
{
    int reserved;
} CTCConfigReaderWin_Export;

CTCConfigReaderWin_Export *CreateConfigReader_Export(void)
{
    return calloc(1, sizeof(CTCConfigReaderWin_Export));
}
