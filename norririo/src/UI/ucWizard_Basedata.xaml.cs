/*
 * Base-data step of the wizard: it lets the user save a new .sdf file and opens it through
 * App.OpenDataBase, and it never blocks moving on.
 */
using System.Windows;
using norririo.UI.Wizard;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucWizard_Basedata.xaml
    /// </summary>
    public partial class ucWizard_Basedata : WizardPage
    {
        public ucWizard_Basedata()
        {
            InitializeComponent();
        }

        public override bool isNextAllowed()
        {
            return true;
        }

        private void Btn_newDatabase_OnClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "sdf Files (*.sdf)|*.sdf";
            // Cancelling the dialog leaves the open database unchanged.
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            App.OpenDataBase(dlg.FileName);
        }
    }
}
