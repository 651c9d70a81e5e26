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
        /// Date part only. Throws InvalidOperationException when no date has been picked, so read
        /// it only after a date is chosen.
        /// </summary>
        public DateTime StartDate => this.dpFrom.SelectedDate.Value.Date;

        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }
    }
}
