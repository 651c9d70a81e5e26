using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Entries.Squads
{
    /// <summary>
    /// Interaction logic for ucSquadsManagement.xaml
    /// </summary>
    public partial class ucSquadsManagement : ucNorririoBase
    {
        /// <summary>
        /// Hosts an empty grid and has no logic of its own.
        /// </summary>
        public ucSquadsManagement()
        {
            InitializeComponent();
        }
    }
}
