/*
 * Reuses the EventData layout but replaces its file name and content type, and adds a warm-up
 * countdown taken from DynamicWarmUpEndTime in hours, minutes and seconds.
 */
using norririo.resources;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts
{
    public class WarmUpCountdown : EventData
    {
        // ----- Confstructors -----
        public WarmUpCountdown(DisplayBoardBase board)
            : base(board)
        {
            FileName = "WarmUpCountdown";
            ContentType = TecDisplayContent.WarmUpCountdown;
        }

        // ----- Methods -----
        protected override void SetAdditional(HeatGroup hg)
        {
            SetProperty("WarmUpCountdown", "Time", hg?.DynamicWarmUpEndTime.ToString("hh\\:mm\\:ss"));
            base.SetAdditional(hg);
        }
    }
}
