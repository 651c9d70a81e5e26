/*
 * Callroom scheduler themes, numbered explicitly with None as 0.
 */
namespace norririo.competition.ExternalInterfaces.CallroomScheduler
{
    public enum ThemeEnum
    {
        None = 0,
        EA = 1,
        Dradetra = 2
    }
}
