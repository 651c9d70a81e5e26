/*
 * Settings control for a FreetextTV insert; the Insert dependency property holds the edited object
 * and FocusNameInput focuses txtName with its text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucFreetextTV.xaml
    /// </summary>
    public partial class ucFreetextTV : PreparedInsertUserControl
    {
        public ucFreetextTV()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Default is null; the property only holds an insert once a caller or binding assigns one.
        /// </summary>
        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(FreetextTV), typeof(ucFreetextTV), new PropertyMetadata(null));

        public FreetextTV Insert
        {
            get { return (FreetextTV)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }


        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
