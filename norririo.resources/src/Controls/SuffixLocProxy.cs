/*
 * Localization proxy that builds its resource key from the bound Source value, optionally prefixed
 * with the value's type name and suffixed with Suffix. The built key is handed to a private
 * LocExtension whose output is bound to this object's Result property. Changing Suffix recomputes
 * the key.
 */
using System.ComponentModel;
using System.Windows;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace norririo.resources.Controls
{
    public class SuffixLocProxy : LocProxy
    {
        public static readonly DependencyProperty SuffixProperty = DependencyProperty.Register(
            "Suffix", typeof(string), typeof(SuffixLocProxy),
            new PropertyMetadata(PropertiesChanged));

        private readonly LocExtension ext;

        public SuffixLocProxy()
        {
            ext = new LocExtension();
            // Binds the extension's localized output to this instance's Result property, so each
            // key change updates Result.
            ext.SetBinding(this, GetType().GetProperty("Result"));
        }

        [Category("Common")]
        public string Suffix
        {
            get { return (string)GetValue(SuffixProperty); }
            set { SetValue(SuffixProperty, value); }
        }

        private static void PropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Calls the virtual method through the base type, so this class's override runs.
            var lp = d as LocProxy;
            if (lp != null) lp.OnPropertiesChanged();
        }

        public override void OnPropertiesChanged()
        {
            var src = Source;

            if (src != null)
            {
                var key = src.ToString();
                // For example, Source Color.Red with PrependType set and Separator "_" gives
                // "Color_Red". A Suffix of "Tip" then makes it "Color_Red_Tip".
                if (PrependType)
                    key = src.GetType().Name + Separator + key;
                if (!string.IsNullOrEmpty(Suffix))
                    key += Separator + Suffix;

                // When Source is null the previous key stays in effect.
                ext.Key = key;
            }
        }
    }
}
