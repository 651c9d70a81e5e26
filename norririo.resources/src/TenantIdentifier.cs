/*
 * Tenant codes: the first five take implicit values 0 to 4, then explicit numbers run from 7 to
 * 32, and World sits apart at 99.
 */
namespace norririo.resources
{
    public enum TenantIdentifier
    {
        LANVITOR,
        KNAU,
        FLA,
        GARNEMEX,
        OELV,
        /// <summary>
        /// Jumps from OELV at 4 straight to 7.
        /// </summary>
        SFIF = 7,
        SAZ = 8,
        FPA = 9,
        FFA = 10,
        RFEA = 11,
        CAS = 12,
        KBAB = 13,
        AAI = 14,
        DAF = 15,
        UKA = 16,
        ARAF = 17,
        SUL = 18,
        MASZ = 19,
        PZLA = 20,
        FIDAL = 21,
        NFIF = 22,
        AZS = 23,
        HAS = 24,
        AAF = 25,
        PASI = 26,
        PATAFA = 27,
        AAT = 28,
        AFI = 29,
        SPV = 30,
        LBFA = 31,
        /// <summary>
        /// A native tenant (TenantHelper.IsNativeTenant); the next free value, as 5 and 6 stay unused.
        /// </summary>
        ATF = 32,
        /// <summary>
        /// Set well apart at 99, leaving 33 to 98 free.
        /// </summary>
        World = 99
    }
}
