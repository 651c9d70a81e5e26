/*
 * Editor kinds with fixed numbers 0 to 3; Unknown is zero and so the default.
 */
namespace norririo.resources.Enums
{
    public enum EntryEditor
    {
        Unknown = 0,
        NORRIRIO = 1,
        RegistrationManager = 2,
        Online = 3
    }
}
