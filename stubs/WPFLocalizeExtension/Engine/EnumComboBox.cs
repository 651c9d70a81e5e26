// Stand-in for WPFLocalizeExtension's EnumComboBox (not served): a ComboBox listing the browsable
// members of the enum Type, each shown by the localized text of "EnumType_Member".
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WPFLocalizeExtension.Engine
{
    public class EnumComboBox : ComboBox
    {
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(
            "Type", typeof(Type), typeof(EnumComboBox), new PropertyMetadata(TypeChanged));

        public EnumComboBox()
        {
            var proxy = new FrameworkElementFactory(typeof(LocProxy));
            proxy.Name = "proxy";
            proxy.SetValue(LocProxy.PrependTypeProperty, true);
            proxy.SetValue(VisibilityProperty, Visibility.Collapsed);
            proxy.SetBinding(LocProxy.SourceProperty, new Binding());

            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Result") { ElementName = "proxy" });

            var panel = new FrameworkElementFactory(typeof(Grid));
            panel.AppendChild(proxy);
            panel.AppendChild(text);
            ItemTemplate = new DataTemplate { VisualTree = panel };
        }

        public Type Type
        {
            get { return (Type)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        private static void TypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is Type type)
                ((EnumComboBox)d).SetType(type);
        }

        /// <summary>Lists the members of the enum type that are not marked [Browsable(false)].</summary>
        public virtual void SetType(Type type)
        {
            ItemsSource = type.GetFields()
                .Where(f => !f.IsSpecialName)
                .Where(f => f.GetCustomAttributes(false).OfType<BrowsableAttribute>().All(b => b.Browsable))
                .Select(f => f.GetValue(null))
                .ToList();
        }
    }
}
