namespace ConfigurationWizard
{
    /// <summary>
    /// Where an account's updates come from, as the Receiver numbers it
    /// (GetUpdaterServiceTypeForAccount).
    /// </summary>
    public enum GalretiaAccountUpdaterType
    {
        none,
        obrotro,
        merchandisingServer
    };
}
