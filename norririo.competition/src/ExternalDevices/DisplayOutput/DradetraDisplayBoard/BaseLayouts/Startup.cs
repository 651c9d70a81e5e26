/*
 * Loads the startup layout and shows it as the board's current layout inside one transaction,
 * setting no values.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts
{
  public class Startup : DiBoLayoutBase
  {
    public Startup(DisplayBoardBase board) : base(board, "Startup")
    { }

    public virtual void LoadAndShow(string text)
    {
      TransactionBegin();
      LoadAll();

      ShowAsCurrent();

      TransactionEnd();
    }
  }
}
