using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Statistica.Datamodel;

namespace Statistica
{
    /// <summary>
    /// Asks which class of the performance list to print. The first entry, short name "ALL",
    /// stands for every class; closing without printing leaves WasCanceled set.
    /// </summary>
    public partial class wdPrintDialog : Window
    {
        public IEnumerable<Class> Classes { get; set; }

        public Class SelectedClass { get; private set; }

        public bool WasCanceled { get; private set; } = true;

        public wdPrintDialog()
        {
            InitializeComponent();
        }

        private void WdPrintDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var items = new List<Class> { new Class { Name = "Alle Klassen", Short = "ALL" } };
            if (Classes != null)
                items.AddRange(Classes.OrderBy(c => c.Order));
            cb_Class.ItemsSource = items;
            cb_Class.SelectedIndex = 0;
        }

        private void btn_Print_Click(object sender, RoutedEventArgs e)
        {
            SelectedClass = cb_Class.SelectedItem as Class;
            WasCanceled = false;
            Close();
        }
    }
}
