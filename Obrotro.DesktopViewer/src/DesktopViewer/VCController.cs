namespace Obrotro.DesktopViewer
{
    using System;
    using Obrotro.DesktopViewer.Ctxfls2;
    using Obrotro.DesktopViewer.Ctxgusb;

    /// <summary>
    /// Sealed class containing instances of managed Virtual Channels and methods to control their states
    ///
    /// To add a new SVC/DVC(PVA preferred) to Desktop Viewer.
    ///
    /// 1. Add a new namespace like Ctxfls2 and add all your .cs files into this namespace
    /// 2. Define delegates in to handle callback events from the new VCs in ctxfls2.cs
    /// 3. The VCNManager class should wrap two objects, one for talking to the Native ICA client (SVC)
    ///     while the other manages the PVA channel (DVC)
    ///
    ///     Inheritance model should look like
    ///
    ///     class VCNManager /*contains the two IcaControl objects and helper methods for SVC/DVC connections */ 
    ///     class VCNICAManager : VCNManger AND ICAInterface*  /*wrapper for talking to the ICA client*/
    ///     class VCNPVAManager : VCNManager /*wrapper for talking to the PVA channel*/
    ///
    /// 4. Add the new managed vc to this class - the constructor should contain the manager class that you build in step 3.
    ///     for example:     flashManager = new FlashManager(ico, parent);
    /// 5. Implement the stop and dispose events for the vcs
    ///     for example:     
    ///                      if (flashManager.IsAlive)
    ///                         {
    ///                             flashManager.Stop();
    ///                         }
    /// 6. Add your new VCs.
    /// </summary>
    internal sealed class VCController : IDisposable
    {
        /// <summary>
        /// Each thread is created once per controller, so after Stop the managers cannot be
        /// restarted.
        /// </summary>
        private readonly System.Threading.Thread usbThread;
        private UsbManager usbManager;
        private readonly System.Threading.Thread flashThread;
        private FlashManager flashManager;

        /// <summary>
        /// Initializes a new instance of the VCController class.
        /// Parent Window form handle is needed for plug and play channel (PVA/DVC)
        /// </summary>
        /// <param name="ico">
        /// The ICA control of the destop viewer session for which virtual channel management will be performed for. 
        /// </param>
        /// <param name="parent">
        /// The parent form for the application. 
        /// </param>
        public VCController(Obrotro.DesktopViewer.ClientControls.IcaControl ico, System.Windows.Forms.Form parent)
        {
            // The USB manager and thread must be created after the ICO because the USB client appears to need to be loaded.

            this.usbManager = new UsbManager(ico, parent);
            // New threads are foreground by default. A worker that never returns from Go keeps the
            // process alive, so Stop has to run before exit.
            this.usbThread = new System.Threading.Thread(this.usbManager.Go);
            this.usbThread.Start();

            // The Flash manager and thread must be created after the ICA because the Flash manager seems to need a Obrotro.DesktopViewer object defined.   
            this.flashManager = new FlashManager(ico, parent);
            this.flashThread = new System.Threading.Thread(this.flashManager.Go);
            this.flashThread.Start();
        }

        /// <summary>
        /// Gets a reference to the instance of the USB manager being maintained.
        /// </summary>
        public UsbManager UsbManager
        {
            get
            {
                // Null after Dispose.
                return this.usbManager;
            }
        }

        /// <summary>
        /// Gets a reference to the instance of the Flash manager being maintained.
        /// </summary>
        public FlashManager FlashManager
        {
            get
            {
                return this.flashManager;
            }
        }

        /// <summary>
        /// USB is stopped and joined before Flash. Each gets 1500 ms to exit after its Stop request
        /// before it is aborted, so this can block for about 3 s.
        /// </summary>
        public void Stop()
        {
            if (this.usbThread.IsAlive)
            {
                // Dispose nulls the managers, so after Dispose this skips the threads even while
                // they are alive. Call Stop first.
                if (null != this.usbManager)
                {
                    this.usbManager.Stop();

                    if (!this.usbThread.Join(1500))
                    {
                        // Abort raises ThreadAbortException inside Go, wherever the worker happens
                        // to be.
                        this.usbThread.Abort();
                    }
                }
            }

            if (this.flashThread.IsAlive)
            {
                if (null != this.flashManager)
                {
                    this.flashManager.Stop();

                    if (!this.flashThread.Join(1500))
                    {
                        this.flashThread.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Does not stop the worker threads. Repeat calls do nothing because each manager is nulled
        /// after disposal.
        /// </summary>
        public void Dispose()
        {
            if (null != this.usbManager)
            {
                this.usbManager.Dispose();
                this.usbManager = null;
            }

            if (null != this.flashManager)
            {
                this.flashManager.Dispose();
                this.flashManager = null;
            }
        }
    }
}
