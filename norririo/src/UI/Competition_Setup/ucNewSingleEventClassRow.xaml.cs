/*
 * Provides a row that attaches classes to an existing event. The user types a code that is matched
 * against the competition's CatClasses, so one selection can be a single class, a category or
 * everything, and the match is held in CatClass. Setting Event clears CatClass. A new CatClass
 * prefills the height and weight boxes from any stored link for the same class and event codes.
 * Add or Enter creates one EventsClasses link per class not yet on the event, then clears the
 * selection and saves the database.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Controls;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Competition_Setup
{
    /// <summary>
    /// Interaction logic for ucNewSingleEventClassRow.xaml
    /// </summary>
    public partial class ucNewSingleEventClassRow : UserControl
    {
        /// <summary>
        /// Changing the selection prefills the height and weight boxes through OnCatClassChanged.
        /// </summary>
        public static readonly DependencyProperty CatClassProperty = DependencyProperty.Register(
            "CatClass", typeof(competition.Helper.CategoryClass), typeof(ucNewSingleEventClassRow), new FrameworkPropertyMetadata(OnCatClassChanged));

        /// <summary>
        /// Changing the event clears the class selection through OnEventChanged.
        /// </summary>
        public static readonly DependencyProperty EventProperty = DependencyProperty.Register(
            "Event", typeof(norririo.competition.Event), typeof(ucNewSingleEventClassRow), new FrameworkPropertyMetadata(OnEventChanged));

        public ucNewSingleEventClassRow()
        {
            InitializeComponent();
        }

        public competition.Helper.CategoryClass CatClass
        {
            get { return (competition.Helper.CategoryClass)GetValue(CatClassProperty); }
            set { SetValue(CatClassProperty, value); }
        }

        public norririo.competition.Event Event
        {
            get { return (norririo.competition.Event)GetValue(EventProperty); }
            set { SetValue(EventProperty, value); }
        }

        /// <summary>
        /// Returns early while either the class or the event is missing. Otherwise it looks for a
        /// stored link with the same class and event codes, and both boxes then receive its single
        /// WeightHeight value; with no link found, both are emptied.
        /// </summary>
        private static void OnCatClassChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ucnes = d as ucNewSingleEventClassRow;
            if ((ucnes?.CatClass == null || ucnes.Event == null))
            {
                return;
            }

            var exist =
                StaticJsonStore.JEventsClasses.Values.FirstOrDefault(jc =>
                    jc.ClassCode == ucnes.CatClass.Short && jc.EventCode == ucnes.Event.Short);
            if (exist != null)
            {
                ucnes.cb_Height.Text = exist.WeightHeight.ToString();
                ucnes.cb_Weight.Text = exist.WeightHeight.ToString();
            }
            else
            {
                ucnes.cb_Height.Text = "";
                ucnes.cb_Weight.Text = "";
            }

        }

        /// <summary>
        /// Setting CatClass to null fires OnCatClassChanged, which returns at once, so the height
        /// and weight boxes keep their previous text.
        /// </summary>
        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ucnes = d as ucNewSingleEventClassRow;
            if (ucnes != null)
            {
                ucnes.SetValue(CatClassProperty, null);
            }
        }

        /// <summary>
        /// Returns false when the event, the application or the selection is missing, or when the
        /// user declines adding all classes; otherwise it returns true even if every class was
        /// already linked.
        /// </summary>
        private bool GenerateNewEventsClass()
        {
            if (Event == null)
                return false;

            var app = Application.Current as App;
            if (app == null)
            {
                return false;
            }
            if (CatClass == null)
            {
                return false;
            }

            // The "everything" choice asks for confirmation and then covers every class of the
            // event's competition.
            if (CatClass.isEverything)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_prompt"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_title"),
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {

                    foreach (var cls in Event.Competition.Classes)
                    {
                        GenerateNewEventsClass(cls);
                    }
                    // This branch clears the selection and runs SaveChanges before returning.
                    SetValue(CatClassProperty, null);
                    app.DataBase.SaveChanges(true, false);
                    return true;
                }
                return false;
            }
            // A selection that is neither a class nor a category creates nothing, but still clears
            // and saves and returns true.
            if (CatClass.isClass)
            {
                GenerateNewEventsClass(CatClass.cls);
            }
            else if (CatClass.isCategory)
            {
                foreach (var cls in CatClass.cat.Classes)
                {
                    GenerateNewEventsClass(cls);
                }
            }

            // The selection is cleared and changes are saved once per batch, not once per class.
            SetValue(CatClassProperty, null);
            app.DataBase.SaveChanges(true, false);

            return true;
        }

        /// <summary>
        /// Returns false for a null class or for a class the event already has a link for; that
        /// check keeps repeated adds from duplicating links.
        /// </summary>
        private bool GenerateNewEventsClass(competition.Class cls)
        {
            EventsClasses existingEc = null;

            if (cls == null)
            {
                return false;
            }

            existingEc = Event.EventsClasses.FirstOrDefault(c => c.Class == cls);
            if (existingEc != null)
            {
                return false;
            }


            var ec = new EventsClasses(Event.Serie);
            ec.Event = Event;
            ec.Class = cls;
            ec.Competition = Event.Competition;
            ec.UpdateNavigation();

            // The new link is filled and marked official through the JSON store before the event's
            // wind settings are recomputed from all its class links.
            StaticJsonStore.JEventsClasses.Copy(ec);
            StaticJsonStore.JEventsClasses.SetOfficial(ec);

            Event.SetWindByEventClasses();

            return true;
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEventsClass();
        }

        /// <summary>
        /// Enter is marked handled only when GenerateNewEventsClass returned true; other keys pass
        /// through untouched.
        /// </summary>
        private void gd_Classes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (GenerateNewEventsClass())
                    e.Handled = true;
                else
                    e.Handled = false;
                return;
                
            }
        }


        /// <summary>
        /// Autocompletes the class code, but only once an event is set; Return and Tab are ignored
        /// so leaving the box does not change the selection.
        /// </summary>
        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (Event == null)
                return;

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                return;
            }

            var ci = ((NorririoWatermarkTextBox)sender).CaretIndex;

            // Delete or Backspace drops the selection; the selection length is clamped at 0 in
            // case the caret lies past the end of the text.
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                SetValue(CatClassProperty, null);

                ((NorririoWatermarkTextBox)sender).CaretIndex = ci;
                var length = ((NorririoWatermarkTextBox) sender).Text.Length - ci;
                if (length < 0)
                    length = 0;
                ((NorririoWatermarkTextBox)sender).Select(ci, length);
                return;
            }

            try
            {
                var search = ((NorririoWatermarkTextBox)sender).Text.ToLower();

                // An exact case-insensitive code match wins; otherwise the first entry in list
                // order whose code starts with the text is taken. No match leaves the previous
                // selection in place, and the text is never rewritten here.
                var fod = Event.Competition.CatClasses.FirstOrDefault(je =>
                    je.Short.ToLower() == search);
                if (fod != null)
                {
                    SetValue(CatClassProperty, fod);
                    ((NorririoWatermarkTextBox)sender).CaretIndex = ci;
                    ((NorririoWatermarkTextBox)sender).Select(ci, cb_Code.Text.Length - ci);

                    return;
                }

                fod = Event.Competition.CatClasses.FirstOrDefault(je =>
                    je.Short.ToLower().StartsWith(search));
                if (fod != null)
                {
                    SetValue(CatClassProperty, fod);
                }

                ((NorririoWatermarkTextBox)sender).CaretIndex = ci;
                ((NorririoWatermarkTextBox)sender).Select(ci, cb_Code.Text.Length - ci);
            }
            catch (Exception ex)
            {
                // Lookup exceptions are logged through GlobalListener instead of propagating.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

    }
}
