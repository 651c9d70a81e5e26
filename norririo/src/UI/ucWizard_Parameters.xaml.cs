/*
 * Builds one parameter set for each marked event-class pairing whose event and class are both
 * marked too, and lists them per class. The list lives as long as the page, so Load rebuilds it by
 * mark and sweep. Every entry is first flagged unused, entries still matching are flagged used
 * again or created, and unused ones are removed. The list is handed to the parent wizard as
 * WizardParameters, and picking a class shows that class's parameters.
 */
using System;
using System.Linq;
using System.Windows;
using MoreLinq;
using norririo.competition.JsonHelper;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucWizard_Parameters.xaml
    /// </summary>

    public partial class ucWizard_Parameters : Wizard.WizardPage
    {
        private ucWizard parent;
        /// <summary>
        /// Readonly and kept across Load calls, so values edited on parameters that still match
        /// survive a return to this page.
        /// </summary>
        private readonly ObservableList<WizardParameter> parameters = new ObservableList<WizardParameter>();


        public ucWizard_Parameters()
        {
            InitializeComponent();
        }


        public override bool isNextAllowed()
        {
            return true;
        }

        /// <summary>
        /// Called whenever this tab is loaded.
        /// 
        /// </summary>
        public override void Load()
        {
            this.parent = ParentWizard;
            // The parent gets the same list instance before the rebuild, so it sees the list as
            // the rebuild changes it.
            parent.WizardParameters = parameters;

            // set inuse false for all
            parameters.ForEach(p => p.inUse = false);

            foreach (var ec in parent.EventClasses.Where(ec => ec.IsMarked))
            {
                if (parent.Events.Where(e => e.IsMarked).Contains(ec.Event))
                if (parent.Classes.Where(c => c.IsMarked).Contains(ec.Class))
            {
                // A parameter matches when its class and event items are the same and either its
                // EventClass or its EvaluationClass is the same.
                WizardParameter wp =
                    parameters.FirstOrDefault(
                        p =>
                            p.JsonClassItem == ec.Class && p.JsonEventItem == ec.Event &&
                            (p.EventClass == ec.EventEvalClass.EventClass ||
                             p.EvaluationClass == ec.EventEvalClass.EvaluationClass));
                if (wp == null)
                {
                    wp = new WizardParameter
                    {
                        JsonClassItem = ec.Class,
                        JsonEventItem = ec.Event,
                        EventClass = ec.EventEvalClass.EventClass,
                        EvaluationClass = ec.EventEvalClass.EvaluationClass,
                        WeightHeight = ec.WeightHeight,
                        inUse = true
                    };
                        // Defaults for all three rounds: runs get Final, vertical jumps get
                        // Tech_PreEndRound, any other event gets Tech_Qualification.
                        if (EventTypeHelper.isRun(ec.Event.Event.Type))
                        {
                            wp.FirstRoundType = wp.SecondRoundType = wp.ThirdRoundType = Dradetra.Athletics.Enums.RoundType.Final;
                        }
                        else if (ec.Event.Event.Type==Dradetra.Athletics.Enums.EventType.VerticalJump)
                        {
                            wp.FirstRoundType = wp.SecondRoundType = wp.ThirdRoundType = Dradetra.Athletics.Enums.RoundType.Tech_PreEndRound;
                        }
                        else
                        {
                            wp.FirstRoundType = wp.SecondRoundType = wp.ThirdRoundType = Dradetra.Athletics.Enums.RoundType.Tech_Qualification;
                        }
                        // A new parameter's first round date defaults to the competition's start.
                        wp.FirstRoundDate = App.CurrentCompetition.Start;
                        if (!parameters.Contains(wp))
						{
                            this.parameters.Add(wp);
                        }
                    }
                    else
                    {
                        wp.inUse = true;
                    }
                }
            }


            this.parameters.RemoveAll(p => p.inUse==false,true);
         

            // ItemsSource is a deferred query over the marked classes, and Refresh re-evaluates it
            // against the current marks.
            lb_Classes.ItemsSource = parent.Classes.Where(c => c.IsMarked);
            lb_Classes.Items.Refresh();
            refreshEventClasses();
        }

        private void refreshEventClasses()
        {
            // With no class selected, the event-class list keeps whatever it showed before.
            if (lb_Classes.SelectedItem == null)
                return;
            var jci = (JsonClassItem)lb_Classes.SelectedItem;
            // Parameters are matched to the selected class item by reference.
            lv_eventclasses.ItemsSource = parameters.Where(p => p.JsonClassItem == jci);
            lv_eventclasses.Items.Refresh();

        }

        private void Lb_Classes_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            refreshEventClasses();
            // Marking the event handled stops the routed SelectionChanged from reaching ancestor
            // elements.
            e.Handled = true;
        }
    }
}
