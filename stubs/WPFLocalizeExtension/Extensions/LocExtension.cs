// Stand-in for WPFLocalizeExtension's LocExtension (not served): the {lex:Loc key} /
// {LocExtension TextRef=key} markup extension, SetBinding onto a property, and the static
// GetLocalizedValue<T> lookups the code calls. A key that no resx holds shows as the key itself in
// markup and bindings, and comes back as null (default(T)) from GetLocalizedValue.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Providers;

namespace WPFLocalizeExtension.Extensions
{
    [MarkupExtensionReturnType(typeof(object))]
    public class LocExtension : MarkupExtension
    {
        private string key;
        private object target;
        private object targetProperty;

        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            this.key = key;
        }

        /// <summary>The resource key: "assembly:dictionary:key", "dictionary:key" or a bare key.</summary>
        [ConstructorArgument("key")]
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                UpdateTarget();
            }
        }

        /// <summary>The key under the name the LiveBoard XAML gives it.</summary>
        public string TextRef
        {
            get { return Key; }
            set { Key = value; }
        }

        /// <summary>Writes the localized value into the property (a PropertyInfo or DependencyProperty) of target, now and on every key change.</summary>
        public void SetBinding(object target, object targetProperty)
        {
            this.target = target;
            this.targetProperty = targetProperty;
            UpdateTarget();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var provideValueTarget = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            var targetObject = provideValueTarget?.TargetObject;

            // Inside a template the extension is handed back, so that each instance of the
            // template asks again with its own element.
            if (targetObject != null && targetObject.GetType().FullName == "System.Windows.SharedDp")
                return this;

            var dependencyObject = targetObject as DependencyObject;
            var dependencyProperty = provideValueTarget?.TargetProperty as DependencyProperty;
            var value = ResxLocalizationProvider.GetLocalizedObject(key, dependencyObject, LocalizeDictionary.Instance.SpecificCulture) ?? key;

            // The default dictionary set on an ancestor is only inherited once the element is in
            // its tree: look again when it has loaded.
            if (dependencyObject is FrameworkElement element && dependencyProperty != null && !element.IsLoaded)
            {
                RoutedEventHandler onLoaded = null;
                onLoaded = (s, e) =>
                {
                    element.Loaded -= onLoaded;
                    SetBinding(element, dependencyProperty);
                };
                element.Loaded += onLoaded;
            }

            var propertyType = dependencyProperty?.PropertyType ?? (provideValueTarget?.TargetProperty as PropertyInfo)?.PropertyType;
            return Fit(value, propertyType);
        }

        private void UpdateTarget()
        {
            if (key == null || target == null || targetProperty == null)
                return;

            var value = ResxLocalizationProvider.GetLocalizedObject(key, target as DependencyObject, LocalizeDictionary.Instance.SpecificCulture) ?? key;
            if (targetProperty is DependencyProperty dependencyProperty && target is DependencyObject dependencyObject)
                dependencyObject.SetValue(dependencyProperty, Fit(value, dependencyProperty.PropertyType));
            else if (targetProperty is PropertyInfo propertyInfo)
                propertyInfo.SetValue(target, Fit(value, propertyInfo.PropertyType), null);
        }

        private static object Fit(object value, Type type)
        {
            if (value == null || type == null || type.IsInstanceOfType(value))
                return value;
            return type == typeof(string) ? value.ToString() : value;
        }

        public static TValue GetLocalizedValue<TValue>(string key)
        {
            return GetLocalizedValue<TValue>(key, LocalizeDictionary.Instance.SpecificCulture, null, null, null);
        }

        public static TValue GetLocalizedValue<TValue>(string key, IValueConverter converter, object converterParameter)
        {
            return GetLocalizedValue<TValue>(key, LocalizeDictionary.Instance.SpecificCulture, null, converter, converterParameter);
        }

        public static TValue GetLocalizedValue<TValue>(string key, CultureInfo targetCulture, DependencyObject target, IValueConverter converter, object converterParameter)
        {
            var culture = targetCulture ?? LocalizeDictionary.Instance.SpecificCulture;
            object value = ResxLocalizationProvider.GetLocalizedObject(key, target, culture);
            if (converter != null)
                value = converter.Convert(value, typeof(TValue), converterParameter, culture);

            if (value is TValue typed)
                return typed;
            if (value != null && typeof(TValue) == typeof(string))
                return (TValue)(object)value.ToString();
            return default(TValue);
        }
    }
}
