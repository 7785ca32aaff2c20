// STAND-IN for the ICA engine's ClientControl, through which the viewer reads and changes the
// engine's security settings. Not the real engine: it keeps each group of settings in EngineStore
// under its name ("AudioIn", "CDM", "Flash") as "<name>.Setting" (None, Read, Read_Write, Prompt),
// "<name>.Enabled", "<name>.AllowPersist" and "<name>.Remember" (true or false). A missing value
// reads as Prompt, enabled, persisting allowed, not remembered. Each get hands out a new record;
// each set keeps what the record holds, except AllowPersist, which is the engine's policy.
namespace Obrotro.DesktopViewer.ClientControls
{
    using System;

    public class ClientControl
    {
        public SecuritySettings getAudioInSettings() { return Get("AudioIn"); }

        public void setAudioInSettings(SecuritySettings settings) { Set("AudioIn", settings); }

        public SecuritySettings getCDMSettings() { return Get("CDM"); }

        public void setCDMSettings(SecuritySettings settings) { Set("CDM", settings); }

        public SecuritySettings getFlashSettings() { return Get("Flash"); }

        public void setFlashSettings(SecuritySettings settings) { Set("Flash", settings); }

        static SecuritySettings Get(string name)
        {
            return new SecuritySettings(
                (SecuritySettings.icoSecuritySetting)Enum.Parse(typeof(SecuritySettings.icoSecuritySetting), EngineStore.Get(name + ".Setting", "Prompt")),
                bool.Parse(EngineStore.Get(name + ".Enabled", "true")),
                bool.Parse(EngineStore.Get(name + ".AllowPersist", "true")),
                bool.Parse(EngineStore.Get(name + ".Remember", "false")));
        }

        static void Set(string name, SecuritySettings settings)
        {
            EngineStore.Set(name + ".Setting", settings.securitySetting.ToString());
            EngineStore.Set(name + ".Enabled", settings.Enabled.ToString().ToLowerInvariant());
            EngineStore.Set(name + ".Remember", settings.Remember.ToString().ToLowerInvariant());
        }
    }
}
