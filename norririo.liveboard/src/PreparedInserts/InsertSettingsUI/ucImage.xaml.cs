/*
 * Settings control for an Image insert, holding it in the Insert dependency property and
 * overriding FocusNameInput to select and focus txtName.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucImage.xaml
    /// </summary>
    public partial class ucImage : PreparedInsertUserControl
    {
        public ucImage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The insert type is fully qualified because both System.Windows.Controls and the Inserts
        /// namespace are imported and each has an Image type.
        /// </summary>
        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(norririo.liveboard.PreparedInserts.Inserts.Image), typeof(ucImage), new PropertyMetadata(null));

        public norririo.liveboard.PreparedInserts.Inserts.Image Insert
        {
            get { return (norririo.liveboard.PreparedInserts.Inserts.Image)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }


        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
