#region

using System.Windows;
using System.Windows.Controls;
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
