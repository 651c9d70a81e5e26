/*
 * Code-behind for the settings panel of a Video insert. The Insert dependency property carries the
 * edited Video, and FocusNameInput lets the caller move the keyboard straight to the name field.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucVideo.xaml
    /// </summary>
    public partial class ucVideo : PreparedInsertUserControl
    {
        /// <summary>
        /// Registered as a dependency property so bindings can set and track it; it is null until a
        /// Video is assigned.
        /// </summary>
        public static readonly DependencyProperty InsertProperty = DependencyProperty.Register("Insert", typeof(Video), typeof(ucVideo), new PropertyMetadata(null));

        public Video Insert
        {
            get { return (Video)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        public ucVideo()
        {
            InitializeComponent();
        }

        public override void FocusNameInput()
        {
            // Selecting the text before focusing means the first keystroke replaces the existing
            // name.
            txtName.SelectAll();
            txtName.Focus();
        }

    }
}
