// STAND-IN for the ICA engine's security settings record, the one its ClientControl hands out and
// takes back (microphone and webcam, client drives, Flash acceleration). Not the real engine's: it
// has only what the viewer's screens use. NeedsSaving turns true once a page changes a value.
namespace Obrotro.DesktopViewer.ClientControls
{
    public class SecuritySettings
    {
        public enum icoSecuritySetting
        {
            None,
            Read,
            Read_Write,
            Prompt
        }

        bool enabled;
        bool remember;
        icoSecuritySetting setting;

        public SecuritySettings(icoSecuritySetting setting, bool enabled, bool allowPersist, bool remember)
        {
            this.setting = setting;
            this.enabled = enabled;
            this.remember = remember;
            AllowPerisit = allowPersist;
        }

        /// <summary>Whether the user may make the choice stick (policy); the pages only read it.</summary>
        public bool AllowPerisit { get; private set; }

        public bool NeedsSaving { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
            set { Change(ref enabled, value); }
        }

        public bool Remember
        {
            get { return remember; }
            set { Change(ref remember, value); }
        }

        public icoSecuritySetting securitySetting
        {
            get { return setting; }
            set { Change(ref setting, value); }
        }

        void Change<T>(ref T field, T value)
        {
            if (!Equals(field, value))
            {
                field = value;
                NeedsSaving = true;
            }
        }
    }
}
