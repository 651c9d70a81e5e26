/*
 * Derives from EnumComboBox and only loads the content its XAML markup defines.
 */
using System.Windows;
using norririo.resources.Controls;

namespace norririo.UI
{
    public partial class RoundStateComboBox : EnumComboBox
    {
        public RoundStateComboBox()
        {
            InitializeComponent();
        }
    }
}
