/*
 * Lists the card kinds a feed can show for an entry, with None as zero.
 */
namespace norririo.liveboard
{
    public enum CardType
    {
        None = 0,
        Green = 1,
        Yellow = 2,
        Red = 3,
        YellowRed = 4,
        FalseStart = 5,
    }
}
