/*
 * Gives a control derived from ucNorririoBase a single entry and a header flag. Both are
 * dependency properties, so callers can set them through bindings or styles as well as from code.
 */
using System.Windows;
using System.Windows.Controls;
using norririo;
using norririo.resources.Controls;

namespace norririo.UI.Entries
{
    public partial class ucExecutionInfo : ucNorririoBase
    {
        public norririo.competition.SingleEntry SingleEntry
        {
            get { return (norririo.competition.SingleEntry)GetValue(SingleEntryProperty); }
            set { SetValue(SingleEntryProperty, value); }
        }
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }
        public static readonly DependencyProperty SingleEntryProperty =
            DependencyProperty.Register("SingleEntry", typeof(norririo.competition.SingleEntry), typeof(ucExecutionInfo),
            new PropertyMetadata(null));
        /// <summary>
        /// Defaults to false, so the header stays off unless a caller sets it.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyProperty.Register("ShowHeader", typeof(bool), typeof(ucExecutionInfo),
            new PropertyMetadata(false));

        public ucExecutionInfo()
        {
            // Builds the element tree declared in the control's markup, using the method WPF
            // generates for this partial class.
            InitializeComponent();
        }
    }
}
