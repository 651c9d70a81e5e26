// Stand-in for WPFLocalizeExtension's WPFLocalizeExtension.Deprecated.Engine.LocProxy (not served):
// the name under which three XAML files use the LocProxy of the Engine namespace.
namespace WPFLocalizeExtension.Deprecated.Engine
{
    public class LocProxy : WPFLocalizeExtension.Engine.LocProxy
    {
    }
}
