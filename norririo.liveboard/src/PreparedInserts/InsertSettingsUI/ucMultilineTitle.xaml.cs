/*
 * Settings control for a MultilineTitle insert: Insert carries the object for the markup loaded by
 * InitializeComponent, and FocusNameInput selects all of txtName and focuses it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucMultilineTitle.xaml
    /// </summary>
    public partial class ucMultilineTitle : PreparedInsertUserControl
    {
        public ucMultilineTitle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null by default, so anything reading Insert before it is assigned sees null.
        /// </summary>
        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(MultilineTitle), typeof(ucMultilineTitle), new PropertyMetadata(null));

        public MultilineTitle Insert
        {
            get { return (MultilineTitle)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }


        /// <summary>
        /// Selecting before focusing lets new typing overwrite the whole name.
        /// </summary>
        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
