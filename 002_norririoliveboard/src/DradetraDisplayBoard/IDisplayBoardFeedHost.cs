using System.IO;
using System.Windows;
using System.Windows.Controls;
using DisplayBoard.Client;
using DisplayBoard.Communication;
using norririo.resources.DataIo;
using norririo.resources.Language;
using norririo.competition;
using norririo.competition.Helper;
using norririo.competition.LenexIo;
using norririo.competition.LenexIo.EntryIo.Helper;
using norririo.competition.LenexIo.EntryDto;
using norririo.competition.frameworks.parameters;
using norririo.liveboard.LiveBoardData;
using norririo.liveboard.DisplayBoardData;
using IOPath = System.IO.Path;
using norririo.resources;
using System.Net.Sockets;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.client;
using Xceed.Wpf.Toolkit;
using norririo.liveboard.LiveBoardData.LiveBoardFlow;
using norririo.resources.Language.Local;
using norririo.liveboard.PreparedInserts;
using norririo.launcher;
using norririo.client.competition;

namespace norririo.liveboard.DradetraDisplayBoard
{
    /// <summary>
    /// Host that the display-board feed uses for behaviour, DTO creation and layout output.
    /// </summary>
    public interface IDisplayBoardFeedHost
    {
        DisplayBehaviour Behaviour { get; }
        LiveBoardDtoFactory DtoFactory { get; }
        void PrepareListLayout(DisplayBoardClientLayout layout);
        /// <summary>
        /// By default a layout goes through the normal show flow; showDirectly is passed for a
        /// direct show.
        /// </summary>
        void ShowLayout(DisplayBoardClientLayout layout, bool showDirectly = false);
    }
}
