/*
 * UI languages with explicit values 0 to 9, numbered independently of PrintingLanguage.
 */
namespace norririo.resources
{
    public enum UiLanguage
    {
        German = 0,
        English = 1,
        SwissGerman = 2,
        French = 3,
        Italian = 4,
        Norwegian = 5,
        Dutch = 6,
        Russian = 7,
        Swedish = 8,
        Slovenian = 9
    }
}
