/*
 * Builds ESC/POS control strings for a receipt printer with a 42-character line and sends them as
 * raw print jobs. The static Get* methods only return command text, so callers can combine them
 * freely. The static *Direct methods send one whole string as its own job. The instance methods
 * write into a single job held by the RawPrinterHelper. That job must be opened with StartPrint
 * before any Print call and closed with EndPrint. The nested Graphic class keeps two key codes,
 * bindable by the UI, for printing a stored graphic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using norririo.resources.Annotations;

namespace norririo.competition.ExternalDevices.Printer
{
	public class ESCPOSPrinter
	{
		/// <summary>
		/// Holds the open job between StartPrint and EndPrint; every instance Print call writes
		/// through it.
		/// </summary>
		private RawPrinterHelper prn;
		/// <summary>
		/// StartPrint returns false while this is blank, so set it, or use the two-argument
		/// StartPrint, first.
		/// </summary>
		public string PrinterName;
		public string CurrentDocName { get; private set; }

		public ESCPOSPrinter()
		{
			prn = new RawPrinterHelper();
			PrinterName = "";
			CurrentDocName = "";
		}

		public ESCPOSPrinter(string printerName) : this()
		{
			PrinterName = printerName;
		}

		#region static PrintDirect() methods
		public static bool PrintDirect(string printerName, string content)
		{
			return PrintDirect(printerName, "", content);
		}

		/// <summary>
		/// Returns false without sending anything when printerName is blank; a blank docName
		/// becomes "POS Print".
		/// </summary>
		public static bool PrintDirect(string printerName, string docName, string content)
		{
			if (string.IsNullOrWhiteSpace(printerName)) return false;
			if (string.IsNullOrWhiteSpace(docName)) docName = "POS Print";
			return RawPrinterHelper.SendStringToPrinter(printerName, docName, content);
		}

		public static bool PrintLineDirect(string printerName, string content)
		{
			return PrintDirect(printerName, content + newLine);
		}

		public static bool PrintLineDirect(string printerName, string docName, string content)
		{
			return PrintDirect(printerName, docName, content + newLine);
		}

		/// <summary>
		/// Sends reset, the WPC1252 code table and normal text as a separate job of its own, the
		/// same preamble that StartPrint writes.
		/// </summary>
		public static bool SetupDirect(string printerName)
		{
			return PrintDirect(printerName, "POS Print Setup", eClear + eCharacterCodeTableWPC1252 + eNormalText);
		}
		#endregion

		#region instance StartPrint(), EndPrint()
		public bool StartPrint()
		{
			return StartPrint("");
		}

		public bool StartPrint(string printerName, string docName)
		{
			PrinterName = printerName;
			return StartPrint(docName);
		}
		/// <summary>
		/// After the job opens, it writes reset, then the WPC1252 code table, then normal text, so
		/// each document starts in the same printer state. The results of these three Print calls
		/// do not affect the returned true.
		/// </summary>
		public bool StartPrint(string docName)
		{
			if (string.IsNullOrWhiteSpace(PrinterName)) return false;
			CurrentDocName = docName;
			if (string.IsNullOrWhiteSpace(CurrentDocName)) CurrentDocName = "POS Print";
			if (!prn.OpenPrint(PrinterName, CurrentDocName)) return false;
			Print(eClear);
			Print(eCharacterCodeTableWPC1252);
			Print(eNormalText);
			return true;
		}

		/// <summary>
		/// Closes the job opened by StartPrint and blanks CurrentDocName, ready for the next
		/// StartPrint.
		/// </summary>
		public void EndPrint()
		{
			prn.ClosePrint();
			CurrentDocName = "";
		}
		#endregion

		#region instance FeedAndCut(), Print(), PrintLine()
		/// <summary>
		/// Feeds five lines, then cuts; because of &amp;&amp; the cut is not sent when the feed
		/// fails.
		/// </summary>
		public bool FeedAndCut()
		{
			return FeedLines(5) && PrintLine(eCutFull);
		}

		public bool Print(string content)
		{
			return prn.PrintString(content);
		}

		/// <summary>
		/// Appends CR LF to the line.
		/// </summary>
		public bool PrintLine(string line)
		{
			return Print(line + ESCPOSPrinter.newLine);
		}
		#endregion

		#region static GetLeftLine(), GetCenterLine(), GetRightLine(), GetLeftRightLine(), GetTwoColumnsLeftLine(), GetFeed()
		public static string GetLeftLine(string line)
		{
			return eLeft + line;
		}

		public bool PrintLeftLine(string line)
		{
			return PrintLine(ESCPOSPrinter.GetLeftLine(line));
		}

		/// <summary>
		/// Switches back to left alignment after the text, so later lines stay left-aligned.
		/// </summary>
		public static string GetCenterLine(string line)
		{
			return eCenter + line + eLeft;
		}

		public bool PrintCenterLine(string line)
		{
			return PrintLine(GetCenterLine(line));
		}

		public static string GetRightLine(string line) 
		{
			return eRight + line + eLeft;
		}

		public bool PrintRightLine(string line)
		{
			return PrintLine(GetRightLine(line));
		}

		/// <summary>
		/// Pads left so that right ends at column 42. Example: "Total" and "12.50" give n = 37, so
		/// "Total" is padded to 37 characters and the line is 42 long. If right is 42 or longer,
		/// the two are joined unpadded. A left longer than n is not cut, so the line then runs past
		/// 42.
		/// </summary>
		public static string GetLeftRightLine(string left, string right)
		{
			int n = ESCPOSPrinter.nChars - right.Length;
			if (n > 0)
				return left.PadRight(n, ' ') + right;
			else
				return left + right;
		}

		/// <summary>
		/// The alignment prefix is added outside the padded text, so escape characters do not count
		/// toward the 42 columns.
		/// </summary>
		public bool PrintLeftRightLine(string left, string right)
		{
			return PrintLeftLine(ESCPOSPrinter.GetLeftRightLine(left, right));
		}

		/// <summary>
		/// Column one is cut or padded to exactly 21 characters; column two is only cut to 21, so
		/// the line is at most 42. Example: "Name" becomes "Name" plus 17 spaces.
		/// </summary>
		public static string GetTwoColumnsLeftLine(string col1, string col2)
		{
			if (col1.Length > 21) col1 = col1.Substring(0, 21);
            if (21 - col1.Length > 0) col1 = col1.PadRight(21);
			if (col2.Length > 21) col2 = col2.Substring(0, 21);
            return col1 + col2;
		}

		public bool PrintTwoColumnsLeftLine(string col1, string col2)
		{
			return PrintLeftLine(GetTwoColumnsLeftLine(col1, col2));
		}
        
        /// <summary>
        /// The count travels as a single character, so it is clamped to 0..255; for example 300
        /// sends 255 and -3 sends 0.
        /// </summary>
        public static string GetFeedLines(int n)
        {
            if (n < 0) n = 0;
            if (n > 255) n = 255;
            return ESCPOSPrinter.eFeedLine + (char) n;
        }

        public bool FeedLines(int n)
        {
            return Print(GetFeedLines(n));
        }
		#endregion

		#region static GetDashes(), GetBold(), GetUnderline(), GetSmallText(), GetBigText()
		/// <summary>
		/// Resets to normal text first, so the 42 dashes fill exactly one line at the normal
		/// character width.
		/// </summary>
		public static string GetDashes()
		{
			return eNormalText + "".PadRight(ESCPOSPrinter.nChars, '-');
		}

		public bool PrintDashes()
		{
			return PrintLeftLine(ESCPOSPrinter.GetDashes());
		}

		public static string GetBold(string text)
		{
			return ESCPOSPrinter.eBoldOn + text + ESCPOSPrinter.eBoldOff;
		}

		public static string GetUnderline(string text)
		{
			return ESCPOSPrinter.eUnderlineOn + text + ESCPOSPrinter.eUnderlineOff;
		}

		/// <summary>
		/// Ends by sending mode 0, which sets every mode bit of the same command to zero at once,
		/// not just the small-text bit; the same holds for GetBigText.
		/// </summary>
		public static string GetSmallText(string text)
		{
			return ESCPOSPrinter.eSmallText + text + ESCPOSPrinter.eNormalText;
		}

		public static string GetBigText(string text)
		{
			return ESCPOSPrinter.eBigText + text + ESCPOSPrinter.eNormalText;
		}
		#endregion
		
		#region static GetBarcodeHeight(), SetBarcodeHeight(), GetBarcodeWidth(), SetBarcodeWidth()
		/// <summary>
		/// The height is clamped to 0..255 because it is sent as one character.
		/// </summary>
		public static string GetBarcodeHeight(int nDots)
		{
			if (nDots < 0) nDots = 0;
			if (nDots > 255) nDots = 255;
			return ESCPOSPrinter.eBarcodeHeight + (char) nDots;
		}

		public bool SetBarcodeHeight(int nDots)
		{
			return Print(GetBarcodeHeight(nDots));
		}

		/// <summary>
		/// The width is clamped to 2..6; for example 1 sends 2 and 9 sends 6.
		/// </summary>
		public static string GetBarcodeWidth(int n)
		{
			if (n < 2) n = 2;
			if (n > 6) n = 6;
			return ESCPOSPrinter.eBarcodeWidth + (char) n;
		}


		public bool SetBarcodeWidth(int n)
		{
			return Print(GetBarcodeWidth(n));
		}
		#endregion

		#region static GetCode39(), PrintCode39())
		/// <summary>
		/// The code's length is put as one character before the data; for example "A123" is
		/// preceded by char 4.
		/// </summary>
		public static string GetCode39(string code)
		{
			return eBarcodeCode39 + (char) code.Length + code;
		}

		public bool PrintCode39(string code)
		{
			return Print(GetCode39(code));
		}
		#endregion

		#region static GetGraphic, PrintGraphic
		/// <summary>
		/// Each key code is clamped to printable ASCII, 32..126, and produces the same bytes as
		/// Graphic.GetCode for the same codes.
		/// </summary>
		public static string GetGraphic(int keyCode1, int keyCode2)
		{
			if (keyCode1 < 32) keyCode1 = 32;
			if (keyCode1 > 126) keyCode1 = 126;
			if (keyCode2 < 32) keyCode2 = 32;
			if (keyCode2 > 126) keyCode2 = 126;
			return eGraphicHeader + (char)keyCode1 + (char)keyCode2 + "\x01" + "\x01";
		}

		public bool PrintGraphic(int keyCode1, int keyCode2)
		{
			return Print(GetGraphic(keyCode1, keyCode2));
		}

		/// <summary>
		/// Uses the Graphic's key codes, which its setters have already clamped.
		/// </summary>
		public bool PrintGraphic(Graphic graphic)
		{
			return Print(graphic.GetCode());
		}
		#endregion

		#region Attribute	
		/// <summary>
		/// Lists the installed printer names, sorted; PrinterExists matches an exact name against
		/// this list with the default string equality.
		/// </summary>
		public static List<string> GetInstalledPrinters()
		{
			var printers = new List<string>();
			foreach (var p in PrinterSettings.InstalledPrinters)
				printers.Add(p.ToString());
			printers.Sort();
			return printers;
		}

		public static bool PrinterExists(string printerName)
		{
			return GetInstalledPrinters().Contains(printerName);
		}

		/// <summary>
		/// Line width in characters, used by GetLeftRightLine and GetDashes;
		/// GetTwoColumnsLeftLine's two 21-character columns add up to the same 42.
		/// </summary>
		private const int nChars = 42;
		private const string eFeedLine = "\u001Bd";
		private const string eBarcodeCode39 = "\x1dk" + "E";
		private const string eBarcodeHeight = "\x1dh";
		private const string eBarcodeWidth = "\x1dw";
		private const string eGraphicHeader = "\x1d(L\u0006\00E";

		/// <summary>
		/// Several fields below are separate names with identical values, such as eBoldOn and
		/// eEmphasizedOn, or eNormalText and ePrintModeOff, so editing one leaves the others
		/// unchanged.
		/// </summary>
		public static readonly string eClear = "\x1b@";
		public static readonly string newLine = "\r\n";
		public static readonly string eNormalLineSpacing = "\u001B2";
		/// <summary>
		/// Adding the int 0 (or 1 below) to a string appends the digit character '0' or '1', not a
		/// character with that code as the (char) casts elsewhere produce.
		/// </summary>
		public static readonly string eCutFull = "\x1dV" + 0;
		public static readonly string eCutPartial = "\x1dV" + 1;
		public static readonly string eCenter = "\u001Ba1";
		public static readonly string eLeft = "\u001Ba0";
		public static readonly string eRight = "\u001Ba2";
		public static readonly string eUnderlineOn = "\x1b-" + (char)1;
		public static readonly string eUnderlineOff = "\x1b-" + (char)0;
		public static readonly string eDoubleStrikeOn = "\x1bG" + (char)1;
		public static readonly string eDoubleStrikeOff = "\x1bG" + (char)0;
		public static readonly string eBoldOn = "\u001BE" + (char)1;
		public static readonly string eBoldOff = "\u001BE" + (char)0;
		public static readonly string eEmphasizedOn = "\u001BE" + (char)1;
		public static readonly string eEmphasizedOff = "\u001BE" + (char)0;
		public static readonly string ePrintModeOff = "\x1b!" + (char)0;
		public static readonly string eNormalText = "\x1b!" + (char)0;
		public static readonly string ePrintModeFontA = "\x1b!" + (char)0;
		public static readonly string eSmallText = "\x1b!" + (char)1;
		public static readonly string ePrintModeFontB = "\x1b!" + (char)1;
		public static readonly string ePrintModeEmphasizedOn = "\x1b!" + (char)8;
		public static readonly string ePrintModeDoubleHeightOn = "\x1b!" + (char)16;
		public static readonly string ePrintModeDoubleWidthOn = "\x1b!" + (char)32;
		public static readonly string ePrintModeUnderlineOn = "\x1b!" + (char)128;
		public static readonly string eBigText = "\x1b!" + (char)48;
		public static readonly string eNormalColor = "\x1br" + (char)0;
		public static readonly string eRedColorOn = "\x1br" + (char)1;
		public static readonly string eRedColorOff = eNormalColor;
		public static readonly string eWhiteBlackNormal = "\u001DB" + (char)0;
		public static readonly string eWhiteBlackReverseOff = "\u001DB" + (char)0;
		public static readonly string eWhiteBlackReverseOn = "\u001DB" + (char)1;
		public static readonly string eCharacterCodeTableStandard = "\x1bt" + (char)0;
		public static readonly string eCharacterCodeTablePC437 = "\x1bt" + (char)0;
		public static readonly string eCharacterCodeTableWPC1252 = "\x1bt" + (char)16;
		public static readonly string eCharacterCodeTableEuro = "\x1bt" + (char)19;
		public static readonly string eCharacterCodeTablePC858 = "\x1bt" + (char)19;

		/// <summary>
		/// The setters clamp to 32..126 and raise PropertyChanged even when they clamp; for example
		/// setting 200 stores 126. The parameterless constructor starts both codes at 32.
		/// </summary>
		[Serializable]
		public class Graphic : INotifyPropertyChanged
		{

			private int _keyCode1;
			private int _keyCode2;
			public int KeyCode1
			{
				get { return _keyCode1; }
				set
				{
					if (value < 32) _keyCode1 = 32;
						else if (value > 126) _keyCode1 = 126;
					else _keyCode1 = value;
					OnPropertyChanged("KeyCode1");
				}
			}

			public int KeyCode2
			{
				get { return _keyCode2; }
				set
				{
					if (value < 32) _keyCode2 = 32;
						else if (value > 126) _keyCode2 = 126;
					else _keyCode2 = value;
					OnPropertyChanged("KeyCode2");
				}
			}

			public Graphic(int keyCode1, int keyCode2)
			{
				KeyCode1 = keyCode1;
				KeyCode2 = keyCode2;
			}

			public Graphic() : this(32, 32) { }

			/// <summary>
			/// Builds the same sequence as ESCPOSPrinter.GetGraphic for these key codes.
			/// </summary>
			public string GetCode()
			{
				return "\x1d(L\u0006\00E" + (char)KeyCode1 + (char)KeyCode2 + (char)1 + (char)1;
			}

			public event PropertyChangedEventHandler PropertyChanged;
			[NotifyPropertyChangedInvocator]
			protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
			{
				// Copying the handler to a local means an unsubscribe between the null check and
				// the call cannot leave a null delegate to invoke.
				PropertyChangedEventHandler handler = PropertyChanged;
				handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
