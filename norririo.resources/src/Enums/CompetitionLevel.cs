/*
 * Competition levels, each tagged with a LicenseDecorator naming the NorririoModule values it
 * belongs to. Values are implicit: Club_Meeting is 0, World_Championship 15, C_Meeting 16 up to
 * AthleticsCup 25, and Other 26, so inserting a member shifts every member after it. The first
 * sixteen members list Crm, Gsm and Vmm, the later ones only LajTrainer.
 */
using norririo.torrazo;
using norririo.resources.Internationalization;

namespace norririo.resources.Enums
{
    public enum CompetitionLevel
    {
        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Club_Meeting,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Club_Championship,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Area_Meeting,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Area_Championship,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        District_Meeting,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        District_Championship,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Regional_Meeting,

        /// <summary>
        /// Also lists LajTrainer, as National_Championship does, so this level belongs to both
        /// module groups.
        /// </summary>
        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm, NorririoModule.LajTrainer)]
        Regional_Championship,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Multi_Regional_Meeting,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Multi_Regional_Championchip,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        National_Meeting,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm, NorririoModule.LajTrainer)]
        National_Championship,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        Areal_Championship,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        International_Meeting,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        International_Championship,

        [LicenseDecorator(NorririoModule.Crm, NorririoModule.Gsm, NorririoModule.Vmm)]
        World_Championship,

        /// <summary>
        /// From here on only LajTrainer is listed; implicit values continue at 16.
        /// </summary>
        [LicenseDecorator(NorririoModule.LajTrainer)]
        C_Meeting,

        [LicenseDecorator(NorririoModule.LajTrainer)]
        B_Meeting,

        [LicenseDecorator(NorririoModule.LajTrainer)]
        A_Meeting,

        [LicenseDecorator(NorririoModule.LajTrainer)]
        National_Championship_Indoor,

        [LicenseDecorator(NorririoModule.LajTrainer)]
        Canton_Championship,
        [LicenseDecorator(NorririoModule.LajTrainer)]
        SVM,
        [LicenseDecorator(NorririoModule.LajTrainer)]
        UBS_Kids_Cup,
        [LicenseDecorator(NorririoModule.LajTrainer)]
        Swiss_Athletics_Sprint,
        [LicenseDecorator(NorririoModule.LajTrainer)]
        Mille_Gruyere,
        [LicenseDecorator(NorririoModule.LajTrainer)]
        AthleticsCup,

        /// <summary>
        /// The only member without a LicenseDecorator, so it names no module; value 26.
        /// </summary>
        Other
    }
}
