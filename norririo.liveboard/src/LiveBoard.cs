/*
 * Declares a parameterless callback type for signalling that initialisation has finished, and the
 * live-board output modes. Both decorated modes name exactly one licensed module each;
 * DradetraDisplayBoard carries no decorator.
 */
using System.IO;
using DisplayBoard.Client;
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.competition.Helper;
using norririo.liveboard.PreparedInserts;
using norririo.liveboard.LiveBoardData;
using norririo.liveboard.DradetraDisplayBoard;
using norririo.resources.Helper;
using norririo.resources;
using IOPath = System.IO.Path;
using norririo.resources.Language;
using GongSolutions.Wpf.DragDrop.Utilities;
using norririo.resources.Internationalization;
using norririo.torrazo;

namespace norririo.liveboard
{
    public delegate void InitializationFinishedDelegate();

    public enum LiveBoardMode
    {
        DradetraDisplayBoard,
        [LicenseDecorator(new NorririoModule[] { NorririoModule.LiveboardLorvelioG })]
        LorvelioGS2,
        [LicenseDecorator(new NorririoModule[] { NorririoModule.LiveboardSls })]
        DradetraStreamingGraphics,
    }
}
