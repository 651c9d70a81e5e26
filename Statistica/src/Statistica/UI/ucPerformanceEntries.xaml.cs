using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Statistica.Converter;
using Statistica.Datamodel;

namespace Statistica.UI
{
    /// <summary>
    /// Performance entry: pick a class and one of its events, then edit the performances of the
    /// event's sections (athlete, club, value, wind, competition, place, date, print flag).
    /// Performances move between sections by drag and drop (the section is the drop handler).
    /// </summary>
    public partial class ucPerformanceEntries : ucPerformanceBase
    {
        private Performance _selectedPerformance;

        public ucPerformanceEntries()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The value text goes through PerformanceValueConverter, which needs the TextBox as its
        /// parameter (ConvertBack writes into the TextBox's Performance); a ConverterParameter
        /// cannot be bound in XAML, so the binding is made here.
        /// </summary>
        private void tb_Value_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox) sender;
            if (BindingOperations.IsDataBound(tb, TextBox.TextProperty))
                return;
            var mb = new MultiBinding
            {
                Converter = new PerformanceValueConverter(),
                ConverterParameter = tb,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus
            };
            mb.Bindings.Add(new Binding("Value"));
            tb.SetBinding(TextBox.TextProperty, mb);
        }

        private void dg_Performances_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var perf = ((DataGrid) sender).SelectedItem as Performance;
            if (perf != null)
                _selectedPerformance = perf;
        }

        /// <summary>
        /// Adds an empty performance to the default section of the selected event (the section is
        /// created when the event has none).
        /// </summary>
        private void btn_AddPerformance_Click(object sender, RoutedEventArgs e)
        {
            var evcl = cb_EventsClasses.SelectedItem as EventsClasses;
            var pl = App.CurrentPerformancelist;
            if (evcl == null || pl == null)
                return;

            var section = evcl.DefaultSection ?? evcl.CreateSection(SectionType.Default, pl);
            var perf = new Performance { EventsClasses = evcl, Performancelist = pl };
            pl.Performances.Add(perf);
            if (section != null)
            {
                perf.Section = section;
                section.Performances.Add(perf);
                if (!evcl.PerformanceSections.Contains(section))
                    evcl.PerformanceSections.Add(section);
            }
            _selectedPerformance = perf;
        }

        /// <summary>Deletes the last selected performance from its lists and the database.</summary>
        private void btn_DeletePerformance_Click(object sender, RoutedEventArgs e)
        {
            var perf = _selectedPerformance;
            if (perf == null || App.CurrentPerformancelist == null)
                return;
            if (MessageBox.Show("Leistung " + perf + " löschen?", "Löschen", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;

            perf.Section?.Performances.Remove(perf);
            perf.EventsClasses?.Performances.Remove(perf);
            App.CurrentPerformancelist.Performances.Remove(perf);
            perf.DeleteNavigations();
            if (perf.Id != 0)
                App.DataBase.Context.dbsPerformances.Remove(perf);
            _selectedPerformance = null;
            App.DataBase.SaveChanges(true);
        }

        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            App.DataBase?.SaveChanges(true);
        }
    }
}
