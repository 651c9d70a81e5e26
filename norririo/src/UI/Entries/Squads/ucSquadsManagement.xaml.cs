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
        /// Hosts the squads (ucSquads) and the squad entries (ucSquadEntries) as two tabs.
        /// </summary>
        public ucSquadsManagement()
        {
            InitializeComponent();
        }
    }
}
