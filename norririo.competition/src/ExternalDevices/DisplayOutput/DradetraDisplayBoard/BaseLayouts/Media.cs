/*
 * Shows a slideshow layout that repeats images with a fade every five seconds, taking them from a
 * folder chosen by the given id.
 */
using System;
using System.IO;
using DisplayBoard.Communication;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts
{
  public class Media : DiBoLayoutBase
  {
    public Media(DisplayBoardBase board) : base(board, "Slideshow")
    { }

    public void LoadAndShow(int id)
    {
      TransactionBegin();
      LoadAll();

      SetProperty("Slideshow", "ChangeInterval", TimeSpan.FromSeconds(5));
      SetProperty("Slideshow", "TransitionMode", TransitionTypes.Fade);

      // The path is Logos joined with the id. For id 1, a second Logos entry is appended after a
      // bar, per the inline note on sponsors and backgrounds.
      var path = Path.Combine("Logos", id.ToString());
      if(id == 1)
        path += "|Logos"; //sponsors and backgrounds
      SetProperty("Slideshow", "Path", path);
      SetProperty("Slideshow", "Repeat", true);

      ShowAsCurrent();

      TransactionEnd();
    }
  }
}
