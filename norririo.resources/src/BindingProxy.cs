using System.Windows;

namespace norririo.resources
{
    /// <summary>
    /// Carries a bound value (Data) to places outside the element tree, such as a converter
    /// parameter; as a Freezable it takes part in binding even without a visual parent.
    /// </summary>
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
