/*
 * Creates endurance team evaluations from a class picker and a member count; each one is an
 * AlternativeEvaluation of type Team_Event_Competition keyed by Team. The context is either an
 * Event or an AlternativeEvaluation. Setting either one resets the member count to 3 and shows the
 * event's class picker when an Event is set, otherwise the evaluation's picker. The Add button and
 * the Return key both go through GenerateNewEnduranceTeam, which builds a team on the Event or,
 * when there is no Event, a child of the AlternativeEvaluation. Quick-select buttons fill the
 * visible picker, and another button copies the team evaluations of the AlternativeEvaluation's
 * events as its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using Event = norririo.competition.Event;
using Class = norririo.competition.Class;

namespace norririo.UI.Competition_Setup.Endurance
{
    /// <summary>
    /// Interaktionslogik für ucNewEnduranceTeamRow.xaml
    /// </summary>
    public partial class ucNewEnduranceTeamRow : UserControl
    {
        public static readonly DependencyProperty AlternativeEvaluationProperty = DependencyProperty.Register(
            nameof(AlternativeEvaluation), typeof(AlternativeEvaluation), typeof(ucNewEnduranceTeamRow), new PropertyMetadata(null, OnAltEvalChanged));

        private static void OnAltEvalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucNewEnduranceTeamRow ucNewEnduranceTeamRow)
            {
                // Every change of context resets the member count to 3. Both create paths read it
                // with int.TryParse and create nothing on empty or non-numeric text.
                ucNewEnduranceTeamRow.tb_members.Text = @"3";
                ucNewEnduranceTeamRow.ShowClassesBox();
            }
        }

        /// <summary>
        /// With an event the event's classes are offered, otherwise those of the alternative evaluation.
        /// </summary>
        private void ShowClassesBox()
        {
            mscb_Classes.Visibility = Event != null ? Visibility.Visible : Visibility.Collapsed;
            mscb_ae_Classes.Visibility = Event != null ? Visibility.Collapsed : Visibility.Visible;
        }

        public AlternativeEvaluation AlternativeEvaluation
        {
            get => (AlternativeEvaluation) GetValue(AlternativeEvaluationProperty);
            set => SetValue(AlternativeEvaluationProperty, value);
        }
        /// <summary>
        /// CONTEXT OBJECT
        /// </summary>
        public static readonly DependencyProperty EventProperty = DependencyProperty.Register(
            nameof(Event), typeof(Event), typeof(ucNewEnduranceTeamRow), new PropertyMetadata(null, OnEventChanged, OnCoerceEventChanged));

        /// <summary>
        /// The coerce callback returns the value unchanged, so every assigned Event is accepted as
        /// it is.
        /// </summary>
        private static object OnCoerceEventChanged(DependencyObject d, object basevalue)
        {
            return basevalue;
        }

        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucNewEnduranceTeamRow ucNewEnduranceTeamRow)
            {
                // Same reset as for AlternativeEvaluation: the count goes back to 3, and the
                // picker visibility is recomputed from whether Event is null.
                ucNewEnduranceTeamRow.tb_members.Text = @"3";
                ucNewEnduranceTeamRow.ShowClassesBox();
            }
        }

        public Event Event
        {
            get => (Event)GetValue(EventProperty);
            set => SetValue(EventProperty, value);
        }

        public ucNewEnduranceTeamRow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates a team evaluation as a child of AlternativeEvaluation from the classes chosen in
        /// mscb_ae_Classes. It returns false and creates nothing when no class is selected, the
        /// application is not App, AlternativeEvaluation is null, or the member count is not a number.
        /// </summary>
        private bool GenerateNewEnduranceTeamForAltEval()
        {
            if (mscb_ae_Classes.SelectedItems == null || mscb_ae_Classes.SelectedItems.Count == 0)
            {
                return false;
            }

            if (!(Application.Current is App))
            {
                return false;
            }

            if (AlternativeEvaluation == null)
            {
                return false;
            }

            if (!int.TryParse(tb_members.Text, out int members))
            {
                return false;
            }

            // The collection initializer adds AlternativeEvaluation to the new object's AeParents,
            // which makes the team its child. This path sets no Events and, unlike the event path,
            // no CeremonyDate.
            AlternativeEvaluation eet = new AlternativeEvaluation(AlternativeEvaluation.Serie)
            {
                Competition = AlternativeEvaluation.Competition,
                AeParents = { AlternativeEvaluation },
                Type = EvaluationType.Team_Event_Competition,
                Key = EvaluationKeyType.Team,
                Calculation = EvaluationCalculation.Time,
                Code = "LMT",
                Name = "ui:endurance_team_evaluation".Localize(),
            };
            // Selected items that are not a Class are skipped, so the team can get fewer classes
            // than were selected.
            foreach (var selectedItem in mscb_ae_Classes.SelectedItems)
            {
                if (selectedItem is Class c)
                {
                    eet.Classes.Add(c);
                }
            }

            eet.Members = members;

            eet.UpdateNavigation();

            // The selection is cleared only after a successful creation, so after a failed attempt
            // the user's choice is still there for a retry.
            mscb_ae_Classes.UnselectAll();
            return true;
        }

        /// <summary>
        /// Returns true only when a team was created; the Return-key handler depends on that
        /// result.
        /// </summary>
        private bool GenerateNewEnduranceTeam()
        {
            // With no Event the AlternativeEvaluation path is taken; when both are set, the Event
            // wins.
            if (Event == null && AlternativeEvaluation != null)
            {
                return GenerateNewEnduranceTeamForAltEval();
            }
            if (mscb_Classes.SelectedItems==null||mscb_Classes.SelectedItems.Count==0)
            {
                return false;
            }
            if (!(Application.Current is App))
            {
                return false;
            }
            // Reached only when Event and AlternativeEvaluation are both null.
            if (Event == null)
            {
                return false;
            }
            if (!int.TryParse(tb_members.Text, out int members))
            {
                return false;
            }
            // The team is linked to the Event through Events, and its CeremonyDate is the
            // competition's start.
            AlternativeEvaluation eet = new AlternativeEvaluation(Event.Serie)
            {
                Competition = Event.Competition,
                Events = {Event},
                Type = EvaluationType.Team_Event_Competition,
                Key = EvaluationKeyType.Team,
                Calculation = EvaluationCalculation.Time,
                Code = "LMT",
                Name = "ui:endurance_team_evaluation".Localize(),
            };
            foreach (var selectedItem in mscb_Classes.SelectedItems)
            {
                if (selectedItem is Class c)
                {
                    eet.Classes.Add(c);
                }
            }

            eet.CeremonyDate = Event.Competition.Start;
            eet.Members = members;

            eet.UpdateNavigation();

            mscb_Classes.UnselectAll();
            return true;
        }
        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEnduranceTeam();
        }

        private void gd_EnduranceTeams_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return creates a team. Handled becomes true on success so the key stops
            // routing, and stays false otherwise so other handlers still see it.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (GenerateNewEnduranceTeam())
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
        }

        private void btn_QuickSelect_Click(object sender, RoutedEventArgs e)
        {
            // The Tag of the clicked element holds the QuickselectMethod. The picker that gets
            // filled follows mscb_Classes' visibility, which ShowClassesBox ties to Event being
            // set. Each choice replaces the whole selection: AllMale and AllFemale keep only
            // classes of that Gender, and any other method leaves the selection unchanged.
            var method = (QuickselectMethod) (sender as FrameworkElement)?.Tag;
            if (mscb_Classes.Visibility == Visibility.Visible)
            {
                if (method == QuickselectMethod.AllClasses)
                {
                    mscb_Classes.SelectedItems = mscb_Classes.ItemsSource.Cast<Class>().ToList();
                }
                else if (method == QuickselectMethod.AllMale)
                {
                    mscb_Classes.SelectedItems = mscb_Classes.ItemsSource.Cast<Class>().Where(c => c.Gender == Gender.Male).ToList();
                }
                else if (method == QuickselectMethod.AllFemale)
                {
                    mscb_Classes.SelectedItems = mscb_Classes.ItemsSource.Cast<Class>().Where(c => c.Gender == Gender.Female).ToList();
                }
            }
            else
            {
                if (method == QuickselectMethod.AllClasses)
                {
                    mscb_ae_Classes.SelectedItems = mscb_ae_Classes.ItemsSource.Cast<Class>().ToList();
                }
                else if (method == QuickselectMethod.AllMale)
                {
                    mscb_ae_Classes.SelectedItems = mscb_ae_Classes.ItemsSource.Cast<Class>().Where(c => c.Gender == Gender.Male).ToList();
                }
                else if (method == QuickselectMethod.AllFemale)
                {
                    mscb_ae_Classes.SelectedItems = mscb_ae_Classes.ItemsSource.Cast<Class>().Where(c => c.Gender == Gender.Female).ToList();
                }
            }

        }

        /// <summary>
        /// Every other team evaluation on an event of AlternativeEvaluation becomes a new child of
        /// AlternativeEvaluation. The exception is when an existing child's classes already
        /// ContainsAllItems of that evaluation's classes.
        /// </summary>
        private void btn_createFromEventTeams_Click(object sender, RoutedEventArgs e)
        {
            if (AlternativeEvaluation == null)
            {
                return;
            }

            foreach (var aeEvent in AlternativeEvaluation.Events)
            {
                foreach (var altEventAlternativeEvaluation in aeEvent.AlternativeEvaluations)
                {
                    // The evaluation itself is skipped, so it is never copied into its own
                    // children.
                    if (altEventAlternativeEvaluation == AlternativeEvaluation)
                    {
                        continue;
                    }
                    // Only Team_Event_Competition evaluations keyed by Team are copied.
                    if (altEventAlternativeEvaluation.Type != EvaluationType.Team_Event_Competition ||
                        altEventAlternativeEvaluation.Key != EvaluationKeyType.Team)
                    {
                        continue;
                    }

                    if (AlternativeEvaluation.AeChildren.FirstOrDefault(aec=>aec.Classes.ContainsAllItems(altEventAlternativeEvaluation.Classes))!=null)
                    {
                        continue;
                    }

                    // Type, key, calculation, member count and category string come from the
                    // source, while the code and the localized name are fixed. Classes = {...}
                    // calls Classes.Add with a list copied by ToList, and AeParents = {...} adds
                    // AlternativeEvaluation to the child's parents.
                    AlternativeEvaluation aec=new AlternativeEvaluation(AlternativeEvaluation.Serie)
                    {
                        Type = altEventAlternativeEvaluation.Type,
                        Key = altEventAlternativeEvaluation.Key,
                        Competition = AlternativeEvaluation.Competition,
                        Calculation = altEventAlternativeEvaluation.Calculation,
                        Code = "LMT",
                        Members = altEventAlternativeEvaluation.Members,
                        CategoryString = altEventAlternativeEvaluation.CategoryString,
                        Name = "ui:endurance_team_evaluation".Localize(),
                        Classes = {altEventAlternativeEvaluation.Classes.ToList()},
                        AeParents = {AlternativeEvaluation},
                    };
                    aec.UpdateNavigation();
                }
            }

        }
    }
}
