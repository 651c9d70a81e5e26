/*
 * Fills the combo box with the constants of an enum type. It leaves out fields marked
 * non-browsable and values whose modules the application's license does not cover. The license
 * comes from the current Application when it implements ILicenseHost. Without a license host,
 * every browsable value is listed.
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
    public class NorririoEnumComboBox : EnumComboBox
    {
        public override void SetType(Type type)
        {
            // Stays null when there is no license host or reading it throws, and a null license
            // turns the module check below off.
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

                foreach (FieldInfo fia in FieldPropertyArray)
                {
                    // Skips the enum's value__ instance field, which is marked as a special name,
                    // so only the named constants remain.
                    if (!fia.IsSpecialName)
                    {
                        var bp = fia.GetCustomAttributes(false).OfType<BrowsableAttribute>().FirstOrDefault();
                        if (bp == null || bp.Browsable == true)
                        {
                            // Enum constants are static fields, so the object argument is ignored
                            // and the boxed enum value comes back.
                            var value = fia.GetValue(0);

                            try
                            {
                                // A value is dropped only when it reports modules, a license
                                // exists and none of those modules is licensed; if this check
                                // throws, the value is kept.
                                var modules = (value as Enum).GetModules();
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
                // The list replaces ItemsSource in one step; an exception anywhere above leaves
                // the previous items in place.
                ItemsSource = lst;
            }
            catch
            {
                //Ignored
            }

        }
    }
}
