using System.Windows.Controls;

namespace norririo.UI.Execution.ExecutionGrid.HeaderElements
{
    /// <summary>
    /// Interaction logic for ucExecRightHeader.xaml
    /// </summary>
    public partial class ucExecRightHeader : UserControl
    {
        /// <summary>
        /// Captions of the right line's columns.
        /// </summary>
        public ucExecRightHeader()
        {
            InitializeComponent();
        }
    }
}
