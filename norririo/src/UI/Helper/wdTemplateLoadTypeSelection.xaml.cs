using System;
using System.ComponentModel;
using System.Windows;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Helper
{
    public partial class wdTemplateLoadTypeSelection : Window
    {
        public wdTemplateLoadTypeSelection()
        {
            this.InitializeComponent();
        }

        private bool wasSubmitted = false;

        /// <summary>
        /// Date part only; the dialog closes with OK only once a mode and a date are chosen.
        /// </summary>
        public DateTime StartDate => this.dpFrom.SelectedDate.Value.Date;

        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            if (this.cmb_Dropdown.SelectedItem == null || this.dpFrom.SelectedDate == null) return;
            this.DialogResult = true;
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }
    }
}
