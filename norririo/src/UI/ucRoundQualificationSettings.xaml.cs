/*
 * Shows the qualification rules of a round and writes them back. Assigning Round makes it the
 * DataContext, titles the header with the next round's name and picks the settings panel for the
 * event type. While values are edited, the value-changed handler keeps best-of-heat within the
 * qualified total and shows the resulting split. Save commits the edited values to the round.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.competition;
using norririo.resources.Helper;
using norririo.default_values;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucRoundQualificationSettings.xaml
    /// </summary>
    public partial class ucRoundQualificationSettings : ucNorririoBase
    {
        #region Properties

        private Round _round;
        
        public Round Round
        {
            get
            {
                return _round;
            }
            // The value must not be null, because the header and ShowSettings both read from it at
            // once.
            set
            {
                _round = value;
                this.DataContext = _round;
                th_Header.HeaderContent = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:qualification_settings"), Round.NextRoundName);
                ShowSettings();
            }
        }
        #endregion

        public ucRoundQualificationSettings()
        {
            InitializeComponent();
        }

        public void ShowSettings()
        {
            // Both panels are collapsed first, so switching to another event type never leaves the
            // old panel visible. Types other than runs, jumps and throws end with neither panel
            // shown.
            gdJumpThrowWeightQualificationSettings.Visibility = Visibility.Collapsed;
            gdRunQualificationSettings.Visibility = Visibility.Collapsed;


            if (Round.Event.Type.isRun())
            {
                gdRunQualificationSettings.Visibility = Visibility.Visible;
                return;
            }

            if (Round.Event.Type == Dradetra.Athletics.Enums.EventType.HorizontalJump || Round.Event.Type == Dradetra.Athletics.Enums.EventType.Throw)
            {
                gdJumpThrowWeightQualificationSettings.Visibility = Visibility.Visible;
            }
            else if (Round.Event.Type == Dradetra.Athletics.Enums.EventType.VerticalJump)
            {
                gdJumpThrowWeightQualificationSettings.Visibility = Visibility.Visible; 
            }

        }
        /// <summary>
        /// Lowers best-of-heat until the places it fills across all heats fit into the qualified
        /// total; the remainder is shown as left over. For example, with 3 heats, 8 qualified and
        /// best-of-heat 3, the 9 places exceed 8. Best-of-heat drops to 2, which gives 6 by place
        /// and 2 left over.
        /// </summary>
        private void UpDownBase_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (upd_BestOfHeat.Value == null)
                return;
            if (upd_Qualified.Value == null)
                return;
            if (Round != null && Round.HeatGroups != null && Round.HeatGroups.Count > 0)
            {
                int perheat = 0;
                int restover = 0;
                do
                {                  
                    perheat = upd_BestOfHeat.Value.Value * Round.HeatGroups.Count;
                    restover = upd_Qualified.Value.Value - perheat;
                    if ( restover < 0)
                        upd_BestOfHeat.Value -=1;
                }
                while (restover < 0);
                string str = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:qualification_counts"), perheat, restover, Round.HeatGroups.Count);
                tb_CalculatedCount.Text = str;
            }
        }
        public void Save()
        {
            // The typed distance is converted and written back into the box before its binding is
            // pushed. The round therefore receives the converted number, not the raw text.
            double meterValue = TextHelper.MeterToValue(tb_minValue.Text);
            tb_minValue.Text = ((decimal)meterValue).ToString();
            upd_Qualified.GetBindingExpression(Xceed.Wpf.Toolkit.Primitives.UpDownBase<int?>.ValueProperty).UpdateSource();
            upd_BestOfHeat.GetBindingExpression(Xceed.Wpf.Toolkit.Primitives.UpDownBase<int?>.ValueProperty).UpdateSource();
            upd_minComps.GetBindingExpression(Xceed.Wpf.Toolkit.Primitives.UpDownBase<int?>.ValueProperty).UpdateSource();
            tb_minValue.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

    }
}
