/* STAND-IN for the Receiver, the program that starts the configuration wizard and answers it
 * through its shim (stubs/AppReceiverDLL, which does the Receiver's work on the store file named by
 * OBROTRO_RECEIVER_STORE). A native program, so that the wizard finds a process named "Receiver" (Mono
 * names its own programs after the runtime). Given the wizard and its arguments, it starts it with mono,
 * passing the arguments on (e.g. "bin/Receiver .../ConfigurationWizard.exe StartedByReceiver"), and ends
 * with it; given nothing, it just runs. A line "exit" on its standard input asks the wizard to exit (the
 * shim sends WM_ExitApp) and ends it; ending it otherwise (kill) is the Receiver exiting
 * (WM_AppReceiverExited). Build: make -C stubs/Receiver. */
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

static void wizard_ended(int signal_number)
{
	_exit(0);
}

/* The file the shim watches: "exit" in the Receiver's state folder, found as the shim finds it. */
static void exit_file(char *path, size_t size)
{
	const char *folder = getenv("OBROTRO_RECEIVER_STATE"), *data = getenv("XDG_DATA_HOME");

	if (folder && *folder)
		snprintf(path, size, "%s/exit", folder);
	else if (data && *data)
		snprintf(path, size, "%s/ObrotroReceiver/exit", data);
	else
		snprintf(path, size, "%s/.local/share/ObrotroReceiver/exit", getenv("HOME"));
}

int main(int argc, char **argv)
{
	char line[256], path[4096];
	pid_t wizard = 0;
	FILE *file;
	int waited;

	if (argc > 1) {
		signal(SIGCHLD, wizard_ended);
		wizard = fork();
		if (wizard == 0) {
			argv[0] = "mono";
			execvp("mono", argv);
			_exit(127);
		}
	}
	while (fgets(line, sizeof line, stdin)) {
		if (strcmp(line, "exit\n") != 0)
			continue;
		exit_file(path, sizeof path);
		file = fopen(path, "w");
		if (file)
			fclose(file);
		/* Until the shim has taken the request and the wizard has ended (SIGCHLD), 10 s at most. */
		for (waited = 0; waited < 100 && (wizard || access(path, F_OK) == 0); waited++)
			usleep(100000);
		unlink(path);
		return 0;
	}
	if (wizard)
		waitpid(wizard, NULL, 0);
	else
		for (;;)
			pause();
	return 0;
}
