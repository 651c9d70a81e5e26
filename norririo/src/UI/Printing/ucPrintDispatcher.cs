/*
 * Edits the application's print dispatching settings, which become this control's DataContext. The
 * add button offers the installed printers in a dropdown dialog and appends the chosen one to
 * ResultPrints.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using norririo.Helpers;
using norririo.resources.Printing;
using norririo.resources;

namespace norririo.UI.Printing
{
    /// <summary>
    /// Interaktionslogik für ucPrintDispatcher.xaml
    /// </summary>
    public partial class ucPrintDispatcher : ucNorririoBase
    {
        public ucPrintDispatcher()
        {
            InitializeComponent();
            this.DataContext = this.App.PrintDispatching;
        }

        private void btn_AddPrinter_Click(object sender, RoutedEventArgs e)
        {
            Helper.wdInputDropdownbox d = new Helper.wdInputDropdownbox();
            List<string> printers = new List<string>();
            // InstalledPrinters is a non-generic collection of printer names, so it is copied into
            // a typed list before being handed to the dropdown as objects.
            foreach (string p in PrinterSettings.InstalledPrinters)
            {
                printers.Add(p);
            }
            d.Dropdownlist = new List<object>(printers);

            d.ShowDialog();
            // No chosen printer counts as cancel, and nothing is added.
            if (d.DropdownValue == null)
                return;
            PrinterSelection ps = new PrinterSelection();
            ps.Printername = d.DropdownValue.ToString();
            // A new printer entry starts at an amount of 1 and takes the dialog's typed text as
            // its comment.
            ps.Amount = 1;
            ps.Comment = d.InputText;
            this.App.PrintDispatching.ResultPrints.Add(ps);
        }
    }
}
