/*
 * Delegate taking status text and an optional percent that defaults to minus one.
 */
namespace norririo.resources.Helper
{
    public delegate void setStatusDelegate(string text, int percent = -1);
}
