/*
 * Lets the user link classes to one multi event by typing a code. Key-ups in cb_Code match the
 * text case-insensitively against the competition's category/class entries and store the hit in
 * CatClass. Add or Return then expands that selection into classes and creates an official
 * EventsClasses link for each class not yet linked. Each new link is mirrored into the event's
 * child events and used to set the event's multi parameters, and is saved. Assigning a different
 * Event clears CatClass.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using WPFLocalizeExtension.Extensions;
using Class = norririo.competition.Class;

namespace norririo.UI.Competition_Setup
{
    /// <summary>
    /// Interaction logic for ucNewMultiEventClassRow.xaml
    /// </summary>
    public partial class ucNewMultiEventClassRow : UserControl
    {

        public ucNewMultiEventClassRow()
        {
            InitializeComponent();
        }

        #region CATCLASS
        public CategoryClass CatClass
        {
            get => (CategoryClass)GetValue(CatClassProperty);
            set => SetValue(CatClassProperty, value);
        }

        public static readonly DependencyProperty CatClassProperty = DependencyProperty.Register("CatClass", typeof(CategoryClass), typeof(ucNewMultiEventClassRow), new PropertyMetadata(default(CategoryClass)));
        #endregion

        #region EVENT
        public Event Event
        {
            get => (Event)GetValue(EventProperty);
            set => SetValue(EventProperty, value);
        }

        public static readonly DependencyProperty EventProperty = DependencyProperty.Register("Event", typeof(Event), typeof(ucNewMultiEventClassRow), new FrameworkPropertyMetadata(null, OnEventChanged));

        /// <summary>
        /// Any change of Event drops the current selection, so an entry picked for the previous
        /// event is not applied to the new one.
        /// </summary>
        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ucNewMultiEventClassRow).SetValue(CatClassProperty, null);
        }

        #endregion

        /// <summary>
        /// Returns false when there is no event, no App or no selection, or when the all-classes
        /// prompt is declined, so the Return key can keep routing.
        /// </summary>
        private bool GenerateNewEventsClass()
        {
            if (Event == null) return false;

            if (!(Application.Current is App app)) return false;

            if (CatClass == null) return false;

            if (CatClass.isEverything)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_prompt"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_title"),
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The confirmed all-classes path links every class of the event's competition
                    // and returns without clearing CatClass, relying on each per-class call to
                    // save.
                    foreach (var jCls in Event.Competition.Classes)
                    {
                        GenerateNewEventsClass(jCls);
                    }
                    return true;
                }
                return false;
            }
            // A single class is linked directly and a category links each of its classes; an entry
            // that is neither still reaches the clear and save and counts as success.
            if (CatClass.isClass)
            {
                GenerateNewEventsClass(CatClass.cls);
            }
            else if (CatClass.isCategory)
            {
                foreach (var jCls in CatClass.cat.Classes)
                {
                    GenerateNewEventsClass(jCls);
                }
            }
            SetValue(CatClassProperty, null);

            app.DataBase.SaveChanges(true);
            return true;
        }

        /// <summary>
        /// Links one class to Event; returns false for a null class or one already linked, so a
        /// repeated entry creates no duplicate link and no save.
        /// </summary>
        private bool GenerateNewEventsClass(Class jcls)
        {
            if (Event == null) return false;

            if (!(Application.Current is App app)) return false;
            EventsClasses evcls = null;
            if (jcls == null) return false;

            evcls = Event.EventsClasses.FirstOrDefault(c => c.Class == jcls);
            if (evcls != null) return false;

            evcls = new EventsClasses(Event.Serie);
            evcls.Event = Event;
            evcls.Class = jcls;
            evcls.Competition = Event.Competition;
            evcls.UpdateNavigation();

            StaticJsonStore.JEventsClasses.Copy(evcls);
            StaticJsonStore.JEventsClasses.SetOfficial(evcls);

            Event ev = Event;
            // Each child event gets a link for every class linked to the parent that it lacks; for
            // example, if the parent has U10 and U12 and the child has U10, only U12 is added to
            // the child.
            foreach (var evcat in ev.Children)
            {
                foreach (var cl in ev.EventsClasses.Select(pevcl => pevcl.Class))
                {
                    if (evcat.Child.EventsClasses.All(sevcl => sevcl.Class != cl))
                    {
                        var evcl = new EventsClasses(evcat.Child.Serie)
                        {
                            Class = cl,
                            Event = evcat.Child,
                            Competition = evcat.Competition
                        };
                        evcl.UpdateNavigation();
                        StaticJsonStore.JEventsClasses.Copy(evcl);
                        StaticJsonStore.JEventsClasses.SetOfficial(evcl);
                    }
                }
            }

            //setting first gets all other defaults
            Event.SetMultiParameters(evcls);
            // Saved per class, so a category or all-classes add writes once for each new link.
            app.DataBase.SaveChanges(true);
            return true;
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEventsClass();
        }

        /// <summary>
        /// create a row when pressing return (enter)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gd_Classes_KeyDown(object sender, KeyEventArgs e)
        {
            // Return is marked handled only when something was added; otherwise it keeps routing.
            if (e.Key == Key.Return)
            {
                if (GenerateNewEventsClass())
                {
                    e.Handled = true;
                    return;
                }

                e.Handled = false;
            }
        }

        /// <summary>
        /// Any key up in code text box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            //unable to find a match before proceeding
            if (Event == null) return;

            //enter and tab are handled by the row
            if (e.Key == Key.Return || e.Key == Key.Tab) return;

            //store caretposition
            int oCI = cb_Code.CaretIndex;

            //if delete or back are pressed - allow to select the rest without searching, but store the caretpositon
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // Deleting drops the selection and, instead of searching, selects from the caret
                // to the end; for example, text "U12" with the caret at 1 selects two characters.
                SetValue(CatClassProperty, null);
                cb_Code.CaretIndex = oCI;
                int len = 0;
                len = cb_Code.Text.Length - oCI;
                //reset the length to 0 to avoid negative lengths
                if (len < 0)
                {
                    len = 0;
                }
                cb_Code.Select(oCI, len);
                return;
            }

            //else add new character, search and autoselect remaining selectable clue
            try
            {
                // Matching ignores case: an exact short code wins, otherwise the first entry in
                // list order whose short code starts with the text; typing "u1" with U10 and U12
                // present picks U10.
                string search = cb_Code.Text.ToLower();

                var cls = Event.Competition.CatClasses.FirstOrDefault(je => je.Short.ToLower() == search);
                if (cls != null)
                {
                    SetValue(CatClassProperty, cls);

                    cb_Code.CaretIndex = oCI;
                    cb_Code.Select(oCI, cb_Code.Text.Length - oCI);

                    return;
                }

                cls = Event.Competition.CatClasses.FirstOrDefault(je => je.Short.ToLower().StartsWith(search));
                if (cls != null)
                {
                    SetValue(CatClassProperty, cls);
                }

                // Reached on a prefix match or no match; with no match CatClass keeps its previous
                // value, and the text after the caret is still selected so the next keystroke
                // replaces it.
                cb_Code.CaretIndex = oCI;
                cb_Code.Select(oCI, cb_Code.Text.Length - oCI);
            }
            catch (Exception ex)
            {
                // Errors during matching are logged at error level instead of leaving the key
                // handler.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }

        }
    }
}
