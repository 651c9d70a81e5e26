namespace norririo.resources
{
    /// <summary>
    /// Exposes the current NorririoLicense to consumers.
    /// </summary>
    public interface ILicenseHost
    {
        NorririoLicense License { get; }
    }
}
