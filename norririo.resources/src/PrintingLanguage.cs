/*
 * Printout languages numbered differently from UiLanguage, so casting between them by number mixes
 * languages: 3 is Swedish here but French there.
 */
namespace norririo.resources
{
    public enum PrintingLanguage
    {
        German,
        English,
        SwissGerman,
        Swedish,
        French,
        Italian,
        Norwegian,
        Dutch,
        Russian,
        Slovenian,
        Croatian
    }
}
