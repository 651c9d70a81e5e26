/*
 * Base class for the timing layouts, holding ContentType and the continuous wind display. The
 * static overload lets any DiBoLayoutBase show the wind, and the instance method passes itself to
 * it. A null layout does nothing. When DisplayHelper gives blank text, ContinuousWind is cleared
 * and HasContinuousWind is set false, so the field can be hidden.
 */
using System.Windows;
using norririo.competition.Converter;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Language;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TimingLayouts
{
    public class TimingDiBoLayout : DiBoLayoutBase
    {
        // ----- Properties -----
        public TimingDisplayContent ContentType { get; protected set; }

        // ----- Confstructors -----
        protected TimingDiBoLayout(TimingDisplayBoard board, string filename)
            : base(board, filename)
        {
        }

        // ----- Methods -----
        public virtual void ShowContinuousWind(decimal windVal)
        {
            ShowContinuousWind(this, windVal);
        }

        public static void ShowContinuousWind(DiBoLayoutBase layout, decimal windVal)
        {
            if (layout == null)
                return;

            string windText = DisplayHelper.GetWindFormatted(windVal);
            if (!string.IsNullOrWhiteSpace(windText))
            {
                layout.SetText("ContinuousWind", windText);
                layout.SetProperty("HasContinuousWind", "Value", true);
            }
            else
            {
                layout.SetText("ContinuousWind", "");
                layout.SetProperty("HasContinuousWind", "Value", false);
            }
        }
    }
}
