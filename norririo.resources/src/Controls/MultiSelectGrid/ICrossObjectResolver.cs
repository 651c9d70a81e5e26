/*
 * Contract for resolving an array of objects into one object.
 */
namespace norririo.resources.Controls.MultiSelectGrid
{
    public interface ICrossObjectResolver
    {
        object CrossResolve(object[] cross);
    }
}
