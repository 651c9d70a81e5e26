/*
 * Provides one entry row for linking classes to the bound Event. The code box autocompletes
 * against the competition's CatClasses by their Short value and keeps the match in CatClass. On
 * Add or Enter, the entry is expanded into classes: one class, every class of a category, or,
 * after a Yes/No prompt, every class of the competition. Each class goes through the overload,
 * which skips classes already linked and creates, fills, parameterizes and saves a new
 * EventsClasses.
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

namespace norririo.UI.Competition_Setup
{
    public partial class ucNewTeamEventClassRow : UserControl
    {
        /// <summary>
        /// The selected class, category or everything entry. It is cleared when Event changes, on
        /// Delete or Backspace, and after an add.
        /// </summary>
        public static readonly DependencyProperty CatClassProperty =
            DependencyProperty.Register(nameof(CatClass), typeof(CategoryClass), typeof(ucNewTeamEventClassRow),
                new PropertyMetadata(null));

        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register(nameof(Event), typeof(Event), typeof(ucNewTeamEventClassRow),
                new FrameworkPropertyMetadata(OnEventChanged));

        public ucNewTeamEventClassRow()
        {
            InitializeComponent();
        }

        public CategoryClass CatClass
        {
            get => (CategoryClass)GetValue(CatClassProperty);
            set => SetValue(CatClassProperty, value);
        }

        public Event Event
        {
            get => (Event)GetValue(EventProperty);
            set => SetValue(EventProperty, value);
        }

        /// <summary>
        /// Changing the event clears the selection, so an entry chosen for one event is not added
        /// to another.
        /// </summary>
        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ucNewTeamEventClassRow).SetValue(CatClassProperty, null);
        }

        /// <summary>
        /// Returns false without a message when there is no Event, app or selection. The Enter
        /// handler uses this result.
        /// </summary>
        private bool GenerateNewEventsClass()
        {
            if (Event == null)
            {
                return false;
            }

            var app = Application.Current as App;
            if (app == null)
            {
                return false;
            }

            if (CatClass == null)
            {
                return false;
            }

            // Answering No returns false. Answering Yes adds every competition class and returns
            // true, but in this branch CatClass is not cleared and no extra save runs beyond the
            // one each class does.
            if (CatClass.isEverything)
            {
                var answer = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_prompt"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_add_all_classes_title"),
                    MessageBoxButton.YesNo);

                if (answer == MessageBoxResult.Yes)
                {
                    foreach (var cls in Event.Competition.Classes)
                    {
                        GenerateNewEventsClass(cls);
                    }

                    return true;
                }

                return false;
            }

            // isClass is checked before isCategory. If neither flag is set, nothing is added, yet
            // the selection is still cleared and true is returned.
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

            SetValue(CatClassProperty, null);
            app.DataBase.SaveChanges(true, false);
            return true;
        }


        /// <summary>
        /// Returns true only when a new link is created. A missing Event, app or class, or a class
        /// already linked, gives false. This lets overlapping categories or repeated adds skip
        /// duplicates.
        /// </summary>
        private bool GenerateNewEventsClass(norririo.competition.Class cls)
        {
            if (Event == null)
            {
                return false;
            }

            var app = Application.Current as App;
            if (app == null)
            {
                return false;
            }

            EventsClasses newEventsClass = null;
            if (cls == null)
            {
                return false;
            }

            newEventsClass = Event.EventsClasses.FirstOrDefault(c => c.Class == cls);
            if (newEventsClass != null)
            {
                return false;
            }

            newEventsClass = new EventsClasses(Event.Serie);
            newEventsClass.Event = Event;
            newEventsClass.Class = cls;
            newEventsClass.Competition = Event.Competition;
            newEventsClass.UpdateNavigation();
            // The link is first filled from the JSON store, then given official values, and only
            // then handed to the event for team parameters.
            StaticJsonStore.JEventsClasses.Copy(newEventsClass);
            StaticJsonStore.JEventsClasses.SetOfficial(newEventsClass);
            Event.SetTeamParameters(newEventsClass);
            // Each class saves on its own, so a category of five classes triggers five saves plus
            // one from the caller.
            app.DataBase.SaveChanges(true, false);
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
                if (GenerateNewEventsClass())
                {
                    e.Handled = true;
                    return;
                }

                e.Handled = false;
            }
        }

        /// <summary>
        /// Does nothing without an Event, because the candidates come from the event's competition.
        /// </summary>
        private void Cb_Code_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (Event == null)
            {
                return;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                return;
            }

            var selectionStart = cb_Code.CaretIndex;
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // Delete or Backspace clears only the selection; the typed text stays as it is.
                SetValue(CatClassProperty, null);

                cb_Code.CaretIndex = selectionStart;
                cb_Code.Select(selectionStart, cb_Code.Text.Length - selectionStart);
                return;
            }

            try
            {
                // Matching ignores case: exact first, then the first prefix match in collection
                // order with no sorting. Unlike the event row, the text is never replaced by the
                // match.
                var search = cb_Code.Text.ToLower();
                var foundCategoryClass =
                    Event.Competition.CatClasses.FirstOrDefault(je => je.Short.ToLower() == search);

                if (foundCategoryClass != null)
                {
                    SetValue(CatClassProperty, foundCategoryClass);
                    cb_Code.CaretIndex = selectionStart;
                    cb_Code.Select(selectionStart, cb_Code.Text.Length - selectionStart);
                    return;
                }

                foundCategoryClass = Event.Competition.CatClasses.FirstOrDefault(je =>
                    je.Short.ToLower().StartsWith(search));
                // A prefix search that finds nothing leaves the earlier CatClass in place.
                if (foundCategoryClass != null)
                {
                    SetValue(CatClassProperty, foundCategoryClass);
                }

                cb_Code.CaretIndex = selectionStart;
                cb_Code.Select(selectionStart, cb_Code.Text.Length - selectionStart);
            }
            catch (Exception ex)
            {
                // Exceptions are logged through GlobalListener and not rethrown.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString());
            }
        }
    }
}
