/*
 * Interface for entities that carry a settable integer short ID.
 */
namespace norririo.competition
{
    public interface IShortIdEntity
    {
        int ShortID { get; set; }
    }
}
