/*
 * Names license states; None, listed first, is the zero default value.
 */
namespace norririo.resources {
    public enum LicenseState { None, Invalid, Expired, ModuleMissing, Valid, NotAuthorized }
}
