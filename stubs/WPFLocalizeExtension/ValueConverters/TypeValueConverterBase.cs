// Stand-in for WPFLocalizeExtension's TypeValueConverterBase (not served): the base class of the
// program's PrependTypeWithSuffixConverter, which brings its own conversion.
namespace WPFLocalizeExtension.ValueConverters
{
    public abstract class TypeValueConverterBase
    {
    }
}
