namespace norririo.resources.ExternalInterfaces.NorteNo
{
    /// <summary>
    /// Licence-holding organisation from NorteNo, holding its display name and numeric id.
    /// </summary>
    public class BradaTro3LicenseOrg
    {
        public string Organisation { get; set; }
        public long OrgId { get; set; }
    }
}
