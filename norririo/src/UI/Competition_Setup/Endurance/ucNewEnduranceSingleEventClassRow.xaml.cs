/*
 * Links competition classes to one endurance event. The Event property holds the target event, and
 * CatClass holds the class, category or "all classes" entry found by typing a code into cb_Code.
 * Typing matches the competition's CatClasses case-insensitively, first exactly and then by
 * prefix. Any change of Event clears CatClass. The add button and Return in the grid both run the
 * parameterless GenerateNewEventsClass. It expands the selection into per-class calls that create
 * EventsClasses links, skipping classes already linked, then clears the selection and saves the
 * database.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.torrazo;
using norririo.jsondata;
using norririo.resources;
using WPFLocalizeExtension.Extensions;
using Event = norririo.competition.Event;
using Key = System.Windows.Input.Key;
using Class = norririo.competition.Class;

namespace norririo.UI.Competition_Setup.Endurance
{
    public partial class ucNewEnduranceSingleEventClassRow : UserControl
    {
        /// <summary>
        /// Holds the current selection from the code box. Null means nothing is chosen, which makes
        /// the add step return false without creating anything.
        /// </summary>
        public static readonly DependencyProperty CatClassProperty = DependencyProperty.Register("CatClass",
            typeof(CategoryClass), typeof(ucNewEnduranceSingleEventClassRow),
            new PropertyMetadata(null, OnCatClassChanged));

        /// <summary>
        /// The event that new links attach to. Setting it resets CatClass through OnEventChanged.
        /// </summary>
        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register("Event", typeof(Event), typeof(ucNewEnduranceSingleEventClassRow),
                new PropertyMetadata(null, OnEventChanged));

        public ucNewEnduranceSingleEventClassRow()
        {
            InitializeComponent();
        }

        public CategoryClass CatClass
        {
            get { return (CategoryClass)GetValue(CatClassProperty); }
            set { SetValue(CatClassProperty, value); }
        }

        public Event Event
        {
            get { return (Event)GetValue(EventProperty); }
            set { SetValue(EventProperty, value); }
        }

        private static void OnCatClassChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ucNewEnduranceSingleEventClassRow;

            // The lookup below needs both values, because it pairs the class short code with the
            // event short code.
            if (control.CatClass == null || control.Event == null)
                return;

            var je = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(jc =>
                jc.ClassCode == control.CatClass.Short && jc.EventCode == control.Event.Short);
        }

        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every change of Event, including to null, so the add step never works with a
            // selection made while another event was set.
            var control = d as ucNewEnduranceSingleEventClassRow;

            // when Event is changed, clear lookup box
            control.SetValue(CatClassProperty, null);
        }

        /// <summary>
        /// Links the picked class, category or all classes to Event. Returns true only when
        /// something was attempted, so Return is marked handled only then. Saves whenever links
        /// were attempted.
        /// </summary>
        private bool GenerateNewEventsClass()
        {
            if (Event == null)
                return false;

            var app = Application.Current as App;
            if (app == null)
                return false;

            if (CatClass == null)
                return false;

            // The "all classes" entry asks for confirmation first. On Yes it clears the
            // selection and saves before returning.
            if (CatClass.isEverything)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_prompt"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_title"),
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // generate for all classes
                    foreach (var cls in Event.Competition.Classes)
                        GenerateNewEventsClass(cls);

                    SetValue(CatClassProperty, null);
                    app.DataBase.SaveChanges(true, false);

                    return true;
                }
                // Answering No keeps the selection and returns false, so a Return key press stays
                // unhandled.
                return false;
            }

            // A selection that is none of "all", class or category creates nothing, but it still
            // clears the selection, saves and returns true.
            if (CatClass.isClass)
                GenerateNewEventsClass(CatClass.cls);
            else if (CatClass.isCategory)
            {
                foreach (var cls in CatClass.cat.Classes)
                    GenerateNewEventsClass(cls);
            }

            SetValue(CatClassProperty, null);

            // save the new data
            app.DataBase.SaveChanges(true, false);

            return true;
        }

        /// <summary>
        /// Creates one link for a single class. It returns false for a null class or for a class
        /// already linked to Event. Otherwise it builds an EventsClasses in the event's series,
        /// wires navigation, then copies definition values and the official flag from the JSON
        /// store.
        /// </summary>
        private bool GenerateNewEventsClass(Class cls)
        {
            // check class members, if there's already a dataccess in there, don't copy the event
            EventsClasses evc = null;

            if (cls == null)
                return false;

            // check if exists alrady
            evc = Event.EventsClasses.FirstOrDefault(c =>
                c.Class == cls);

            // Skipping existing links means that adding a category which overlaps earlier picks
            // gives no second link for the same class.
            if (evc != null)
                return false;

            // all fine, create a new one
            evc = new EventsClasses(Event.Serie)
            {
                Event = Event,
                Class = cls,
                Competition = Event.Competition
            };

            // create navigation
            evc.UpdateNavigation();

            // check if class should be marked as official from ext definition (e.g. ÖLV).
            // also automatically mark wind measurement

            StaticJsonStore.JEventsClasses.Copy(evc);
            StaticJsonStore.JEventsClasses.SetOfficial(evc);

            // if we create an EventsClasses, mark as wind if an event class definition requires it with this class
            foreach (var ec in evc.Event.EventsClasses)
            {
                var je = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(jec =>
                    jec.ClassCode == ec.Class.Short && jec.EventCode == ec.Event.Short);
                if (je != null && je.Wind)
                    ec.Event.Wind = true;
            }
            return true;
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEventsClass();
        }

        private void gd_Classes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Leaving Return unhandled when nothing was attempted lets other handlers still
                // receive it.
                if (GenerateNewEventsClass())
                    e.Handled = true;
                else
                    e.Handled = false;
            }
        }

        /// <summary>
        /// Autocompletes the class code as the user types and selects the matching CatClass.
        /// </summary>
        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (Event == null)
                return;

            // Return and Tab are skipped so that confirming or leaving the box does not rerun the
            // lookup.
            if (e.Key == Key.Return || e.Key == Key.Tab)
                return;

            var caretIndex = cb_Code.CaretIndex;

            // Deleting drops the selection and highlights from the caret to the end. Example: text
            // "U18" with the caret at 1 selects the 2 characters "18". The rest is clamped to 0
            // when the caret lies past the text.
            if (e.Key == Key.Delete || (e.Key == Key.Back))
            {
                SetValue(CatClassProperty, null);
                cb_Code.CaretIndex = caretIndex;
                var rest = 0;
                rest = cb_Code.Text.Length - caretIndex;
                if (rest < 0)
                    rest = 0;
                cb_Code.Select(caretIndex, rest);
                return;
            }

            try
            {
                // Both sides are lowered, so matching ignores case.
                var search = cb_Code.Text.ToLower();

                var item =
                    Event.Competition.CatClasses.FirstOrDefault(je => je.Short.ToLower() == search);

                if (item != null)
                {
                    SetValue(CatClassProperty, item);
                    cb_Code.CaretIndex = caretIndex;
                    cb_Code.Select(caretIndex, cb_Code.Text.Length - caretIndex);
                    return;
                }
                // A prefix match takes the first entry in CatClasses order. With no prefix match
                // at all, the previous selection stays.
                item =
                    Event.Competition.CatClasses.FirstOrDefault(je =>
                        je.Short.ToLower().StartsWith(search));

                if (item != null)
                    SetValue(CatClassProperty, item);

                // Putting the caret back and highlighting the tail lets the next keystroke
                // overwrite the completed part.
                cb_Code.CaretIndex = caretIndex;
                cb_Code.Select(caretIndex, cb_Code.Text.Length - caretIndex);
            }
            catch (System.Exception exception)
            {
                // Lookup errors are logged instead of thrown, so typing continues.
                GlobalListener.Instance.NotifyGlobalLog(this, exception.ToString(), GlobalLogLevel.Error);
            }
        }
    }
}
