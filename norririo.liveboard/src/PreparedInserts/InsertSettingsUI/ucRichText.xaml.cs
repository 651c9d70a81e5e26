/*
 * Settings control for a RichText insert, exposing it through the Insert dependency property and
 * focusing the selected txtName text on request.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucRichText.xaml
    /// </summary>
    public partial class ucRichText : PreparedInsertUserControl
    {
        public ucRichText()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(RichText), typeof(ucRichText), new PropertyMetadata(null));

        public RichText Insert
        {
            get { return (RichText)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }


        /// <summary>
        /// Overrides the empty base method; with all text selected, the first keystroke replaces
        /// the name.
        /// </summary>
        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
