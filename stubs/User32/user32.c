/* Stand-in for the RegisterWindowMessage function of Windows' user32.dll, which Mono can't load
 * here: the same name gives the same message id within the process, ids counting up from 0xC000
 * as Windows gives them. Built by the build with gcc as libuser32.so, which Mono finds for
 * "user32.dll". */
#include <stdlib.h>
#include <string.h>

static char *names[256];
static unsigned int count;

unsigned int RegisterWindowMessage(const char *name)
{
    unsigned int i;
    if (name == NULL || *name == '\0')
        return 0;
    for (i = 0; i < count; i++)
        if (strcmp(names[i], name) == 0)
            return 0xC000 + i;
    if (count == sizeof(names) / sizeof(names[0]))
        return 0;
    names[count] = strdup(name);
    return 0xC000 + count++;
}
