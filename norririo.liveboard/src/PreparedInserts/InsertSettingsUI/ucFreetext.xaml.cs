/*
 * Settings control for a Freetext insert: the markup loaded by InitializeComponent works on the
 * Insert dependency property, and FocusNameInput selects and focuses the txtName box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucFreetext.xaml
    /// </summary>
    public partial class ucFreetext : PreparedInsertUserControl
    {
        /// <summary>
        /// Casts Application.Current on every read, so it throws InvalidCastException if the
        /// running application is not an App.
        /// </summary>
        new public App app
        {
            get
            {
                return (App)System.Windows.Application.Current;
            }
        }
        public ucFreetext()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(Freetext), typeof(ucFreetext), new PropertyMetadata(null));

        public Freetext Insert
        {
            get { return (Freetext)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }


        /// <summary>
        /// Selecting all text first means typing after focus replaces the current name.
        /// </summary>
        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
