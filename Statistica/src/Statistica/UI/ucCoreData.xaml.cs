using Newtonsoft.Json;
using Statistica.Datamodel;
using System.Windows;
using System.Windows.Controls;
using norririo;
using norririo.Properties;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using UserControl = System.Windows.Controls.UserControl;

namespace Statistica.UI
{
    /// <summary>
    /// Interaction logic for ucCoreData.xaml
    /// </summary>
    public partial class ucCoreData : ucPerformanceBase
    {
        /// <summary>
        /// Adds nothing to its base class; the markup hosts the core-data panels as tabs.
        /// </summary>
        public ucCoreData()
        {
            this.InitializeComponent();
        }
    }
}
