/*
 * STAND-IN for ResourceKeeper.dll (loaded by Mono as libResourceKeeper.so), the Receiver's
 * keeper of product texts. Only the entry points the control panel calls: the product name and
 * the status text for a plug-in's status code and sub-code (the codes of Status_const.cs).
 * Strings are UTF-16, as the callers' CharSet.Unicode asks.
 */
#include <stdint.h>
#include <stdio.h>

static const uint16_t productName[] = u"Obrotro Receiver";

const uint16_t *GetProductNameW(void)
{
    return productName;
}

static const char *running(int subCode)
{
    switch (subCode)
    {
    case 1: return "Running, no sessions active";
    case 2: return "Running, sessions active";
    case 3: return "Running, secure connection established";
    case 4: return "Running, connection interrupted";
    case 5: return "Running, disabled";
    case 6: return "Running, no secure connection";
    case 7: return "Starting";
    default: return "Running";
    }
}

static const char *message(int code, int subCode)
{
    switch (code)
    {
    case 32: return running(subCode);
    case 33: return "Stopped";
    case 34: return "Busy";
    case 35: return subCode == 1 ? "Error: the server cannot be contacted" : "Error";
    case 36: return "Status not available";
    case 37: return "Offline";
    case 38: return "Connecting";
    case 39: return "Paused";
    case 40: return "Removed by the server";
    case 41: return "Access denied";
    case 112: return "Gateway started";
    case 113: return "Gateway connected";
    case 114: return "Gateway disconnected";
    case 115: return "Gateway error";
    case 116: return "Gateway not configured";
    case 128: return "Network available";
    case 129: return "Network unavailable";
    default: return NULL;
    }
}

/* Writes the text for code into buffer (at most nBufferMax characters); returns its length. */
int MessageFromStatusW(int code, int subCode, uint16_t *lpBuffer, int nBufferMax)
{
    char unknown[48];
    const char *text = message(code, subCode);
    if (!text)
    {
        snprintf(unknown, sizeof unknown, "Unknown status (%d, %d)", code, subCode);
        text = unknown;
    }
    int n = 0;
    for (; text[n] && n < nBufferMax - 1; n++)
        lpBuffer[n] = (unsigned char)text[n];
    if (nBufferMax > 0)
        lpBuffer[n] = 0;
    return n;
}
