using DisplayBoard.Communication;
using norririo.competition.LiveCommunicator;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.NonStadiumTimingLayouts
{
  /// <summary>
  /// Layout showing only the running clock; Update refreshes times without reloading.
  /// </summary>
  public class RunTime : NonStadiumTimingDiBoLayout
  {
    public RunTime(NonStadiumTimingDisplayBoard board) : base(board, "RunTime")
    {
      ContentType = NonStadiumTimingDisplayContent.RunTime;
    }

    public void LoadAndShow(LiveHeatClockState hcs)
    {
      TransactionBegin();
      LoadAll();

      SetHeatClockState(hcs);

      ShowAsCurrent();

      TransactionEnd();
    }

    public void Update(LiveHeatClockState hcs)
    {
      TransactionBegin();

      SetHeatClockState(hcs);

      TransactionEnd();
    }
  }
}
