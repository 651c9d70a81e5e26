/*
 * Declares a parameterless, void delegate type named for initialization finishing.
 */
namespace RegistrationManager
{
    public delegate void InitializationFinishedDelegate();
}
