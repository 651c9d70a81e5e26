/*
 * Day time layout for the non-stadium timing board. It tags itself with the DayTime content type
 * and only loads and shows itself, setting no values of its own.
 */
using DisplayBoard.Communication;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.NonStadiumTimingLayouts
{
  public class DayTime : NonStadiumTimingDiBoLayout
  {
    public DayTime(NonStadiumTimingDisplayBoard board) : base(board, "DayTime")
    {
      ContentType = NonStadiumTimingDisplayContent.DayTime;
    }

    public void LoadAndShow()
    {
      TransactionBegin();
      LoadAll();

      ShowAsCurrent();

      TransactionEnd();
    }
  }
}
