using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace norririo.resources.Controls
{
    /// <summary>
    /// Drop-down listing the values of the enum given in Type. Subclasses filter the values
    /// through IsValueAllowed or build the list themselves in SetType.
    /// </summary>
    public class EnumComboBox : ComboBox
    {
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(Type), typeof(EnumComboBox),
                new PropertyMetadata(null, TypeChanged));

        public Type Type
        {
            get { return (Type)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        private static void TypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EnumComboBox ecb && e.NewValue is Type type)
            {
                ecb.SetType(type);
            }
        }

        /// <summary>
        /// Rebuilds the items from the current Type; nothing happens while Type is null.
        /// </summary>
        public void RefreshItems()
        {
            if (Type != null) SetType(Type);
        }

        public virtual void SetType(Type type)
        {
            if (type == null || !type.IsEnum) return;
            ItemsSource = Enum.GetValues(type).Cast<object>().Where(IsValueAllowed).ToList();
        }

        protected virtual bool IsValueAllowed(object value)
        {
            return true;
        }
    }
}
