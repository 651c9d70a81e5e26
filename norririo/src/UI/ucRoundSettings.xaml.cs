/*
 * Edits the settings of one round. Assigning Round makes it the DataContext and titles the header
 * with its name and time, and Save pushes the tries count from its up-down control into the round.
 */
using norririo.resources;
using System.Windows;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucRoundSettings.xaml
    /// </summary>
    public partial class ucRoundSettings : ucNorririoBase
    {
        #region Properties

        private competition.Round _round;
        
        public competition.Round Round
        {
            get
            {
                return _round;
            }
            set
            {
                _round = value;
                this.DataContext = _round;
                th_Header.HeaderContent = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:round_settings_header"), Round.NameAndTime);
            }
        }
        #endregion

        public ucRoundSettings()
        {
            InitializeComponent();
        }

        #region Public Methods
        public void Save()
        {
            // UpdateSource copies the control's current value into the round's bound property.
            upd_Tries.GetBindingExpression(Xceed.Wpf.Toolkit.Primitives.UpDownBase<int?>.ValueProperty).UpdateSource();
        }
        #endregion

    }
}
