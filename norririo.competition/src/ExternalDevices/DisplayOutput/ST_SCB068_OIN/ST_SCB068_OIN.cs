/*
 * Drives a four-line, ten-character text scoreboard over a CommunicationDevice link, which is
 * serial by default, showing event data, lists and per-try information as fixed-width lines. Most
 * display paths stop the pager, reset the list and result state, and format lines with
 * TextDisplayHelper.LineToXChar. They then send a clear, a frame selection, the numbered lines and
 * an erase-refresh, which SendToSCB frames and encodes, and mirror the same lines to the preview
 * control. Lists longer than one page are cycled by a DispatcherTimer whose ticks call
 * PaginateList. The connection state follows Status.IsConnected through PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.Windows.Threading;
using System.Xml.Serialization;

using BRARETEC.Communication;
using BRARETEC.SportTime;
using BRARETEC.Logging;

using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.torrazo;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Language;

namespace norririo.competition.ExternalDevices.DisplayOutput.ST_SCB068_OIN
{
    [Serializable]
    [ExternalHardware(
        DisplayName = "ST SCB068 (OIN)",
        Version = "1.0",
        ShowInManager = true,
        NeededModule = (NorririoModule)31)]
    public class ST_SCB068_OIN : CommunicationDevice, ITecDisplayOutputDevice
	{		
		#region Basics

        /// <summary>
        /// Code page 1252 maps each character to one byte, so a ten-character line is ten bytes on
        /// the wire.
        /// </summary>
        private static readonly Encoding STEncoding = Encoding.GetEncoding(1252);
        
        private ISyncHost syncHost;
		protected ucTextDisplayPreview preview;

        /// <summary>
        /// Holds every formatted line of the current list, header first, and PaginateList reads it
        /// in NumLines-sized slices; it is null while a view that is not a list is shown.
        /// </summary>
        List<string> DisplayList;
        /// <summary>
        /// The result behind the current try view; null for other content.
        /// </summary>
        Result DisplayResult;

        TecDisplayContent CurrentContent;

        /// <summary>
        /// Index of the next page to send, not of the page on screen, because PaginateList
        /// increments it after taking its slice.
        /// </summary>
        int currentPage = 0;
        DispatcherTimer PageTimer;

        public string Name { get; set; }

        [XmlIgnore]
        public UserControl SettingsControl { get; set; }
        public string GivenName { get; set; }

        [XmlIgnore]
        public NorririoModule NeededModule { get; }

        [XmlIgnore]
        public UserControl PreviewControl
        {
            get { return preview; }
        }

        /// <summary>
        /// Seconds between list pages; ShowList reads it each time it arms the timer, so a change
        /// takes effect from the next list.
        /// </summary>
        public int ListPageInterval { get; set; }

        /// <summary>
        /// Board geometry in characters and lines. Every line is formatted to NumLineChars, and the
        /// preview is sized from both values in the constructor.
        /// </summary>
        protected int NumLineChars = 10;
        protected int NumLines = 4;

        public ST_SCB068_OIN()
        {
            syncHost = Application.Current as ISyncHost;
            NeededModule = (NorririoModule)31;
            // Starts as NotAvailable; Status_PropertyChanged moves it to Connected or Disconnected
            // once the link reports IsConnected.
            ConnectionState = DisplayConnectionState.NotAvailable;

            ListPageInterval = 5;
            CurrentContent = TecDisplayContent.Clear;
            // The timer is created disabled. Clear and the Show methods turn it off before
            // drawing, and only ShowList turns it on.
            PageTimer = new DispatcherTimer();
            PageTimer.Tick += PageTimer_Tick;

            preview = new ucTextDisplayPreview();
            preview.SetNumLinesAndChars(NumLines, NumLineChars);

            SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
            SettingsControl.DataContext = this;

            Name = "ST SCB068 (OIN)";
            GivenName = "ST SCB068 (OIN)";

            // The port properties and CommunicatorSettings get the same serial defaults, with
            // Serial as the selected layer; a TCP port of 2020 is also preset.
            PortName = "COM1";
            Baud = 9600;
            Databits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;

            CommunicatorSettings.Layer = CommunicationLayer.Serial;
            CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;
            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;
            // Ties ConnectionState to the communication status for the lifetime of this object.
            Status.PropertyChanged += Status_PropertyChanged;

        }

        public event DisplayConnectionStateChangedDelegate ConnectionStateChanged;

        public void SetTimeOfDay(BRARETEC.SportTime.SportTime timeOfDay)
        {
        }


        DisplayConnectionState _connectionState;

        [XmlIgnore]
        public DisplayConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                // Unchanged values are ignored, so ConnectionStateChanged fires only on
                // transitions; it is raised through DisplayHelper with the host's invoker, which
                // is null when the application is not an ISyncHost.
                if (value == _connectionState)
                    return;

                _connectionState = value;
                DisplayHelper.SignalConnectionStateChanged(ConnectionStateChanged, syncHost?.SyncInvoke, this, _connectionState);
            }
        }


        protected override void DoProcess()
        {

        }

        void Status_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsConnected is acted on; other status changes are ignored.
            if (e.PropertyName == "IsConnected")
                ConnectionState = Status.IsConnected ? DisplayConnectionState.Connected : DisplayConnectionState.Disconnected;
        }

        protected void SendClear()
        {
            // Clear command; SendToSCB adds the framing, as it does for every command.
            string frame = "\x02" + "\x0C";
            SendToSCB(frame);
        }

        protected void SendEraseRefresh()
        {
            string frame = "\x14" + "M1";
            SendToSCB(frame);
        }

        protected void SendFrameSelection(string frameID)
        {
            // Frame selection is the command prefix plus a two-character frame ID, e.g. '03' for
            // the three-line layout used by event data and short free text.
            string frame = "\x14" + "Q" + frameID;
            SendToSCB(frame);
        }

        protected void SendLine(string lineID, string lineContent)
        {
            // A line message is the line ID followed by the already formatted content, e.g. '0010'
            // plus ten characters for the first list line.
            string frame = lineID + lineContent;
            SendToSCB(frame);
        }

        /// <summary>
        /// Wraps the message in a leading and a trailing control character, encodes it with code
        /// page 1252 and passes the bytes to the base Send.
        /// </summary>
        protected void SendToSCB(string msg)
        {
            byte[] bytes = STEncoding.GetBytes("\x01" + msg + "\x04");
            this.Send(bytes);
        }

        #endregion

        #region Singles

        /// <summary>
        /// Each tick shows the next list page, and PaginateList wraps to the first page after the
        /// last one.
        /// </summary>
        private void PageTimer_Tick(object sender, EventArgs e)
        {
            PaginateList();
        }

		/// <summary>
		/// Stops paging and drops the list and the result before blanking the board and the
		/// preview.
		/// </summary>
		public void Clear()
		{
            PageTimer.IsEnabled = false;
            DisplayResult = null; DisplayList = null;
            CurrentContent = TecDisplayContent.Clear;
            SendClear();
            preview.Clear();
		}

		public void ShowFreetext(string text)
		{
            PageTimer.IsEnabled = false;
            DisplayResult = null; DisplayList = null;
            CurrentContent = TecDisplayContent.Freetext;

            // Lines are split on Environment.NewLine only, lines beyond NumLines are dropped, and
            // a null text throws here.
            string[] lines = text.Split( new string[] { Environment.NewLine },StringSplitOptions.None );
            List<string> texts = new List<string>();
            for( int i = 0; i < Math.Min( lines.Length, NumLines ); i++ )
                texts.Add( TextDisplayHelper.LineToXChar( GetOutputText( lines[i] ), NumLineChars, TextDisplayHelper.LinePosition.Center ) );

            // Up to three lines use frame '03' with line IDs 0000 to 0002, and four lines use
            // frame '02' with IDs 0010 to 0013. For example, two input lines give two centred
            // lines plus one blank line, sent as 0000, 0001 and 0002.
            int fillTo = (texts.Count < 4) ? 3 : NumLines;
            string emptyLine = TextDisplayHelper.LineToXChar( "", NumLineChars, TextDisplayHelper.LinePosition.Left );
            for( int i = texts.Count; i < fillTo; i++ )
                texts.Add( emptyLine );

            string frameID = "02";
            string lineIDBase = "001";
            if( fillTo == 3 )
            {
                frameID = "03";
                lineIDBase = "000";
            }

            // Full redraw order: clear, select the frame, send each line, then SendEraseRefresh.
            SendClear();
            SendFrameSelection( frameID );
            for( int i = 0; i < texts.Count; i++ )
                SendLine( lineIDBase + i.ToString(), texts[i] );
            SendEraseRefresh();

            preview.Text( texts );
		}

		/// <summary>
		/// Only blanks the board; the ID is not used.
		/// </summary>
		public void ShowMedia( int ID )
		{
            Clear();
		}

		public void ShowEventData( HeatGroup hg )
		{
            PageTimer.IsEnabled = false;
            DisplayResult = null; DisplayList = null;
            CurrentContent = TecDisplayContent.EventData;

            // A null heat group blanks the board, and the call to Clear also sets CurrentContent
            // to Clear.
            if( hg == null )
            {
                Clear();
                return;
            }
            
            // Missing event lines are replaced by blank lines, and the third line is always the
            // heat group's time as hh:mm, centred.
            List<string> lines = GetEventLines( hg );
            string first = TextDisplayHelper.LineToXChar( "", NumLineChars, TextDisplayHelper.LinePosition.Left );
            if( lines.Count > 0 )
                first = lines[0];
            string second = TextDisplayHelper.LineToXChar( "", NumLineChars, TextDisplayHelper.LinePosition.Left );
            if( lines.Count > 1 )
                second = lines[1];
            string third = TextDisplayHelper.LineToXChar( hg.Time.ToString( "hh\\:mm" ), NumLineChars, TextDisplayHelper.LinePosition.Center );

            SendClear();
            SendFrameSelection( "03" );
            SendLine( "0000", first );
            SendLine( "0001", second );
            SendLine( "0002", third );
            SendEraseRefresh();

            preview.Text( new List<string>() { first, second, third } );
		}

		public void ShowWarmUpCountdown( HeatGroup hg )
		{
            ShowEventData( hg ); // no wUCD here
		}

		/// <summary>
		/// Page one is a header of up to two event lines, a blank line and the centred start-list
		/// title, padded to NumLines, so competitors always start on page two. With NumLines at 4
		/// and a full header, six competitors make ten lines and three pages.
		/// </summary>
		public void ShowStartList( HeatGroup hg, List<SingleEntry> list )
        {
            List<string> texts = new List<string>();
            
            string empty = TextDisplayHelper.LineToXChar( "", NumLineChars, TextDisplayHelper.LinePosition.Left );
            
            List<string> eventLines = GetEventLines( hg );
            eventLines.Add( empty );
            eventLines.Add( TextDisplayHelper.LineToXChar( GetOutputText( DisplayLanguage.Instance.TecListTitleStartList ), NumLineChars, TextDisplayHelper.LinePosition.Center ) );

            texts.AddRange( eventLines );
            for( int i = eventLines.Count; i < NumLines; i++ )
                texts.Add( empty );

            foreach( SingleEntry single in list )			
            {
                string entryLine = TextDisplayHelper.LineToXChar( GetOutputText( DisplayHelper.GetShortenedName( single.Competitor, NumLineChars, true ) ), NumLineChars, TextDisplayHelper.LinePosition.Left );
                texts.Add( entryLine );
            }

            ShowList( TecDisplayContent.StartList, hg, texts );
        }

        public void ShowResultList( HeatGroup hg, List<SingleEntry> list )
        {
            List<string> texts = new List<string>();

            string empty = TextDisplayHelper.LineToXChar( "", NumLineChars, TextDisplayHelper.LinePosition.Left );
            // Shows the standing title while the heat group is InProgress and the results title
            // otherwise; hg must not be null here because State is read directly.
            string title = hg.State == HeatgroupState.InProgress ? DisplayLanguage.Instance.TecListTitleStanding : DisplayLanguage.Instance.TecListTitleResults;
            List<string> eventLines = GetEventLines( hg );
            eventLines.Add( empty );
            eventLines.Add( TextDisplayHelper.LineToXChar( GetOutputText( title ), NumLineChars, TextDisplayHelper.LinePosition.Center ) );

            texts.AddRange( eventLines );
            for( int i = eventLines.Count; i < NumLines; i++ )
                texts.Add( empty );

            foreach( SingleEntry single in list )
            {
                string entryLine = GetResultListLine( single );
                texts.Add( entryLine );
            }

            ShowList( TecDisplayContent.ResultList, hg, texts );
        }

        /// <summary>
        /// Winners have no header page, so their rows start on page one.
        /// </summary>
        public void ShowWinners( HeatGroup hg, List<SingleEntry> list )
        {
            List<string> texts = new List<string>();

            foreach( SingleEntry single in list )
            {
                string entryLine = GetResultListLine( single );
                texts.Add( entryLine );
            }
           
            ShowList( TecDisplayContent.Winners, hg, texts );
        }

        /// <summary>
        /// The rank text comes first and the name is shortened to the remaining width; a
        /// four-character rank text leaves six characters for the name. A null entry gives a blank
        /// line.
        /// </summary>
        protected string GetResultListLine( SingleEntry entry )
        {
            if( entry == null )
                return TextDisplayHelper.LineToXChar( "", NumLineChars, TextDisplayHelper.LinePosition.Left );

            RankType type = RankOfInterestHelper.GetRankOfInterest( entry );
            string rankText = DisplayHelper.GetRankOrNoMarkText( entry, type, true );
            return TextDisplayHelper.LineToXChar( rankText + GetOutputText( DisplayHelper.GetShortenedName( entry.Competitor, NumLineChars - rankText.Length, true ) ), NumLineChars, TextDisplayHelper.LinePosition.Left );
        }

        public void ShowBeforeTry( Result result, TimeSpan? ts )
        {
            PageTimer.IsEnabled = false;
            DisplayResult = result; DisplayList = null;
            CurrentContent = TecDisplayContent.BeforeTry;

            if( result == null )
            {
                Clear();
                return;
            }

            string name = GetOutputText( DisplayHelper.GetShortenedName( result.Entry?.Competitor, NumLineChars, true ) );
            string nation = GetOutputText( DisplayHelper.GetNation( result.Entry.Competitor ) );
            // The bib gets a trailing space as a separator, and the nation is formatted to the
            // width left over so the bib ends the line; bib '123' becomes '123 ' and leaves six
            // characters for the nation.
            string bib = result.Entry?.Competitor?.Bib + " ";
            string tryLabel = GetOutputText( DisplayLanguage.Instance.TecTryLabelShort );

            string firstLine = TextDisplayHelper.LineToXChar( name, NumLineChars, TextDisplayHelper.LinePosition.Left );
            string secondLine = TextDisplayHelper.LineToXChar( nation, NumLineChars - (string.IsNullOrWhiteSpace( bib ) ? 0 : bib.Length), TextDisplayHelper.LinePosition.Left ) + bib;

            string thirdLine = "";
            string frameID = "";
            string line1ID = "";
            string line2ID = "";
            string line3ID = "";

            if(result.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                frameID = "00";
                line1ID = "0000";
                line2ID = "0001";
                line3ID = "0002";

                // The try number is one more than the length of the formatted tries string, so a
                // two-character string shows try 3. The height is right-aligned because the label
                // is formatted into the width that remains.
                int tryNumber = DisplayHelper.GetHighJumpTriesFormatted( result ).Length + 1;
                string rightSide = DisplayHelper.GetHeightFormatted( result );

                thirdLine = TextDisplayHelper.LineToXChar( tryLabel + tryNumber.ToString(), NumLineChars - rightSide.Length, TextDisplayHelper.LinePosition.Left ) + rightSide;
            }
            else
            {
                frameID = "10";
                line1ID = "0005";
                line2ID = "0006";
                line3ID = "0007";

                // The try label is followed by the formatted try info, left-aligned over the full
                // width.
                string tryInfo = DisplayHelper.GetTryFormatted( result );
                thirdLine = TextDisplayHelper.LineToXChar( tryLabel + tryInfo , NumLineChars, TextDisplayHelper.LinePosition.Left );
            }

            SendClear();
            SendFrameSelection( frameID );
            SendLine( line1ID, firstLine );
            SendLine( line2ID, secondLine );
            SendLine( line3ID, thirdLine );
            SendEraseRefresh();

            preview.Text( new List<string> { firstLine, secondLine, thirdLine } );
        }

		/// <summary>
		/// Builds the name and bib lines as ShowBeforeTry does, but the third line carries the rank
		/// or no-mark text, prefixed with TecRecordLabelShort when GetRank returns a rank for the
		/// chosen rank type.
		/// </summary>
		public void ShowAfterTry( Result result )
		{
            PageTimer.IsEnabled = false;
            DisplayResult = result; DisplayList = null;
            CurrentContent = TecDisplayContent.AfteryTry;

            if( result == null )
            {
                Clear();
                return;
            }
			
            string name = GetOutputText( DisplayHelper.GetShortenedName( result.Entry?.Competitor, NumLineChars, true ) );
            string nation = GetOutputText( DisplayHelper.GetNation( result.Entry.Competitor ) );
            string bib = result.Entry?.Competitor?.Bib + " ";
            RankType type = RankOfInterestHelper.GetRankOfInterest( result.Entry );
            string rankText = DisplayHelper.GetRankOrNoMarkText( result.Entry, type, false );
            string resultText = GetOutputText( RankOfInterestHelper.GetRank( result.Entry, type ) != null ? DisplayLanguage.Instance.TecRecordLabelShort + rankText : rankText );

            string firstLine = TextDisplayHelper.LineToXChar( name, NumLineChars, TextDisplayHelper.LinePosition.Left );
            string secondLine = "";
            string thirdLine = "";

            string frameID = "";
            string line1ID = "";
            string line2ID = "";
            string line3ID = "";

            if( result.Entry.Round.Event.Type == EventType.VerticalJump )
            {
                frameID = "01";
                line1ID = "0000";
                line2ID = "0001";
                line3ID = "0002";

                string middle = DisplayHelper.GetHighJumpTriesFormatted( result );
                string rightSide = DisplayHelper.GetHeightFormatted( result );

                // For vertical jumps (frame '01') the nation fills NumLineChars - 4 and the tries
                // take a fixed four-character block, while the height is right-aligned on the
                // third line.
                secondLine = TextDisplayHelper.LineToXChar( nation, NumLineChars - 4, TextDisplayHelper.LinePosition.Left ) + TextDisplayHelper.LineToXChar( middle, 4, TextDisplayHelper.LinePosition.Left );
                thirdLine = TextDisplayHelper.LineToXChar( resultText, NumLineChars - rightSide.Length, TextDisplayHelper.LinePosition.Left ) + rightSide;
            }
            else
            {
                line1ID = "0005";
                line2ID = "0006";
                line3ID = "0007";

                secondLine = TextDisplayHelper.LineToXChar( nation, NumLineChars - ( string.IsNullOrWhiteSpace( bib ) ? 0 : bib.Length), TextDisplayHelper.LinePosition.Left ) + bib;
                string rightSide = DisplayHelper.GetValueFormatted( result, false );
                // Positive values use frame '11' with the value right-aligned after the result
                // text. Zero or negative values use frame '13' with the value in a fixed
                // three-character block after seven characters of result text.
                if( result.Value > 0 )
                {
                    frameID = "11";
                    thirdLine = TextDisplayHelper.LineToXChar( resultText, NumLineChars - rightSide.Length, TextDisplayHelper.LinePosition.Left ) + rightSide;
                }
                else
                {
                    frameID = "13";
                    thirdLine = TextDisplayHelper.LineToXChar( resultText, NumLineChars-3, TextDisplayHelper.LinePosition.Left ) + TextDisplayHelper.LineToXChar( rightSide, 3, TextDisplayHelper.LinePosition.Left );
                }
            }

            SendFrameSelection( frameID );
            SendLine( line1ID, firstLine );
            SendLine( line2ID, secondLine );
            SendLine( line3ID, thirdLine );
            SendEraseRefresh();

            preview.Text( new List<string> { firstLine, secondLine, thirdLine } );
		}

		/// <summary>
		/// Sets the content kind, but the Clear that follows resets it to Clear and blanks the
		/// board; the entry is not used.
		/// </summary>
		public void ShowSinglePresentation( SingleEntry entry )
		{
            PageTimer.IsEnabled = false;
            DisplayResult = null; DisplayList = null;
            CurrentContent = TecDisplayContent.SinglePresentation;
            Clear();
		}

		public void ShowSingleResult( SingleEntry entry )
		{
            PageTimer.IsEnabled = false;
            DisplayResult = null; DisplayList = null;
            CurrentContent = TecDisplayContent.SingleResult;
            Clear();
		}

        public void UpdateConcentrationTime( System.TimeSpan? ts )
		{
		}

        public void UpdateTryValidity( Result result )
		{
		}
        #endregion --- Singles


        /// <summary>
        /// Stops any running pager, stores the lines and shows page one at once. The timer is armed
        /// only when the lines exceed one page, so a list of exactly NumLines lines stays still.
        /// </summary>
        protected void ShowList( TecDisplayContent content, HeatGroup hg, List<string> list )
        {
            PageTimer.IsEnabled = false;
            CurrentContent = content;
            DisplayResult = null;
            
            DisplayList = list;
            currentPage = 0;
            PaginateList();
            if (list.Count > NumLines)
            {
                PageTimer.Interval = TimeSpan.FromSeconds( ListPageInterval );
                PageTimer.IsEnabled = true;
            }
        }

        protected void PaginateList()
        {
            // A null or empty list blanks the board instead of sending an empty page.
            if( DisplayList == null || DisplayList.Count == 0 )
            {
                Clear();
                return;
            }

            List<string> page = DisplayList.Skip( currentPage * NumLines ).Take( NumLines ).ToList();
            if( page.Count == 0 )
            {
                currentPage = 0;
                PaginateList();
                return;
            }
            string empty = TextDisplayHelper.LineToXChar( "", NumLineChars, TextDisplayHelper.LinePosition.Left );
            for( int i = page.Count; i < NumLines; i++ )
                page.Add( empty );

            // Incremented before sending, so currentPage names the next page to show.
            currentPage++;

            SendClear();
            SendFrameSelection( "02" );

            // Lists always use frame '02' with line IDs from 0010 upward, which is 0010 to 0013
            // for four lines.
            string lineIDBase = "001";
            for( int i = 0; i < page.Count; i++ )
                SendLine( lineIDBase + i.ToString(), page[i] );

            SendEraseRefresh();

            preview.Text( page );
        }


        

        /// <summary>
        /// Returns up to two centred lines, the event name with info and then a class or category
        /// line; a null heat group gives an empty list.
        /// </summary>
        protected List<string> GetEventLines( HeatGroup hg )
        {
            List<string> lines = new List<string>();
            if( hg == null )
                return lines;

            string round = TextDisplayHelper.LineToXChar( GetOutputText( hg.Round?.Event?.NameWithInfo ), NumLineChars, TextDisplayHelper.LinePosition.Center );
            lines.Add( round );

            string classText = hg.Round?.Event?.getClassesString( false, false, true );
            // If the default classes string is wider than a line, the variant with the second flag
            // set is used instead, and a non-blank CategoryString overrides both.
            if( classText != null && classText.Length > NumLineChars )
                classText = hg.Round?.Event?.getClassesString(false, true, true);

            if( !string.IsNullOrWhiteSpace( hg.Round?.Event?.CategoryString ) )
                classText = hg.Round.Event.CategoryString;

            string time = TextDisplayHelper.LineToXChar( GetOutputText( classText ), NumLineChars, TextDisplayHelper.LinePosition.Center );
            lines.Add( time );

            return lines;
        }
        
        /// <summary>
        /// Every displayed string passes through here and is returned unchanged.
        /// </summary>
        public static string GetOutputText( string text )
        {
            return text;
        }

    }
}
