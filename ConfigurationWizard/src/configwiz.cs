namespace ConfigurationWizard
{
    using System;
    using System.Security.Cryptography;
    using System.Windows.Forms;

    /// <summary>
    /// WizardButtonState enumeration
    /// </summary>
    [Flags]
    public enum WizardButtonState
    {
        /// <summary>
        /// Enabled
        /// </summary>
        Enabled = 0x1,

        /// <summary>
        /// Visible
        /// </summary>
        Visible = 0x2
    };

    /// <summary>
    /// WizardImagePosition enumeration
    /// </summary>
    public enum WizardImagePosition
    {
        /// <summary>
        /// Left
        /// </summary>
        Left,

        /// <summary>
        /// Center
        /// </summary>
        Center,

        /// <summary>
        /// Right
        /// </summary>
        Right,

        /// <summary>
        /// Top
        /// </summary>
        Top,

        /// <summary>
        /// Middle
        /// </summary>
        Middle,

        /// <summary>
        /// Bottom
        /// </summary>
        Bottom
    };

    /// <summary>
    /// WizardPageType
    /// </summary>
    public enum WizardPageType
    {
        /// <summary>
        /// Installer
        /// </summary>
        Installer,

        /// <summary>
        /// Start Page
        /// </summary>
        Start,

        /// <summary>
        /// Account Page
        /// </summary>
        AccountInfo,

        /// <summary>
        /// Confirmation Page
        /// </summary>
        Confirmation,

        /// <summary>
        /// Progress Page
        /// </summary>
        Progress,

        /// <summary>
        /// Finish Page
        /// </summary>
        Finish
    };

    /// <summary>
    /// Says which of two text boxes has the input focus or selection; None means neither of them
    /// does.
    /// </summary>
    public enum SelectedTextBox
    {
        None,

        First,

        Second
    };

    /// <summary>
    /// The setup method the user chose. StoreURLWithoutCertValidation is a separate value from
    /// StoreURL, so the path that skips certificate checks has to be chosen on purpose.
    /// </summary>
    public enum configType
    {
        None,
        EmailDiscovery,
        StoreURL,
        ConfigFile,
        StoreURLWithoutCertValidation
    };

    /// <summary>
    /// Result codes the setup can report. SUCCESS is pinned to 0 and the rest count up from it, so
    /// inserting a value shifts every later code.
    /// </summary>
    enum ErrorStatus
    {
        SUCCESS = 0,
        INVALIDSCHEMA,
        ACCOUNTEXISTS,
        AUTHCANCELLEDBYUSER,
        EMAILDISCOVERYFAILURE,
        NOACCOUNTAVAILABLE,
        REQUESTEDACCOUNTNOTAVAILABLE,
        UNKNOWNERROR,
        CERTIFICATIONFAILURE,
        URLISNOTREACHABLE,
        STOREALREADYEXISTS,
        /// <summary>
        /// STOREURLSUCCESS is a success result that is not SUCCESS, so a check for success must
        /// test both values.
        /// </summary>
        STOREURLSUCCESS,
        REQUESTEDACCOUNTALREADYEXISTS,
        URLINVALID,
        /// <summary>
        /// Reported instead of a plain failure when a certificate warning should be shown to the
        /// user.
        /// </summary>
        SHOWCERTWARNING
    };

    /// <summary>
    /// Enum used to indicate the step that was taken 
    /// when leaving the page
    /// </summary>
    public enum WizardStepType
    {
        /// <summary>
        /// No step
        /// </summary>
        None,

        /// <summary>
        /// Previous button
        /// </summary>
        Previous,

        /// <summary>
        /// Next button
        /// </summary>
        Next,

        /// <summary>
        /// Finish button
        /// </summary>
        Finished
    };
}
