// STAND-IN for the Windows named mutex, which Mono keeps inside one process: the control panel's
// Main asks for "Local\PrefPanelSingleInstMutex", the configuration wizard's for
// "Local\FTUSingleInstMutex", to learn whether another copy already runs. It is compiled into
// both, in System.Threading, so that their Main's "new Mutex(...)" gets it in place of mscorlib's
// (warning CS0436). Only what Main calls: the mutex is an exclusive flock on a file named after the
// mutex and the user in the temp folder, held until the process ends; createdNew tells whether this
// process got it.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Threading
{
    sealed class Mutex
    {
        private const int O_RDWR_CREAT = 0x42, LOCK_EX_NB = 6;

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags, int mode);

        [DllImport("libc", SetLastError = true)]
        private static extern int flock(int fd, int operation);

        private readonly int fd;

        public Mutex(bool initiallyOwned, string name, out bool createdNew)
        {
            string path = Path.Combine(Path.GetTempPath(), Environment.UserName + "-" + name.Replace('\\', '-') + ".lock");
            fd = open(path, O_RDWR_CREAT, Convert.ToInt32("600", 8));
            createdNew = fd >= 0 && flock(fd, LOCK_EX_NB) == 0;
        }
    }
}
