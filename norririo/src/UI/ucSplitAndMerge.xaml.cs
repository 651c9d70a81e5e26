/*
 * Code-behind for a user control whose only work is loading its XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources.Controls;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucSplitAndMerge.xaml
    /// </summary>
    public partial class ucSplitAndMerge : ucNorririoBase
    {
        public ucSplitAndMerge()
        {
            InitializeComponent();
        }
    }
}
