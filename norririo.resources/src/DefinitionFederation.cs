/*
 * Federation selector; International is 0 and the default, and inserting a member renumbers every
 * member after it.
 */
namespace norririo.resources
{
    public enum DefinitionFederation
    {
        International,
        Germany,
        Austria,
        Luxembourg,
        Switzerland,
        Sweden,
        Norway,
        Netherlands,
        India,
        SwissPara,
        BelgiumFrancophone
    }
}
