/*
 * Declares what a display-board feed needs from the object hosting it: the display behaviour, a
 * factory for live-board DTOs, and two calls on a client layout, one to prepare a list layout and
 * one to show a layout. When callers leave out showDirectly, it is false.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DisplayBoard.Client;
using DisplayBoard.Communication;
using norririo.resources.Language;
using norririo.competition;
using norririo.competition.Helper;
using norririo.liveboard.LiveBoardData;
using IOPath = System.IO.Path;
using norririo.resources;
using System.Net.Sockets;
using norririo.competition.ExternalDevices.DisplayOutput;
using Xceed.Wpf.Toolkit;
using norririo.liveboard.PreparedInserts;

namespace norririo.liveboard.DradetraDisplayBoard
{
    public interface IDisplayBoardFeedHost
    {
        DisplayBehaviour Behaviour { get; }
        LiveBoardDtoFactory DtoFactory { get; }
        void PrepareListLayout(DisplayBoardClientLayout layout);
        void ShowLayout(DisplayBoardClientLayout layout, bool showDirectly = false);
    }
}
