/*
 * STAND-IN for ControlPanelPlugin.dll (loaded by Mono as libControlPanelPlugin.so): the Receiver
 * host's side of the control panel. Only the entry points the control panel calls. It keeps what
 * it is told as lines of host.log in the settings store's folder (see Configuration.c), e.g.
 * "StartPlugin {guid}" or "IconItemSelected {guid}+3"; it reads whether the panel runs inside the
 * Receiver from the store's machine value Host\ReceiverInside, and starting a plug-in sets its
 * machine value Inventory\{guid}\StatusCode to 32 (running).
 */
#include <dlfcn.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>

typedef int BOOL;

static void *configuration(const char *entry)
{
    void *library = dlopen("libConfiguration.so", RTLD_LAZY);
    return library ? dlsym(library, entry) : NULL;
}

static void record(const char *format, ...)
{
    char path[4096], when[32];
    const char *folder = getenv("OBROTRO_CONFIG_STORE");
    if (folder && *folder)
        snprintf(path, sizeof path, "%s/host.log", folder);
    else
        snprintf(path, sizeof path, "%s/.local/share/ObrotroConfiguration/host.log", getenv("HOME"));
    FILE *log = fopen(path, "a");
    if (!log)
        return;
    time_t now = time(NULL);
    strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(log, "%s ", when);
    va_list args;
    va_start(args, format);
    vfprintf(log, format, args);
    va_end(args);
    fputc('\n', log);
    fclose(log);
}

void ReceiverRegister(void *pContext)
{
    record("ReceiverRegister");
}

void ReceiverUnregister(void *pContext)
{
    record("ReceiverUnregister");
}

void RegisterReceiverExit(void *handler)
{
    record("RegisterReceiverExit");
}

void RequestCheckForUpdates(void *pContext)
{
    record("RequestCheckForUpdates");
}

void SetIconVisibility(BOOL show)
{
    record("SetIconVisibility %d", show ? 1 : 0);
}

BOOL IsReceiverInside(void)
{
    BOOL (*get)(BOOL, const char *, BOOL, BOOL *) = configuration("CfgGetBoolean");
    BOOL inside = 0;
    if (get)
        get(1, "Host\\ReceiverInside", 0, &inside);
    return inside;
}

void StartPlugin(const char *guid)
{
    char name[256];
    BOOL (*set)(BOOL, const char *, unsigned int) = configuration("CfgSetUInt");
    record("StartPlugin %s", guid);
    snprintf(name, sizeof name, "Inventory\\%s\\StatusCode", guid);
    if (set)
        set(1, name, 32);
}

void ClientMenusRequested(const char *guidClient)
{
    record("ClientMenusRequested %s", guidClient);
}

void IconItemSelected(const char *message)
{
    record("IconItemSelected %s", message);
}
