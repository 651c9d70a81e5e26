/*
 * Class-selection step: Load fills a fresh list with the global classes from StaticJsonStore,
 * publishes it as the wizard's Classes and shows it in the grid sorted by Class.Order. Checkbox
 * clicks set IsMarked on the row's item. isNextAllowed refuses to advance until at least one class
 * is marked, and it stores the localized message in Error for the wizard to show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.jsondata;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.UI.Wizard;
using norririo.competition.JsonHelper;
using System.ComponentModel;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucWizard_Classes.xaml
    /// </summary>
    public partial class ucWizard_Classes : WizardPage
    {
        /// <summary>
        /// Created anew by each Load; the later steps reach the same list through
        /// ParentWizard.Classes.
        /// </summary>
        private ObservableList<JsonClassItem> _globalclasses;

        public ucWizard_Classes()
        {
            InitializeComponent();
        }

        public override bool isNextAllowed()
        {
            if (_globalclasses.Count(gc => gc.IsMarked) == 0)
            {
                Error = resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_class_selected");
                return false;
            }

            Error = "";
            return true;
        }

        public override void Load()
        {
            var _ucWizard = ParentWizard;

            // A new list on each Load drops all earlier marks, as happens when the wizard resets
            // after creation.
            _globalclasses = new ObservableList<JsonClassItem>();

            _ucWizard.Classes = _globalclasses;

            // Classes with a non-blank ParaClassification are left out.
            foreach (var c in StaticJsonStore.JGlobalClasses.Values.Where(v => string.IsNullOrWhiteSpace(v.ParaClassification)))
            {
                _globalclasses.Add(new JsonClassItem()
                {
                    Class = c,
                    IsCustom = false
                });
            }

            // The sort applies to the view only and leaves the list order unchanged.
            _globalclasses.DefaultView.SortDescriptions.Add(new SortDescription("Class.Order", ListSortDirection.Ascending));

            dgGlobalClasses.ItemsSource = _globalclasses.DefaultView;
        }

        private void Cb_UseClass_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The marked item is taken from the checkbox's own row; if it has no class item
            // the click changes nothing.
            JsonClassItem dataContext = cb?.DataContext as JsonClassItem;

            if (dataContext != null)
                dataContext.IsMarked = cb.IsChecked.Value;
        }
    }
}
