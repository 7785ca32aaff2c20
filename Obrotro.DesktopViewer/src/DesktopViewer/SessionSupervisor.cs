/*
 * Watches open session windows on a background thread and closes those whose engine has stopped
 * without the window being told. Add and Remove register windows from other threads, and the
 * checking loop reads the same dictionary, so all three take the same lock. Every 30 seconds the
 * loop resets the timestamp of each window whose engine is alive. It closes a window whose engine
 * is dead once enough time has passed since that timestamp.
 */
using Obrotro.Diagnostics;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Obrotro.DesktopViewer
{
    public class SessionSupervisor
    {
        /// <summary>
        /// Holds the time each window was added or last seen alive; Add throws if the same window
        /// is added twice.
        /// </summary>
        private readonly IDictionary<MainWindow, DateTime> sessions = new Dictionary<MainWindow, DateTime>();
        private readonly object arrayLock = new object();
        public SessionSupervisor()
        {
            Thread thread = new Thread(new ThreadStart(Supervise));
            thread.IsBackground = true;
            thread.Start();
        }
        public void Add(MainWindow sessionWindow)
        {
            lock (arrayLock)
            {
                sessions.Add(sessionWindow, DateTime.Now);
            }
        }
        public void Remove(MainWindow sessionWindow)
        {
            lock (arrayLock)
            {
                sessions.Remove(sessionWindow);
            }
        }
        private void Supervise()
        {
            const int sleepTimeBetweenChecksMs = 30000;
            const double gracePeriodDoNotCheckSec = 30;
            const int extraCloseWaitTimeSec = 300;
            while (true)
            {
                Thread.Sleep(sleepTimeBetweenChecksMs);
                List<MainWindow> extendTimeForWindows = new List<MainWindow>();
                lock (arrayLock)
                {
                    foreach (KeyValuePair<MainWindow, DateTime> sessionWindowDate in sessions)
                    {
                        MainWindow sessionWindow = sessionWindowDate.Key;
                        // Windows younger than 30 seconds are skipped.
                        if (sessionWindow.GetSecondsSinceCreation() >= gracePeriodDoNotCheckSec)
                        {
                            if (sessionWindow.IsEngineAlive())
                                extendTimeForWindows.Add(sessionWindow);
                            else
                            {
                                TimeSpan sessionLifetime = DateTime.Now - sessionWindowDate.Value;
                                // With a reconnect time of 60, a dead window is closed once more
                                // than 360 seconds have passed since its stored time.
                                if (sessionLifetime.TotalSeconds > sessionWindow.GetReconnectTime() + extraCloseWaitTimeSec)
                                {
                                    CdfLogger.TraceError("SessionSupervisor: A wfica32.exe with transaction ID '%s' process died and CDViewer was not notified about it. Closing it now", sessionWindow.transactionID);
                                    sessionWindow.Close();
                                }
                            }
                        }
                    }
                    // Timestamps are updated after the loop because changing the dictionary while
                    // enumerating it throws.
                    foreach (MainWindow sessionWindow in extendTimeForWindows)
                        sessions[sessionWindow] = DateTime.Now;
                }
            }
        }
    }
}
