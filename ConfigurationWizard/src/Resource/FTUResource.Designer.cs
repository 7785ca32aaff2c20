namespace ConfigurationWizard.Resource {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FTUResource {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal FTUResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ConfigurationWizard.Resource.FTUResource", typeof(FTUResource).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AccountExists {
            get {
                return ResourceManager.GetString("AccountExists", resourceCulture);
            }
        }
        
        internal static string AccountListDescription {
            get {
                return ResourceManager.GetString("AccountListDescription", resourceCulture);
            }
        }
        
        internal static string Add_Account {
            get {
                return ResourceManager.GetString("Add_Account", resourceCulture);
            }
        }
        
        internal static string BackButtonText {
            get {
                return ResourceManager.GetString("BackButtonText", resourceCulture);
            }
        }
        
        internal static string CancelButtonText {
            get {
                return ResourceManager.GetString("CancelButtonText", resourceCulture);
            }
        }
        
        internal static string CertValidationWarning {
            get {
                return ResourceManager.GetString("CertValidationWarning", resourceCulture);
            }
        }
        
        internal static string CertificateFailureMsg {
            get {
                return ResourceManager.GetString("CertificateFailureMsg", resourceCulture);
            }
        }
        
        internal static string ConfirmAccountDescription {
            get {
                return ResourceManager.GetString("ConfirmAccountDescription", resourceCulture);
            }
        }
        
        internal static string DiscoveredAccountExist {
            get {
                return ResourceManager.GetString("DiscoveredAccountExist", resourceCulture);
            }
        }
        
        internal static string DiscoveredStoreExist {
            get {
                return ResourceManager.GetString("DiscoveredStoreExist", resourceCulture);
            }
        }
        
        internal static string EmaildiscoveryFailure {
            get {
                return ResourceManager.GetString("EmaildiscoveryFailure", resourceCulture);
            }
        }
        
        internal static string FinisMessageForAddAccount {
            get {
                return ResourceManager.GetString("FinisMessageForAddAccount", resourceCulture);
            }
        }
        
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        internal static string FinishMessage {
            get {
                return ResourceManager.GetString("FinishMessage", resourceCulture);
            }
        }
        
        internal static string FinishWarningMain {
            get {
                return ResourceManager.GetString("FinishWarningMain", resourceCulture);
            }
        }
        
        internal static string FinishWarningMainForAddAccount {
            get {
                return ResourceManager.GetString("FinishWarningMainForAddAccount", resourceCulture);
            }
        }
        
        internal static string FinishWarningdes {
            get {
                return ResourceManager.GetString("FinishWarningdes", resourceCulture);
            }
        }
        
        internal static string InValidInput {
            get {
                return ResourceManager.GetString("InValidInput", resourceCulture);
            }
        }
        
        internal static string InValidInputUrl {
            get {
                return ResourceManager.GetString("InValidInputUrl", resourceCulture);
            }
        }
        
        internal static string InstallerMessage {
            get {
                return ResourceManager.GetString("InstallerMessage", resourceCulture);
            }
        }
        
        internal static string InvalidSchema {
            get {
                return ResourceManager.GetString("InvalidSchema", resourceCulture);
            }
        }
        
        internal static string NextButtonText {
            get {
                return ResourceManager.GetString("NextButtonText", resourceCulture);
            }
        }
        
        internal static string NoAccountAvailable {
            get {
                return ResourceManager.GetString("NoAccountAvailable", resourceCulture);
            }
        }
        
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        internal static string OfflinePluginDetail {
            get {
                return ResourceManager.GetString("OfflinePluginDetail", resourceCulture);
            }
        }
        
        internal static string OfflinePluginMainText {
            get {
                return ResourceManager.GetString("OfflinePluginMainText", resourceCulture);
            }
        }
        
        internal static string OnlinePluginMainText {
            get {
                return ResourceManager.GetString("OnlinePluginMainText", resourceCulture);
            }
        }
        
        internal static string OtherDetails {
            get {
                return ResourceManager.GetString("OtherDetails", resourceCulture);
            }
        }
        
        internal static string PostponeButtonText {
            get {
                return ResourceManager.GetString("PostponeButtonText", resourceCulture);
            }
        }
        
        internal static string ProgressDescription {
            get {
                return ResourceManager.GetString("ProgressDescription", resourceCulture);
            }
        }
        
        internal static string RequestedAccountAlreadyAdded {
            get {
                return ResourceManager.GetString("RequestedAccountAlreadyAdded", resourceCulture);
            }
        }
        
        internal static string RequestedAccountNotExists {
            get {
                return ResourceManager.GetString("RequestedAccountNotExists", resourceCulture);
            }
        }
        
        internal static string RestartButtonText {
            get {
                return ResourceManager.GetString("RestartButtonText", resourceCulture);
            }
        }
        
        internal static string RestartRequiredText {
            get {
                return ResourceManager.GetString("RestartRequiredText", resourceCulture);
            }
        }
        
        internal static string ShareFileDetail {
            get {
                return ResourceManager.GetString("ShareFileDetail", resourceCulture);
            }
        }
        
        internal static string SharefileMainText {
            get {
                return ResourceManager.GetString("SharefileMainText", resourceCulture);
            }
        }
        
        internal static string StoreExists {
            get {
                return ResourceManager.GetString("StoreExists", resourceCulture);
            }
        }
        
        internal static string TrustButtonText {
            get {
                return ResourceManager.GetString("TrustButtonText", resourceCulture);
            }
        }
        
        internal static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        internal static string UnreachableURL {
            get {
                return ResourceManager.GetString("UnreachableURL", resourceCulture);
            }
        }
        
        internal static string UpdaterMainText {
            get {
                return ResourceManager.GetString("UpdaterMainText", resourceCulture);
            }
        }
        
        internal static string UpdaterServiceMainText {
            get {
                return ResourceManager.GetString("UpdaterServiceMainText", resourceCulture);
            }
        }
        
        internal static string UrlInvalid {
            get {
                return ResourceManager.GetString("UrlInvalid", resourceCulture);
            }
        }
        
        internal static string VPNDetail {
            get {
                return ResourceManager.GetString("VPNDetail", resourceCulture);
            }
        }
        
        internal static string VPNMainText {
            get {
                return ResourceManager.GetString("VPNMainText", resourceCulture);
            }
        }
        
        internal static string ViewDetail {
            get {
                return ResourceManager.GetString("ViewDetail", resourceCulture);
            }
        }
        
        internal static string tittle {
            get {
                return ResourceManager.GetString("tittle", resourceCulture);
            }
        }
        
        internal static string updateFromCompany {
            get {
                return ResourceManager.GetString("updateFromCompany", resourceCulture);
            }
        }
        
        internal static string updateFromObrotro {
            get {
                return ResourceManager.GetString("updateFromObrotro", resourceCulture);
            }
        }
    }
}
