// Stand-in for WPFLocalizeExtension's LocProxy (not served): an invisible element whose Result is
// the localized text of Source, keyed "[TypeName + Separator] + Source".
using System.Windows;
using WPFLocalizeExtension.Extensions;

namespace WPFLocalizeExtension.Engine
{
    public class LocProxy : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(object), typeof(LocProxy), new PropertyMetadata(PropertiesChanged));

        public static readonly DependencyProperty PrependTypeProperty = DependencyProperty.Register(
            "PrependType", typeof(bool), typeof(LocProxy), new PropertyMetadata(false, PropertiesChanged));

        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.Register(
            "Separator", typeof(string), typeof(LocProxy), new PropertyMetadata("_", PropertiesChanged));

        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            "Result", typeof(string), typeof(LocProxy), new PropertyMetadata(null));

        private readonly LocExtension ext;

        public LocProxy()
        {
            ext = new LocExtension();
            ext.SetBinding(this, ResultProperty);
        }

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool PrependType
        {
            get { return (bool)GetValue(PrependTypeProperty); }
            set { SetValue(PrependTypeProperty, value); }
        }

        public string Separator
        {
            get { return (string)GetValue(SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }

        public string Result
        {
            get { return (string)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        private static void PropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LocProxy)?.OnPropertiesChanged();
        }

        public virtual void OnPropertiesChanged()
        {
            var src = Source;
            if (src == null)
                return;

            var key = src.ToString();
            if (PrependType)
                key = src.GetType().Name + Separator + key;
            ext.Key = key;
        }
    }
}
