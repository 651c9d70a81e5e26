/*
 * Chooses the item template for a multi-select combo box by the runtime type of a Node's Data.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.resources.Controls
{
    internal class MultiSelectComboBoxDtSelector : DataTemplateSelector
    {
        public DataTemplate LanguageTemplate { get; set; }
        public DataTemplate ObjectTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item,
            DependencyObject container)
        {
            // Strings, enums and items that are not a Node all get LanguageTemplate; every other
            // Node payload gets ObjectTemplate.
            if ( item is Node node )
            {
                if ( node.Data is string )
                    return LanguageTemplate;

                if ( node.Data.GetType().IsEnum )
                    return LanguageTemplate;

                return ObjectTemplate;
            }

            return LanguageTemplate;
        }
    }
}
