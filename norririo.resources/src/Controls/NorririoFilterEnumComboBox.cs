/*
 * Works like the plain enum combo box, listing the browsable, licensed constants of an enum type.
 * It also removes every constant whose field name appears in FilterString. Changing FilterString
 * rebuilds the items for the current Type, so the filter can be bound or set after the type.
 * Failures while reading the license or checking a value's modules are swallowed, and a failure
 * while building the list leaves ItemsSource unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using WPFLocalizeExtension.Engine;
using norririo.resources.Internationalization;

namespace norririo.resources.Controls
{
    public class NorririoFilterEnumComboBox : EnumComboBox
    {
        public string FilterString
        {
            get { return (string)GetValue(FilterStringProperty); }
            set { SetValue(FilterStringProperty, value); }
        }

        /// <summary>
        /// PropertiesChanged is registered as the change callback, so every new FilterString value
        /// rebuilds the list.
        /// </summary>
        public static readonly DependencyProperty FilterStringProperty = DependencyProperty.Register(
            "FilterString", typeof(string), typeof(NorririoFilterEnumComboBox),
            new PropertyMetadata(PropertiesChanged));

        private static void PropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Rebuilds with the type already set on the control rather than a new one, so only the
            // filtering changes.
            var cb = d as NorririoFilterEnumComboBox;
            if (cb != null)
                cb.SetType(cb.Type);
        }

        public override void SetType(Type type)
        {
            // Null when no ILicenseHost is available, which leaves module licensing unchecked.
            NorririoLicense License = null;
            try
            {
                var lh = Application.Current as ILicenseHost;
                if (lh != null)
                    License = lh.License;
            }
            catch (Exception)
            {
            }

            try
            {
                var lst = new List<object>();
                var values = Enum.GetValues(type);
                var FieldPropertyArray = type.GetFields();

                // An empty or whitespace FilterString leaves this list empty, so nothing is
                // excluded by name.
                List<string> filter = new List<string>();
                if(!string.IsNullOrWhiteSpace(FilterString))
                    filter = FilterString.Split(new char[] { ',', ';', '|' }).ToList();

                foreach (FieldInfo fia in FieldPropertyArray)
                {
                    if (!fia.IsSpecialName)
                    {
                        var bp = fia.GetCustomAttributes(false).OfType<BrowsableAttribute>().FirstOrDefault();
                        if (bp == null || bp.Browsable == true)
                        {
                            // Exclusion compares the field name, not the display text, so the
                            // filter uses the constant names as written in the enum.
                            if(!filter.Contains(fia.Name))
                            {
                                var value = fia.GetValue(0);

                                try
                                {
                                    var modules = (value as Enum).GetModules();
                                    // Skips the value only when modules are reported, a license
                                    // exists and none of the modules is licensed.
                                    if(modules != null && License != null && !License.IsAnyModuleLicensed(modules.ToList()))
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception) 
                                {
                                }

                                lst.Add(value);
                            }
                        }
                    }
                }
                ItemsSource = lst;
            }
            catch
            {
                //Ignored
            }
        }

    }
}
