/*
 * STAND-IN for the user32.dll entries that Mono lacks (loaded by Mono as libuser32.so), called by
 * the configuration wizard and the control panel. There are no Windows windows here:
 * FindWindow finds none, bringing a window forward, posting it a message or reading its rectangle
 * does nothing and reports failure, and the calls with nothing to act on succeed.
 */
#include <stdint.h>

typedef int BOOL;
typedef struct { int left, top, right, bottom; } RECT;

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

/* A synthetic mouse click (the wizard clicks itself to come to the front): nothing is clicked. */
void mouse_event(int flags, int dx, int dy, int data, int extra_info)
{
}

/* Lets the given process take the foreground: there is no foreground lock to lift. */
BOOL AllowSetForegroundWindow(int process_id)
{
	return 1;
}

/* No native window is known by its handle here: fails, as for a handle that is not a window. */
BOOL GetWindowRect(void *window, RECT *rect)
{
	return 0;
}
