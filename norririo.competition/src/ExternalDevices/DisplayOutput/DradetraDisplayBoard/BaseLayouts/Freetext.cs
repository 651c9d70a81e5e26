/*
 * Loads the free text layout, writes the given text into its Text element and shows it as current,
 * all in one transaction.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts
{
  public class Freetext : DiBoLayoutBase
  {
    public Freetext(DisplayBoardBase board) : base(board, "Freetext")
    { }

    public virtual void LoadAndShow(string text)
    {
      TransactionBegin();
      LoadAll();

      SetText("Text", text);

      ShowAsCurrent();

      TransactionEnd();
    }
  }
}
