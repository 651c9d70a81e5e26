#region

using System.Windows;
using System.Windows.Controls;
using norririo.cls;
using norririo.competitiondata.dm;
using norririo.tafcomponents;
using norririo.tafcomponents.liveserver;
using norririo.UI.tajobs;
using OleDbConnection = System.Data.OleDb.OleDbConnection;

#endregion

namespace norririo.UI {
    /// <summary>Interaction logic for ucLiveserver.xaml</summary>
    public partial class ucLiveserver : ucNorririoBase {
        /// <summary>
        /// Performs no setup of its own; any initialisation comes only from the ucNorririoBase
        /// constructor.
        /// </summary>
        public ucLiveserver() {
        }
    }
}
