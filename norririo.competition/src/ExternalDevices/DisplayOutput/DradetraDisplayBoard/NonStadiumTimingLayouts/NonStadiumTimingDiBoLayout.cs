/*
 * Base for non-stadium timing layouts: it records which content each layout shows and copies a
 * heat clock state into the run time, continuous time and gap elements.
 */
using DisplayBoard.Communication;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.LiveCommunicator;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.NonStadiumTimingLayouts
{
  public class NonStadiumTimingDiBoLayout : DiBoLayoutBase
  {
    public NonStadiumTimingDisplayContent ContentType { get; protected set; }

    protected NonStadiumTimingDiBoLayout(NonStadiumTimingDisplayBoard board, string filename) : base(board, filename)
    { }

    /// <summary>
    /// A null state leaves every element as it was. The Has flags follow whether the raw strings
    /// are non-blank, while the texts use the formatted values.
    /// </summary>
    protected void SetHeatClockState(LiveHeatClockState hcs)
    {
      if(hcs == null)
        return;
      
      SetProperty("HasGap", "Value", !string.IsNullOrWhiteSpace(hcs.Gap));
      SetProperty("HasContinuousTime", "Value", !string.IsNullOrWhiteSpace(hcs.ContinuousTime));

      SetText("RunTime", hcs.RuntimeFormatted);
      SetText("ContinuousTime", hcs.ContinuousTimeFormatted); 
      SetText("Gap", hcs.GapFormatted);
    }
  }
}
