/*
 * Settings control for a FreetextMultilineTV insert, exposing it through the Insert dependency
 * property for the markup loaded by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucFreetextMultilineTV.xaml
    /// </summary>
    public partial class ucFreetextMultilineTV : PreparedInsertUserControl
    {
        public ucFreetextMultilineTV()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with a null default, so Insert stays null until a caller or binding sets it.
        /// </summary>
        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(FreetextMultilineTV), typeof(ucFreetextMultilineTV), new PropertyMetadata(null));

        public FreetextMultilineTV Insert
        {
            get { return (FreetextMultilineTV)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        /// <summary>
        /// Selects the whole name before focusing so typed input replaces it.
        /// </summary>
        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
