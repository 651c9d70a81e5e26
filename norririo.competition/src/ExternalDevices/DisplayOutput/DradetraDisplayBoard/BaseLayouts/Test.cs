/*
 * Loads the test layout and shows it as the board's current layout inside one transaction, setting
 * no values.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts
{
  public class Test : DiBoLayoutBase
  {
    public Test(DisplayBoardBase board) : base(board, "Test")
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
