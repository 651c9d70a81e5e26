using System.Windows.Controls;

namespace norririo.UI.Execution.ExecutionGrid.HeaderElements
{
    /// <summary>
    /// Interaction logic for ucExecLeftHeader.xaml
    /// </summary>
    public partial class ucExecLeftHeader : UserControl
    {
        /// <summary>
        /// Has no content of its own.
        /// </summary>
        public ucExecLeftHeader()
        {
            InitializeComponent();
        }
    }
}
