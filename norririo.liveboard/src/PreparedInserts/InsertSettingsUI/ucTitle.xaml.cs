/*
 * Settings control for a Title insert, holding it in the Insert dependency property and selecting
 * and focusing txtName in FocusNameInput.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using norririo.liveboard.PreparedInserts.Inserts;

namespace norririo.liveboard.PreparedInserts.InsertSettingsUI
{
    /// <summary>
    /// Interaction logic for ucTitle.xaml
    /// </summary>
    public partial class ucTitle : PreparedInsertUserControl
    {
        /// <summary>
        /// Declared with new, so it hides any inherited app member; it casts Application.Current on
        /// each read and throws InvalidCastException when that is not an App.
        /// </summary>
        new public App app
        {
            get
            {
                return (App)System.Windows.Application.Current;
            }
        }

        public ucTitle()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty InsertProperty =
            DependencyProperty.Register("Insert", typeof(Title), typeof(ucTitle), new PropertyMetadata(null));

        public Title Insert
        {
            get { return (Title)GetValue(InsertProperty); }
            set { SetValue(InsertProperty, value); }
        }

        public override void FocusNameInput()
        {
            txtName.SelectAll();
            txtName.Focus();
        }
    }
}
