/*
 * Narrows an enum combo box of round types to those that fit an event. The event comes from
 * FilterEvent, or from FilterJsonEvent when FilterEvent has no type. Changing either filter, or
 * finishing initialization, rebuilds the items through RefreshItems once Type is set.
 * IsValueAllowed decides each round type by the event's type.
 */
using System;
using System.Windows;
using norririo.jsondata;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Helper
{
    public class RoundTypeEnumComboBox : EnumComboBox
    {
        #region FilterEvent
        public static readonly DependencyProperty FilterEventProperty =
            DependencyProperty.Register(nameof(FilterEvent), typeof(Event), typeof(RoundTypeEnumComboBox), new PropertyMetadata(null, FilterChanged));

        public Event FilterEvent
        {
            get { return (Event)GetValue(FilterEventProperty); }
            set { SetValue(FilterEventProperty, value); }
        }
        #endregion

        #region FilterJsonEvent
        public static readonly DependencyProperty FilterJsonEventProperty =
            DependencyProperty.Register(nameof(FilterJsonEvent), typeof(norririo.jsondata.Event), typeof(RoundTypeEnumComboBox), new PropertyMetadata(null, FilterChanged));

        public norririo.jsondata.Event FilterJsonEvent
        {
            get { return (norririo.jsondata.Event)GetValue(FilterJsonEventProperty); }
            set { SetValue(FilterJsonEventProperty, value); }
        }
        #endregion

        /// <summary>
        /// Shared change callback for both filter properties. Nothing is rebuilt while Type is
        /// still null.
        /// </summary>
        private static void FilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RoundTypeEnumComboBox cmb)
            {
                if(cmb.Type != null)
                {
                    cmb.RefreshItems();
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (Type != null)
            {
                RefreshItems();
            }
        }

        protected override bool IsValueAllowed(object value)
        {
            // Before initialization, and for values that are not RoundType, every value is
            // allowed.
            if(IsInitialized && value is RoundType rt)
            {
                // The current selection stays allowed even when it no longer fits the event, so a
                // filter change does not reject it.
                if(!Equals(value, SelectedItem))
                {
                    // With no event type from either filter, every round type passes.
                    if (!((FilterEvent?.Type ?? FilterJsonEvent?.Type) is EventType evt))
                        return true;

                    // Runs may use any type except the technical round types.
                    if (EventTypeHelper.isRun(evt))
                    {
                        return rt != RoundType.Tech_PreEndRound && rt != RoundType.Tech_Qualification;
                    }

                    // Technical events allow only the technical round types and the final; other event
                    // types allow everything.
                    if (EventTypeHelper.isTechnicalEvent(evt))
                    {
                        return rt == RoundType.Tech_PreEndRound || rt == RoundType.Tech_Qualification || rt == RoundType.Final;
                    }
                }
            }

            // Event types that are neither runs nor technical events also end here and allow every
            // round type.
            return true;
        }
    }
}
