/*
 * Drives UDP text scoreboards. Each display request (list, current attempt, result, free text,
 * media, clear) first resets the shared display state: CurrentContent, DisplayResult, DisplayList
 * and the page timer. It then builds fixed-width lines, either here or in a subclass formatter,
 * and passes them to SendLines. SendLines joins the lines into one content packet and pairs it
 * with a control packet that selects a list number, and both go to every board with a parsed
 * address. A list longer than NumLines is paged by a dispatcher timer that calls PaginateList
 * every ListPageInterval seconds, wrapping back to the first page. Subclasses set NumLines and
 * NumLineChars and implement the result, current-attempt and event-data formatters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.DisplayOutput.DaldemexRTNM;
using norririo.competition.Helper;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using BRARETEC.SportTime;
using RankOfInterestHelper = norririo.competition.Helper.RankOfInterestHelper;

namespace norririo.competition.ExternalDevices.DisplayOutput.DaldemexRTNM
{
	/// <summary>
	/// Abstract base that is hidden from the manager; concrete subclasses fix the display geometry
	/// and implement SendResult, SendCurrent and SendEventData.
	/// </summary>
	[Serializable]
	[ExternalHardwareAttribute(DisplayName = "Generic RTNM DO NOT USE", Version = "1.0", ShowInManager = false, NeededModule = NorririoModule.TorrazoSingle)]
	public abstract class DaldemexRTNM : ITecDisplayOutputDevice
	{
		#region interface stuff

		public string Name { get; set; }

		public string GivenName { get; set; }

		[XmlIgnore] public NorririoModule NeededModule { get; protected set; }

		public void AfterCreation()
		{
		}

		#endregion

		/// <summary>
		/// One unconnected client serves every board, so each Send call names its own endpoint.
		/// </summary>
		private System.Net.Sockets.UdpClient udpClient;
		/// <summary>
		/// The list number is appended to this prefix to form the control text; for example, list 0
		/// sends the prefix followed by "0".
		/// </summary>
		private string listIndicator = "S=x";
		private string brightnesIndicator = "L";
		/// <summary>
		/// Prefix placed before the joined lines in every content packet.
		/// </summary>
		private string contentIndicator = "JW\0\0";
		/// <summary>
		/// Code page 1252 is a single-byte encoding, so each character of a line becomes exactly
		/// one byte in the packet.
		/// </summary>
		private System.Text.Encoding udpEncoding = System.Text.Encoding.GetEncoding(1252);
		protected abstract void SendResult(Result result);
		protected abstract void SendCurrent(Result result, TimeSpan? time);
		protected abstract void SendEventData(HeatGroup hg);
		/// <summary>
		/// List number used by SendLines; nothing here assigns it, so it keeps the int default 0
		/// unless a subclass sets it.
		/// </summary>
		protected int NumTextList;
		/// <summary>
		/// Defaults only; each subclass overwrites NumLineChars and NumLines in its constructor and
		/// then resizes the preview.
		/// </summary>
		protected int NumLineChars = 16;
		protected int NumLines = 3;
		/// <summary>
		/// Seconds between list pages; ShowList reads it each time a paged list starts, so a change
		/// takes effect from the next list.
		/// </summary>
		public int ListPageInterval { get; set; }

		/// <summary>
		/// The send methods loop over a ToArray snapshot of this list, so editing it from the
		/// settings page cannot break a loop that is already running.
		/// </summary>
		public ObservableList<DaldemexRTNMBoard> Boards { get; set; }

		/// <summary>
		/// syncHost is null when the running application does not implement ISyncHost;
		/// connection-state events are then raised without it. The DispatcherTimer and the two
		/// UserControls tie this object to the thread that constructs it.
		/// </summary>
		protected DaldemexRTNM()
		{
			NeededModule = NorririoModule.TorrazoSingle;
			this.syncHost = System.Windows.Application.Current as ISyncHost;
			this.ConnectionState = DisplayConnectionState.NotAvailable;
			this.Boards = new ObservableList<DaldemexRTNMBoard>();
			this.udpClient = new System.Net.Sockets.UdpClient();
			ListPageInterval = 5;
			this.CurrentContent = TecDisplayContent.Clear;
			// The timer starts disabled; only ShowList enables it, and Clear and every other Show
			// method disable it again.
			PageTimer = new DispatcherTimer();
			PageTimer.Tick += PageTimer_Tick;
			this.preview = new ucTextDisplayPreview();
			this.SettingsControl = new DaldemexRTNMSetting(this);
		}

		private void PageTimer_Tick(object sender, EventArgs e)
		{
			PaginateList();
		}

		/// <summary>
		/// For each board that can send, the control packet and then the content packet go out, and
		/// this pair is repeated three times. An exception ends all remaining sends and is logged
		/// as a warning instead of being thrown, so the caller carries on.
		/// </summary>
		protected void SendControlAndContent(byte[] controlBytes, byte[] contentBytes)
		{
			try
			{
				foreach (var board in (from b in this.Boards
									   where b.CanSend
									   select b).ToArray())
				{
					for (int i = 1; i <= 3; i++) //für Wind RTs nötig
					{
						this.udpClient.Send(controlBytes, controlBytes.Length, board.ipEndPointControl);
						this.udpClient.Send(contentBytes, contentBytes.Length, board.ipEndPointContent);
					}
				}
			}
			catch (Exception ex)
			{
				norririo.resources.GlobalListener.Instance.NotifyGlobalLog(this, "Sending RTNM ControlAndContent Error: " + ex, norririo.resources.GlobalLogLevel.Warning);
			}
		}

		/// <summary>
		/// Same repetition and error handling as SendControlAndContent, but without a content
		/// packet; used for brightness and for selecting a stored list.
		/// </summary>
		protected void SendControlOnly(byte[] controlBytes)
		{
			try
			{
				foreach (var board in (from b in this.Boards
									   where b.CanSend
									   select b).ToArray())
				{
					for (int i = 1; i <= 3; i++) //für Wind RTs nötig
					{
						this.udpClient.Send(controlBytes, controlBytes.Length, board.ipEndPointControl);
					}
				}
			}
			catch (Exception ex)
			{
				norririo.resources.GlobalListener.Instance.NotifyGlobalLog(this, "Sending Control Error: " + ex, norririo.resources.GlobalLogLevel.Warning);
			}
		}

		protected void SendLines(List<string> lines)
		{
			SendLinesToList(this.NumTextList, lines);
		}

		/// <summary>
		/// A null or empty list sends nothing and leaves the preview unchanged. Otherwise lines are
		/// joined with '\r' and the last one ends with '\0'; for example, "A" and "B" become prefix
		/// + "A\rB\0". The preview is updated even when sending failed and was only logged.
		/// </summary>
		protected void SendLinesToList(int numList, List<string> lines)
		{
			if (lines == null || lines.Count == 0)
				return;
			string content = this.contentIndicator;
			for (int i = 0; i < lines.Count; i++)
				content += lines[i] + (i == lines.Count - 1 ? '\0' : '\r');
			byte[] control = udpEncoding.GetBytes(listIndicator + numList);
			byte[] datas = udpEncoding.GetBytes(content);
			SendControlAndContent(control, datas);
			preview.Text(lines);
		}

		/// <summary>
		/// Maps a 1–100 percentage to a two-digit level from 00 to 99 by subtracting one and
		/// clamping. For example, 100 becomes "99", 1 becomes "00", 0 or a negative value becomes
		/// "00", and 150 becomes "99".
		/// </summary>
		public void SendBrightness(int percent)
		{
			percent--;
			if (percent >= 100)
				percent = 99;
			else if (percent < 0)
				percent = 0;
			byte[] control = System.Text.Encoding.Default.GetBytes(brightnesIndicator + percent.ToString("00"));
			SendControlOnly(control);
		}

		/// <summary>
		/// Selects a list stored on the board by its number; no content packet is sent, and the
		/// preview shows the advertising for that number.
		/// </summary>
		private void SendAdvertising(int numList)
		{
			byte[] control = udpEncoding.GetBytes(listIndicator + numList);
			SendControlOnly(control);
			preview.Advertising(numList);
		}

		[XmlIgnore] public UserControl SettingsControl { get; set; }
		[XmlIgnore] public System.Windows.Threading.Dispatcher Dispatcher { get; set; }

		protected ucTextDisplayPreview preview;

		[XmlIgnore] public UserControl PreviewControl => this.preview;

		#region notify display connection state changed event

		public event DisplayConnectionStateChangedDelegate ConnectionStateChanged;

		#endregion

		#region ITecDisplayOutputDevice interface

		public void SetTimeOfDay(SportTime timeOfDay)
		{
		}

		private DisplayConnectionState _connectionState;

		private ISyncHost syncHost;

		[XmlIgnore]
		public DisplayConnectionState ConnectionState
		{
			// The setter ignores a value equal to the current one, so listeners hear only real
			// changes. When a sync host exists, the event is raised through its SyncInvoke.
			get => _connectionState;
			set
			{
				if (value == _connectionState)
					return;
				_connectionState = value;
				DisplayHelper.SignalConnectionStateChanged(ConnectionStateChanged, syncHost?.SyncInvoke, this, _connectionState);
			}
		}

		public void StopListening()
		{
		}

		public bool StartListening()
		{
			return true;
		}

		public void ShowEventData(HeatGroup hg)
		{
			// With the timer stopped and DisplayList null, no page tick can overwrite the event
			// data.
			this.PageTimer.IsEnabled = false;
			this.DisplayResult = null;
			this.DisplayList = null;
			this.CurrentContent = TecDisplayContent.EventData;
			SendEventData(hg);
		}

		/// <summary>
		/// list must not be null, because its Count is read after the first page is sent. The first
		/// page goes out at once, and the timer starts only when entries exceed NumLines; for
		/// example, 7 entries on 3 lines give pages of 3, 3 and 1 before wrapping.
		/// </summary>
		protected void ShowList(TecDisplayContent content, HeatGroup hg, List<SingleEntry> list)
		{
			this.PageTimer.IsEnabled = false;
			this.CurrentContent = content;
			this.DisplayResult = null;
			this.DisplayList = list;
			this.currentPage = 0;
			this.PaginateList();
			if (list.Count > this.NumLines)
			{
				PageTimer.Interval = TimeSpan.FromSeconds(this.ListPageInterval);
				this.PageTimer.IsEnabled = true;
			}
		}

		public void ShowStartList(HeatGroup hg, List<SingleEntry> list)
		{
			ShowList(TecDisplayContent.StartList, hg, list);
		}

		public void ShowResultList(HeatGroup hg, List<SingleEntry> list)
		{
			ShowList(TecDisplayContent.ResultList, hg, list);
		}

		public void ShowWinners(HeatGroup hg, List<SingleEntry> list)
		{
			ShowList(TecDisplayContent.Winners, hg, list);
		}

		/// <summary>
		/// current try
		/// </summary>
		/// <param name="result"></param>
		/// <param name="time"></param>
		public void ShowBeforeTry(Result result, TimeSpan? time)
		{
			this.PageTimer.IsEnabled = false;
			// Kept so that UpdateConcentrationTime can resend the same attempt with a new time.
			this.DisplayResult = result;
			this.DisplayList = null;
			this.CurrentContent = TecDisplayContent.BeforeTry;
			SendCurrent(result, time);
		}

		/// <summary>
		/// valid try
		/// </summary>
		/// <param name="result"></param>
		public void ShowAfterTry(Result result)
		{
			this.PageTimer.IsEnabled = false;
			this.DisplayResult = result;
			this.DisplayList = null;
			this.CurrentContent = TecDisplayContent.AfteryTry;
			SendResult(result);
		}

		public void ShowSinglePresentation(SingleEntry entry)
		{
			if (entry == null)
			{
				Clear();
				return;
			}
			this.PageTimer.IsEnabled = false;
			this.DisplayResult = null;
			this.DisplayList = null;
			this.CurrentContent = TecDisplayContent.SinglePresentation;
			Clear();
		}

		public void ShowSingleResult(SingleEntry entry)
		{
			if (entry == null)
			{
				Clear();
				return;
			}
			this.PageTimer.IsEnabled = false;
			this.DisplayResult = null;
			this.DisplayList = null;
			this.CurrentContent = TecDisplayContent.SingleResult;
			Clear();
		}

		/// <summary>
		/// Acts only while BeforeTry is showing and reuses the stored DisplayResult; in any other
		/// state the time update is dropped.
		/// </summary>
		public void UpdateConcentrationTime(TimeSpan? time)
		{
			if (CurrentContent != TecDisplayContent.BeforeTry)
				return;
			SendCurrent(this.DisplayResult, time);
		}

		public void UpdateTryValidity(Result result)
		{
		}

		/// <summary>
		/// Splits on Environment.NewLine, keeps at most NumLines lines, centers each to
		/// NumLineChars and pads with blank lines. For example, four input lines on a two-line
		/// board send only the first two.
		/// </summary>
		public void ShowFreetext(string text)
		{
			PageTimer.IsEnabled = false;
			this.DisplayResult = null;
			this.DisplayList = null;
			this.CurrentContent = TecDisplayContent.Freetext;
			string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			List<string> list = new List<string>();
			for (int i = 0; i < Math.Min(lines.Length, NumLines); i++)
			{
				var tmp = lines[i];
				list.Add(TextDisplayHelper.LineToXChar(tmp, this.NumLineChars, TextDisplayHelper.LinePosition.Center));
			}
			string empty = TextDisplayHelper.LineToXChar("", this.NumLineChars, TextDisplayHelper.LinePosition.Left);
			for (int i = list.Count; i < NumLines; i++)
				list.Add(empty);
			SendLines(list);
		}

		public void ShowMedia(int ID)
		{
			// IDs of 1 and above select that stored list; 0 or a negative ID clears the board
			// instead.
			if (ID > 0)
			{
				this.PageTimer.IsEnabled = false;
				this.DisplayResult = null;
				this.DisplayList = null;
				this.CurrentContent = TecDisplayContent.Advertising;
				SendAdvertising(ID);
			}
			else
				Clear();
		}

		public void Clear()
		{
			this.PageTimer.IsEnabled = false;
			this.DisplayResult = null;
			this.DisplayList = null;
			this.CurrentContent = TecDisplayContent.Clear;
			// A blank line is padded to full width, so the board receives NumLines blank lines
			// rather than an empty list, which SendLinesToList would skip.
			string empty = TextDisplayHelper.LineToXChar("", this.NumLineChars, TextDisplayHelper.LinePosition.Left);
			List<string> lines = new List<string>();
			for (int i = 0; i < this.NumLines; i++)
				lines.Add(empty);
			SendLines(lines);
		}

		public void ShowWarmUpCountdown(HeatGroup hg)
		{
			this.ShowEventData(hg);
		}

		private Result DisplayResult;
		private List<SingleEntry> DisplayList;
		private TecDisplayContent CurrentContent;
		/// <summary>
		/// Index of the next page PaginateList will send; ShowList resets it to 0.
		/// </summary>
		private int currentPage = 0;
		private DispatcherTimer PageTimer;

		/// <summary>
		/// A null or empty list clears the board. A page index past the end resets to 0 and retries
		/// once, which cannot loop because the list is non-empty. For example, 5 entries on 2 lines
		/// give pages 0, 1 and 2 with 2, 2 and 1 entries, and the next tick wraps to page 0.
		/// </summary>
		protected void PaginateList()
		{
			if (this.DisplayList == null || this.DisplayList.Count == 0)
			{
				Clear();
				return;
			}
			List<SingleEntry> list = this.DisplayList.Skip(this.currentPage * this.NumLines).Take(this.NumLines).ToList();
			if (list.Count == 0)
			{
				currentPage = 0;
				PaginateList();
				return;
			}
			List<string> lines = new List<string>();
			foreach (var e in list)
			{
				if (this.CurrentContent == TecDisplayContent.StartList)
					lines.Add(GetStartListLine(e));
				else if (this.CurrentContent == TecDisplayContent.ResultList)
					lines.Add(GetResultListLine(e));
			}
			string empty = TextDisplayHelper.LineToXChar("", this.NumLineChars, TextDisplayHelper.LinePosition.Left);
			for (int i = lines.Count; i < this.NumLines; i++)
				lines.Add(empty);
			// Advanced before sending, so the next timer tick shows the following page.
			currentPage++;
			SendLines(lines);
		}

		/// <summary>
		/// Heat position and a dot, then the name shortened to the remaining width. For example,
		/// position 12 on 16 characters leaves 13 characters for the name. A null entry gives a
		/// blank line.
		/// </summary>
		protected string GetStartListLine(SingleEntry entry)
		{
			if (entry == null)
				return TextDisplayHelper.LineToXChar("", this.NumLineChars, TextDisplayHelper.LinePosition.Left);
			string startlist = entry.HeatPosition.ToString() + ".";
			return TextDisplayHelper.LineToXChar(startlist + DisplayHelper.GetShortenedName(entry.Competitor, this.NumLineChars - startlist.Length, true), this.NumLineChars, TextDisplayHelper.LinePosition.Left);
		}

		/// <summary>
		/// The rank or no-mark text for the entry's rank of interest comes first, and the name
		/// fills whatever width is left.
		/// </summary>
		protected string GetResultListLine(SingleEntry entry)
		{
			if (entry == null)
				return TextDisplayHelper.LineToXChar("", this.NumLineChars, TextDisplayHelper.LinePosition.Left);
			string rank = DisplayHelper.GetRankOrNoMarkText(entry, RankOfInterestHelper.GetRankOfInterest(entry), true);
			return TextDisplayHelper.LineToXChar(rank + DisplayHelper.GetShortenedName(entry.Competitor, this.NumLineChars - rank.Length, true), this.NumLineChars, TextDisplayHelper.LinePosition.Left);
		}

		#endregion
	}
}
