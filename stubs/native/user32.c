/* STAND-IN for the user32.dll entries the configuration wizard (002) calls; Mono loads libuser32.so for
 * "user32.dll". There is no Windows desktop here: the calls succeed or fail as they would with
 * nothing to act on. */

typedef struct { int left, top, right, bottom; } RECT;

/* A synthetic mouse click (the wizard clicks itself to come to the front): nothing is clicked. */
void mouse_event(int flags, int dx, int dy, int data, int extra_info)
{
}

/* Lets the given process take the foreground: there is no foreground lock to lift. */
int AllowSetForegroundWindow(int process_id)
{
	return 1;
}

/* No native window is known by its handle here: fails, as for a handle that is not a window. */
int GetWindowRect(void *window, RECT *rect)
{
	return 0;
}
