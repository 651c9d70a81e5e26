/*
 * Change state: Original (default 0), Modified or Custom.
 */
namespace norririo.resources.Enums
{
    public enum ChangeState
    {
        Original,
        Modified,
        Custom
    }
}
