/*
 * Fills the combo box with the values of an enum type through an override of SetType. A value is
 * left out when its field is marked Browsable(false), or when its name appears in FilterString.
 * With CheckLicense on, a value is also left out when its modules are covered neither by the
 * application's license nor by its module checker. ShowEverythingItem puts Filter.Everything at
 * the front. A change to any of the four registered properties rebuilds the list by calling
 * SetType again with the current Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using norririo.torrazo;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Controls;
using norririo.resources.Internationalization;

namespace norririo.resources.Controls
{
    public class FilterEnumComboBox : EnumComboBox
    {
        public static readonly DependencyProperty SortAlphabeticallyProperty =
            DependencyProperty.Register("SortAlphabetically", typeof(bool), typeof(FilterEnumComboBox),
                new PropertyMetadata(false, PropertiesChanged));

        public bool SortAlphabetically
        {
            get { return (bool)GetValue(SortAlphabeticallyProperty); }
            set { SetValue(SortAlphabeticallyProperty, value); }
        }

        public static readonly DependencyProperty ShowEverythingItemProperty =
            DependencyProperty.Register("ShowEverythingItem", typeof(bool), typeof(FilterEnumComboBox),
                new PropertyMetadata(PropertiesChanged));

        public bool ShowEverythingItem
        {
            get { return (bool)GetValue(ShowEverythingItemProperty); }
            set { SetValue(ShowEverythingItemProperty, value); }
        }

        public static readonly DependencyProperty FilterStringProperty =
            DependencyProperty.Register("FilterString", typeof(string), typeof(FilterEnumComboBox),
                new PropertyMetadata(PropertiesChanged));
        
        public string FilterString
        {
            get { return (string)GetValue(FilterStringProperty); }
            set { SetValue(FilterStringProperty, value); }
        }

        public static readonly DependencyProperty CheckLicenseProperty =
            DependencyProperty.Register("CheckLicense", typeof(bool), typeof(FilterEnumComboBox),
                new PropertyMetadata(PropertiesChanged));
        
        public bool CheckLicense
        {
            get { return (bool)GetValue(CheckLicenseProperty); }
            set { SetValue(CheckLicenseProperty, value); }
        }

        /// <summary>
        /// Nothing is rebuilt until a Type has been set. After that, each property change repeats
        /// the whole reflection pass.
        /// </summary>
        private static void PropertiesChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            EnumComboBox ecb = d as EnumComboBox;
            if (ecb == null) return;
            if (ecb.Type == null) return;
            ecb.SetType(ecb.Type);

            
        }

        public override void SetType(Type type)
        {
            // Both license sources come from Application.Current. Either one may be missing, and a
            // failure while reading them leaves both null.
            NorririoLicense norririoLicense = null;
            ILicenseModuleCheck NorririoLicenseChecker = null;
            if (this.CheckLicense)
            {
                try
                {
                    ILicenseHost host = Application.Current as ILicenseHost;
                    if (host != null)
                    {
                        norririoLicense = host.License;
                    }

                    ILicenseModuleCheck checkincense = Application.Current as ILicenseModuleCheck;
                    if (checkincense != null)
                    {
                        NorririoLicenseChecker = checkincense;
                    }
                }
                catch (Exception)
                {
                }

            }
            try
            {
                List<object> filteredValues = new List<object>();

                Array values = Enum.GetValues(type);

                // GetFields also returns the enum's hidden instance field that holds the
                // underlying value. It is marked special-name and skipped below, so only the named
                // constants remain.
                FieldInfo[] fields = type.GetFields();


                List<string> filterStrings = new List<string>();
                // Names are compared exactly, case and spaces included. "Red;Blue|Green" leaves
                // out Red, Blue and Green, but "Red, Blue" leaves out only Red, because the second
                // piece is " Blue".
                if (!String.IsNullOrWhiteSpace(this.FilterString))
                {
                    filterStrings = this.FilterString.Split(new char[] { ',', ';', '|' }).ToList();
                }





                foreach (FieldInfo field in fields)
                {
                    if (field.IsSpecialName)
                    {
                        continue;
                    }
                    BrowsableAttribute attribute = field.GetCustomAttributes(false).OfType<BrowsableAttribute>().FirstOrDefault();
                    // Fields with no Browsable attribute are shown. Only an explicit
                    // Browsable(false) hides one.
                    if (attribute == null || attribute.Browsable)
                    {
                        if (!filterStrings.Contains(field.Name))
                        {
                            // The enum constants are static fields, so the argument passed to
                            // GetValue is ignored.
                            object value = field.GetValue(0);
                            if (this.CheckLicense)
                            {
                                try
                                {
                                    // A value with no modules (null) is always shown. Otherwise it
                                    // needs the license to accept the module list, or failing that
                                    // the checker to accept any one module.
                                    NorririoModule[] norririoModules = ((Enum)value).GetModules();
                                    if (norririoModules != null)
                                    {
                                        bool hasValue = false;
                                        if (norririoLicense != null)
                                        {
                                            if (norririoLicense.IsModuleLicensed(norririoModules))
                                            {
                                                hasValue = true;
                                            }
                                        }
                                        if (!hasValue && NorririoLicenseChecker != null)
                                        {
                                            if (NorririoLicenseChecker.IsAnyModuleLicensed(norririoModules.ToList()))
                                            {
                                                hasValue = true;
                                            }
                                        }
                                        if (!hasValue)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                
                            }
                            // An exception during the license check falls through to here, so that
                            // value is kept rather than dropped.
                            filteredValues.Add(value);
                        }
                    }
                }
                // Filter.Everything heads the list when asked for (no filtering).
                if (this.ShowEverythingItem)
                    filteredValues.Insert(0, Filter.Everything);
                // A new list replaces ItemsSource each time. Any exception before this point
                // leaves the previous items in place.
                this.ItemsSource = filteredValues;
            }
            catch
            {
            }
        }
    }
}
