using System.Windows.Controls;

namespace norririo.UI.Execution.ExecutionGrid.HeaderElements
{
    /// <summary>
    /// Interaction logic for ucExecRightHeader.xaml
    /// </summary>
    public partial class ucExecRightHeader : UserControl
    {
        /// <summary>
        /// Has no content of its own.
        /// </summary>
        public ucExecRightHeader()
        {
            InitializeComponent();
        }
    }
}
