namespace Obrotro.DesktopViewer.Ctxfls2
{
    /// <summary>
    /// Enumeration for the three possible session script settings.
    /// These may be changed in the UI and are returned by the FlashFeatureStates member of FlashData
    /// </summary>
    public enum FlashFeatureState
    {
        /// <summary>
        /// Implicit values start at 0, so On is the default value. Reordering changes the numbers.
        /// </summary>
        On,
        Off,
        Prompt
    }
}
