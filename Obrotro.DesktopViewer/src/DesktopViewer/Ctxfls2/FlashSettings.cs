using Obrotro.DesktopViewer.Properties;

namespace Obrotro.DesktopViewer.Ctxfls2 {
    /// <summary>
    /// FlashSettings contains the settings received from the FlashManager or to be stored with the FlashManager.
    /// </summary>
    public class FlashSettings {

        /// <summary>
        /// These defaults are what RetrieveSettings returns when the channel is inactive or drops
        /// before a reply.
        /// </summary>
        public FlashSettings() {
            FeatureState = FlashFeatureState.Prompt;
            DownloadURL = "";
            LearnMoreURL = Resources.FlashLearnMoreURL;
        }

        public FlashFeatureState FeatureState { get; set; }
        public string DownloadURL { get; set; }
        public string LearnMoreURL { get; set; }
        public bool FeatureStateReadOnly { get; set; }
    }
}
