/*
 * STAND-IN for the user32.dll entries that Mono lacks (loaded by Mono as libuser32.so). There are
 * no Windows windows here: FindWindow finds none, and bringing a window forward or posting it a
 * message does nothing and reports failure.
 */
#include <stdint.h>

typedef int BOOL;

void *FindWindow(const uint16_t *lpClassName, const uint16_t *lpWindowName)
{
    return 0;
}

BOOL SetForegroundWindow(void *hWnd)
{
    return 0;
}

void *PostMessage(void *hWnd, int Msg, void *wParam, void *lParam)
{
    return 0;
}
