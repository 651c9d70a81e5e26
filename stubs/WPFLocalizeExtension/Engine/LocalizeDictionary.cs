// Stand-in for WPFLocalizeExtension's LocalizeDictionary (not served): the shared Instance with
// the culture lookups use (SpecificCulture), GetFullyQualifiedResourceKey, and the DesignCulture
// attached property that XAML sets.
using System.Globalization;
using System.Windows;
using WPFLocalizeExtension.Providers;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        public static readonly DependencyProperty DesignCultureProperty = DependencyProperty.RegisterAttached(
            "DesignCulture", typeof(string), typeof(LocalizeDictionary), new PropertyMetadata(null));

        private CultureInfo culture;

        private LocalizeDictionary()
        {
        }

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        /// <summary>The UI culture of the lookups; the thread's UI culture until one is set.</summary>
        public CultureInfo Culture
        {
            get { return culture ?? CultureInfo.CurrentUICulture; }
            set { culture = value; }
        }

        public CultureInfo SpecificCulture
        {
            get
            {
                var current = Culture;
                return current.IsNeutralCulture ? CultureInfo.CreateSpecificCulture(current.Name) : current;
            }
        }

        public static string GetDesignCulture(DependencyObject obj) => (string)obj.GetValue(DesignCultureProperty);
        public static void SetDesignCulture(DependencyObject obj, string value) => obj.SetValue(DesignCultureProperty, value);

        public FQAssemblyDictionaryKey GetFullyQualifiedResourceKey(string key, DependencyObject target)
        {
            return ResxLocalizationProvider.GetFullyQualifiedResourceKey(key, target);
        }
    }
}
