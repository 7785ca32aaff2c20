using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using System.Security.Permissions;
using Obrotro.DesktopViewer.ClientControls;
using Obrotro.DesktopViewer.Properties;

namespace Obrotro.DesktopViewer.Ctxfls2 {
    /// <summary>
    /// FlashManager manages the active status of the flash virtual channel. When the flash virtual channel is opened by
    /// the server, a FlashManager is created to control the virtual channel.
    /// </summary>
    public sealed class FlashManager : VCInterface {
        private readonly FlashSettings SettingsData = new FlashSettings(); // protected by lock on itself
        private Form parent;

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public FlashManager(IcaControl ico, Form _parent) : base(ico, "CTXFLS2") {
            this.parent = _parent;
        }

        protected override void ProcessData(byte[] data) {
            MemoryStream ms = new MemoryStream(data);
            XmlReader XmlReader = XmlReader.Create(ms);
            if (XmlReader.Read()) {
               switch (XmlReader.Name) {
                    case "FlashDriverStatus":
                        if (XmlReader.Read()) {
                            // Any status text other than "Ready" marks the channel inactive.
                            IsActive = XmlReader.Value == "Ready";
                            this.OnIsActiveChanged();
                        }
                        break;
                    case "FlashRetrieveSettings":
                        lock (SettingsData) {
                            String attributeValue;
                            // The reader only moves forward, so these elements must come in this
                            // order; one placed before an earlier match is skipped.
                            if (XmlReader.ReadToFollowing("FeatureState")) {
                                attributeValue = XmlReader.GetAttribute("ReadOnly");
                                // Without the attribute, the earlier read-only flag is kept.
                                if (attributeValue != null) {
                                    SettingsData.FeatureStateReadOnly = attributeValue.ToLower() == "true";
                                }
                                // Text that names no FlashFeatureState member keeps the earlier
                                // state.
                                FlashFeatureState featureState;
                                if (Enum.TryParse(XmlReader.ReadString(), out featureState)) {
                                    SettingsData.FeatureState = featureState;
                                }
                            }
                            if (XmlReader.ReadToFollowing("DownloadURL")) {
                                SettingsData.DownloadURL = XmlReader.ReadString();
                            }
                            if (XmlReader.ReadToFollowing("LearnMoreURL")) {
                                SettingsData.LearnMoreURL = XmlReader.ReadString();
                            }
                            Monitor.Pulse(SettingsData);
                        }
                        break;
                    default:
                        CdfLogger.TraceMessage("Unknown message: " + Encoding.UTF8.GetString(data));
                        break;
                }
            }
            ms.Close();
        }

        /// <summary>
        /// StoreSettings stores the provided settings with the server.
        /// </summary>
        /// <param name="settings">FlashSettings object containing the settings to store</param>
        public bool StoreSettings(FlashSettings settings) {
            if (IsActive) {
                // Read-only settings are not sent but still return true; false means only that the
                // channel is inactive.
                if (!settings.FeatureStateReadOnly) {
                    StringBuilder message = new StringBuilder("<FlashStoreSettings>");
                    message.Append("<FeatureState>");
                    message.Append(settings.FeatureState.ToString());
                    message.Append("</FeatureState>");
                    message.Append("</FlashStoreSettings>");

                    TransmitData(Encoding.UTF8.GetBytes(message.ToString()));
                }
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// RetrieveSettings returns a FlashSettings object with the settings currently stored.
        /// </summary>
        public FlashSettings RetrieveSettings() {
            FlashSettings result = new FlashSettings();
            if (IsActive) {
                // Lock before sending so the reply, handled under this lock in ProcessData, cannot
                // pulse before this thread waits; Wait releases the lock meanwhile.
                Monitor.Enter(SettingsData);
                TransmitData(Encoding.UTF8.GetBytes("<FlashRetrieveSettings></FlashRetrieveSettings>"));
                // Woken either by a settings reply or by PipeStateChange when the channel drops.
                Monitor.Wait(SettingsData);

                // A pulse from PipeStateChange means no reply came, so the defaults are returned.
                if (IsActive) {
                    // This is the shared instance, so later replies change the object the caller
                    // holds.
                    result = SettingsData;
                }
                Monitor.Exit(SettingsData);
            }
            return result;
        }

        protected override void PipeStateChange(bool newActiveState) {
            // Acts only on an active-to-inactive change; the pulse frees a RetrieveSettings call
            // still waiting.
            if (this.IsActive && !newActiveState) {
                this.IsActive = false;
                this.OnIsActiveChanged();
                Monitor.Enter(SettingsData);
                Monitor.Pulse(SettingsData);
                Monitor.Exit(SettingsData);
            }
        }

        /// <summary>
        /// Stop shuts down the FlashManager. If any FlashControl objects exist that use this
        /// FlashManager the FlashManagerStopped event is invoked to notify them of the event.
        /// </summary>
        public override void Stop() {
            // IsActiveChanged is raised even if already inactive. PipeStateChange then sees the
            // channel inactive, so a RetrieveSettings call still waiting is freed here.
            this.IsActive = false;
            this.OnIsActiveChanged();
            Monitor.Enter(SettingsData);
            Monitor.Pulse(SettingsData);
            Monitor.Exit(SettingsData);
            this.OnFlashManagerStopped();
            base.Stop();
        }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Hides the base event, so handlers attached through a base-type reference are not raised
        /// here.
        /// </summary>
        public new event EventHandler IsActiveChanged;
        public event EventHandler FlashManagerStopped;

        private void OnIsActiveChanged() {
            if (IsActiveChanged != null) IsActiveChanged(this, EventArgs.Empty);
        }

        private void OnFlashManagerStopped() {
            if (FlashManagerStopped != null) FlashManagerStopped(this, EventArgs.Empty);
        }
    }
}
