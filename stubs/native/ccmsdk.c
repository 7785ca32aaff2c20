/*
 * STAND-IN for ccmsdk.dll (loaded by Mono as libccmsdk.so), the Connection Center's SDK. Only the
 * entry points the control panel calls. The number of active sessions is the machine value
 * ConnectionCenter\ActiveSessions of the settings store (see Configuration.c), 0 when unset.
 */
#include <dlfcn.h>
#include <stdint.h>

typedef int BOOL;

int64_t CCMInitialize(const char *Name)
{
    return 0;
}

int64_t CCMGetActiveSessionCount(int64_t *pCount)
{
    void *library = dlopen("libConfiguration.so", RTLD_LAZY);
    BOOL (*get)(BOOL, const char *, unsigned int, unsigned int *) = library ? dlsym(library, "CfgGetUInt") : 0;
    unsigned int count = 0;
    if (get)
        get(1, "ConnectionCenter\\ActiveSessions", 0, &count);
    *pCount = count;
    return 0;
}

int64_t CCMUninitialize(void)
{
    return 0;
}
