/*
 * Decides whether a tenant counts as native: a nullable tenant with no value never does, and
 * otherwise only FLA, GARNEMEX, ATF and KNAU qualify.
 */
namespace norririo.resources
{
  public static class TenantHelper
  {
    public static bool IsNativeTenant(this TenantIdentifier? ti)
    {
      if (ti.HasValue)
        return ti.Value.IsNativeTenant();
      return false;
    }

    public static bool IsNativeTenant(this TenantIdentifier ti)
    {
      return ti == TenantIdentifier.FLA || ti == TenantIdentifier.GARNEMEX || ti == TenantIdentifier.ATF || ti == TenantIdentifier.KNAU;
    }
  }
}
