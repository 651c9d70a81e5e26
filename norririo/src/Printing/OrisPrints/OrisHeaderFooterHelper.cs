/*
 * Builds C1 preview render objects for printouts: a record table, a start-position grid for a heat
 * group, and portrait page headers and footers. The portrait list headers nest: the round and heat
 * overloads call the plain one, which calls getPortraitTopHeader. Each then adds text whose Y is
 * an expression relative to the previous sibling, so the order in which children are added decides
 * the layout. Images come from a cache helper or the resource manager, and the logo is rescaled by
 * ResizeImage. OrisRecordContentBlock wraps the record table as a content block and leaves it out
 * when there are no records.
 */
using C1.C1Preview;
using System.Windows.Media;
using System.Drawing;
using norririo.resources;
using norririo.resources.Printing;
using norririo.competition;
using norririo.resources.Internationalization;
using System.Collections.Generic;
using norririo.resources.Helper;
using System;
using System.Linq;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Windows;
using System.Globalization;

namespace norririo.Printing.OrisPrints
{
	public static class OrisHeaderFooterHelper
	{

		#region Fonts

		public static readonly System.Drawing.Font defaultfont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f);
		public static System.Drawing.Font bigFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 16f);
		public static readonly System.Drawing.Font mediumBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 18f, System.Drawing.FontStyle.Bold);
		public static readonly System.Drawing.Font bigBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 22f, System.Drawing.FontStyle.Bold);

		public static readonly System.Drawing.Font boldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10, System.Drawing.FontStyle.Bold);
		public static readonly System.Drawing.Font italicFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10, System.Drawing.FontStyle.Italic);
		public static System.Drawing.Font boldFont10 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f, System.Drawing.FontStyle.Bold);

		public static LineDef thinLine = new LineDef(new Unit(3, UnitTypeEnum.Point), System.Windows.Media.Colors.Black);

		#endregion

		/// <summary>
		/// Returns a fixed height of two normal print lines.
		/// </summary>
		public static double getRoundHeaderEmptyWindHeight()
		{
			return 2.0 * PrintBlock.normalLineHeight;
		}
		
		/// <summary>
		/// Lays out one six-column table row per record the round returns for the header,
		/// optionally filtered by class, and reports the row count through recordlines so callers
		/// can drop an empty block.
		/// </summary>
		public static RenderArea getOrisRecordsHeaderBlock(Round rd, bool before, out int recordlines, Class cls = null)
		{
			RenderTable mytable = new RenderTable();

			mytable.Cols[0].Width = new Unit(4, UnitTypeEnum.Cm);
			mytable.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
			mytable.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
			mytable.Cols[3].Width = new Unit(2, UnitTypeEnum.Cm);
			mytable.Cols[4].Width = new Unit(4, UnitTypeEnum.Cm);
			mytable.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);

			mytable.CellStyle.Padding.Right = new Unit("2mm");

			List<Record> ros = rd.GetRecordsListforHeader(before, RecordTrackCaller.PrintHeader, cls, true);

			recordlines = ros.Count;

			for (int i = 0; i < ros.Count; i++)
			{
				Record r = ros[i];
				// The null-conditional chain skips ToUpper and passes null when a record has no
				// tracker.
				var rec = new RenderText(r.ResolverTracker?.Longname.ToUpper(), PrintBlock.boldFont, AlignHorzEnum.Left);
				mytable.Cells[i, 0].Area.Children.Add(rec);
				mytable.Cells[i, 1].RenderObject = new RenderText(r.OutputValue(rd.Event.ValueFormat), PrintBlock.defaultfont, AlignHorzEnum.Right);
				mytable.Cells[i, 2].RenderObject = new RenderText(r.CompetitorLastName?.ToUpper() + " " + r.CompetitorFirstName, PrintBlock.boldFont, AlignHorzEnum.Left);
				mytable.Cells[i, 3].RenderObject = new RenderText(r.CompetitorNation, PrintBlock.defaultfont, AlignHorzEnum.Left);

				// The location reads as the town, followed by the nation in parentheses when a
				// nation is set.
				string tempMeetingLocation = r.Location_Town;

				if (!string.IsNullOrWhiteSpace(r.Location_Nation))
				{
					tempMeetingLocation += " (" + r.Location_Nation + ")";
				}
				mytable.Cells[i, 4].RenderObject = new RenderText(tempMeetingLocation, PrintBlock.defaultfont, AlignHorzEnum.Left);

				string datestr = "";
				// Years up to 1800, including the default DateTime year 1, print an empty date. A
				// 1 January date prints only the year (1 Jan 1987 gives "1987"). Any other date
				// prints in invariant culture as day without a leading zero, abbreviated month and
				// year.
				if (r.Date.Year > 1800)
				{
					if (r.Date.Day == 1 && r.Date.Month == 1)
					{
						datestr = r.Date.Year.ToString();
					}
					else
					{
						datestr = r.Date.ToString("%d MMM yyyy", CultureInfo.InvariantCulture);
					}
				}
				mytable.Cells[i, 5].RenderObject = new RenderText(datestr, PrintBlock.defaultfont, AlignHorzEnum.Right);

			}

			mytable.Style.Padding = new Offsets(new Unit("1mm"));
			mytable.Style.Borders.All = PrintBlock.thinLine;
			var area = new RenderArea();
			area.Children.Add(mytable);
			return area;
		}

		/// <summary>
		/// Builds a grid with a header row of position numbers, a row of bibs in starting order,
		/// and then one block per drop key showing which bib holds each position after that drop.
		/// Each row wraps after MAX_COLUMNS cells, so every block lines up under the numbered
		/// header. With no competing entries an empty table is returned.
		/// </summary>
		public static RenderTable getDropInfo(HeatGroup hg)
		{
			RenderTable mytable = new RenderTable();
			var rd = hg.Round;

			var res = hg.RealCompetingSingleEntries;
			if (res.Count == 0)
			{
				return mytable;
			}


			// If any entry has an original heat group position, the group counts as regrouped, and
			// positions and order come from the original group instead of HeatPosition.
			bool is_regrouped = false;

			if (hg.RealCompetingSingleEntries.Any(e => e.OriginalHeatgroupPosition > 0))
			{
				is_regrouped = true;
			}


			//Get all Dropheights
			List<int> DropPositions = new List<int>();
			// Collects every drop key from all entries' DropStartlist. The list is not sorted
			// here; keys stay in the order they are first met.
			foreach (SingleEntry r in hg.RealCompetingSingleEntries)
			{
				foreach (var kvp in r.DropStartlist)
				{
					DropPositions.AddIfNotExists(kvp.Key);
				}
			}
			// Key 0 is removed, so it gets no drop block below.
			DropPositions.Remove(0);

			//Max_BibInRound
			int maxBib = hg.RealCompetingSingleEntries.Max(se => se.HeatPosition);

			// maxBib ends as the highest position used anywhere: the greatest heat position (or
			// original position when regrouped), raised by any larger drop-list value. For
			// example, heat positions up to 12 plus a drop placing someone at 14 give 14
			// positions.
			if (is_regrouped)
			{
				maxBib = hg.RealCompetingSingleEntries.Max(se => se.OriginalHeatgroupPosition);
			}



			foreach (int dropPosition in DropPositions)
			{
				int drop_max_bib = hg.RealCompetingSingleEntries.Where(se => se.DropStartlist.ContainsKey(dropPosition)).Max(se => se.DropStartlist[dropPosition]);
				if (drop_max_bib > maxBib)
				{
					maxBib = drop_max_bib;
				}
			}





			// clmn holds the current table row index and advances whenever a row wraps or a block
			// ends.
			int clmn = 0;
			// Caps each row at 15 position cells beside the 4 cm label column, and shrinks to
			// maxBib when there are fewer positions. For example, maxBib 20 puts positions 1-15 on
			// one row and 16-20 on the next.
			int MAX_COLUMNS = 15;

			mytable.Cols[0].Width = new Unit(4, UnitTypeEnum.Cm);

			if (maxBib < MAX_COLUMNS)
			{
				MAX_COLUMNS = maxBib;
			}
			for (int i = 1; i <= MAX_COLUMNS; i++)
			{
				mytable.Cols[i].Width = new Unit(1, UnitTypeEnum.Cm);
			}

			//StartList Header
			mytable.Cells[clmn, 0].RenderObject = new RenderText("norririo.resources:printing:starting_order".GetLocalizedValue<string>(), PrintBlock.smallerBoldFont);
			int column = 1;

			// Numbers every position from 1 to maxBib; when a row fills, writing moves to column 1
			// of the next row.
			for (int i = 1; i <= maxBib; i++)
			{
				mytable.Cells[clmn, column].RenderObject = new RenderText(i.ToString(), PrintBlock.smallerBoldFont, AlignHorzEnum.Center);
				column++;
				if (column > MAX_COLUMNS)
				{
					clmn++;
					column = 1;
				}
			}

			//Starting Order
			clmn++;
			// The starting order follows HeatPosition for entries of this group, or, when
			// regrouped, OriginalHeatgroupPosition for entries whose original group is this one.
			var orderedheat = hg.RealCompetingSingleEntries.Where(r => r.HeatGroup == hg).OrderBy(r => r.HeatPosition);
			if (is_regrouped)
			{
				orderedheat = hg.RealCompetingSingleEntries.Where(r => r.OriginalHeatgroup == hg).OrderBy(r => r.OriginalHeatgroupPosition);
			}

			string attempt_name = hg.ExtraNames.Print.Name;

			// With drops, the starting row is labelled as tries from 1 up to the first drop key: a
			// first key of 3 gives "1-3", and a first key of 1 gives just "1". Without drops it
			// keeps the group's print name.
			if (DropPositions.Any())
			{
				int zero = 1;
				string str = "1";
				if (DropPositions.Count > 0)
				{
					int low = DropPositions[0];
					if (low != zero)
					{
						str += "-" + low.ToString();
					}
				}

				attempt_name = "norririo.resources:printing:try".GetLocalizedValue<string>() + " " + str;
			}

			mytable.Cells[clmn, 0].RenderObject = new RenderText(attempt_name, PrintBlock.defaultfont);
			column = 1;
			// Bibs fill consecutive cells in sorted order and wrap the same way as the header row.
			foreach (var item in orderedheat)
			{
				mytable.Cells[clmn, column].RenderObject = new RenderText(item.Competitor.Bib, PrintBlock.smallerFont, AlignHorzEnum.Center);
				column++;
				if (column > MAX_COLUMNS)
				{
					clmn++;
					column = 1;
				}
			}

			//Drop heights
			clmn++;
			// Together with the advance above, this leaves an empty row before the first drop
			// block.
			clmn++;

			for (int index = 0; index < DropPositions.Count; index++)
			{
				int dropPosition = DropPositions[index];
				// Each block is labelled from key+1 up to the next key, or, for the last key, up
				// to rd.Tries. For example, keys [3,5] with 8 tries give "4-5" and "6-8", while a
				// last key of 7 with 8 tries gives just "8".
				string heightlabel = (dropPosition + 1).ToString();
				if (DropPositions.Count > index + 1)
				{
					int high = DropPositions[index + 1];
					if (high != dropPosition)
					{
						heightlabel = heightlabel + "-" + high.ToString();
					}
				}
				else
				{
					//Letzte Zeile
					if (dropPosition < rd.Tries - 1)
					{
						heightlabel = heightlabel + "-" + rd.Tries.ToString();
					}
				}

				mytable.Cells[clmn, 0].RenderObject = new RenderText("norririo.resources:printing:try".GetLocalizedValue<string>() + " " + heightlabel, PrintBlock.defaultfont, AlignHorzEnum.Left);

				column = 1;

				for (int biblabel = 1; biblabel <= maxBib; biblabel++)
				{
					// Searches every competing entry of the round, not only this heat group, for
					// the one this drop places at the position. A missing entry leaves the cell
					// empty, but the column still advances so cells stay under their position
					// numbers.
					SingleEntry r = rd.RealCompetingSingleEntries.FirstOrDefault(se => se.DropStartlist.ContainsKey(dropPosition) && se.DropStartlist[dropPosition] == biblabel);

					if (r != null)
					{
						mytable.Cells[clmn, column].RenderObject = new RenderText(r.Competitor.Bib, PrintBlock.smallerFont, AlignHorzEnum.Center);
					}
					column++;
					if (column > MAX_COLUMNS)
					{
						clmn++;
						column = 1;
					}
				}

				// Starts the next drop block on a fresh row.
				clmn++;
			}

			mytable.CellStyle.Borders.All = thinLine;


			return mytable;
		}


		#region PortraitPrint

		/// <summary>
		/// Builds a 2x3 footer table with the left text and page numbering on the underlined first
		/// row and the creation time centred on the second. An optional cached image is stretched
		/// to page width and centred below the table.
		/// </summary>
		public static RenderArea getPortraitFooter(Competition competition)
		{
			#region Footer

			var re = new RenderArea();
			var t = new RenderTable(2, 3);


			RenderText td1 = new RenderText(competition.Printing_text_left, boldFont, AlignHorzEnum.Left);
			t.Cells[0, 0].RenderObject = td1;

			// [PageNo] and [PageCount] are C1 text tags filled in at render time, so one footer
			// object serves every page.
			RenderText tr1 = new RenderText("Page " + "[PageNo]" + " of " + "[PageCount]", PrintBlock.defaultfont, AlignHorzEnum.Right);
			tr1.Y = "prev.top";
			t.Cells[0, 2].RenderObject = tr1;


			// The time is read once when the footer is built and then upper-cased, so day and
			// month abbreviations print in capitals.
			RenderText tr2 = new RenderText("Report created " + DateTime.Now.ToString("ddd %d MMM yyyy HH:mm", CultureInfo.InvariantCulture).ToUpper(), PrintBlock.defaultfont, AlignHorzEnum.Center);
			t.Rows[0].Style.Borders.Bottom = new LineDef(new Unit(3, UnitTypeEnum.Point), System.Windows.Media.Colors.Black);

			t.Cells[1, 1].RenderObject = tr2;


			re.Children.Add(t);

			if (HeaderFooterHelper.tryGetCachedImage(competition.Printing_image_underFooter, out Image image))
			{
				var align = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);
				var im = new RenderImage(image, align);
				im.Width = "page.width";
				im.Style.TextAlignHorz = AlignHorzEnum.Center;
				im.X = "page.width/2-width/2";
				im.Y = "prev.bottom + 1mm";
				re.Children.Add(im);
			}

			#endregion Footer

			return re;
		}

		/// <summary>
		/// Redraws the image into a new bitmap of the given pixel size with high-quality bicubic
		/// settings, keeping the source resolution; the caller owns the returned bitmap.
		/// </summary>
		public static Bitmap ResizeImage(System.Drawing.Image image, int width, int height)
		{
			var destRect = new System.Drawing.Rectangle(0, 0, width, height);
			var destImage = new Bitmap(width, height);

			destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

			using (var graphics = Graphics.FromImage(destImage))
			{
				graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

				using (var wrapMode = new System.Drawing.Imaging.ImageAttributes())
				{
					// TileFlipXY mirrors pixels past the source edge during interpolation, which
					// stops a faint border being blended into the image edges.
					wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
					graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
				}
			}

			return destImage;
		}

		/// <summary>
		/// The base list header is the top header followed by the list name placed 26 mm from the
		/// area's top.
		/// </summary>
		public static RenderArea getPortraitListHeader(Competition comp, string listname)
		{
			#region Header

			RenderArea ra = new RenderArea();

			ra.Children.Add(getPortraitTopHeader(comp));

			RenderText rt3 = new RenderText(listname, PrintBlock.bigFont);
			rt3.Y = new Unit(26, UnitTypeEnum.Mm);
			ra.Children.Add(rt3);
			#endregion Header
			return ra;
		}

		/// <summary>
		/// Adds the event's print name in large bold, falling back to Event.Name when that is null.
		/// The round's start date follows right-aligned, and its Y of prev.bottom-self.height sets
		/// its bottom level with the name's bottom.
		/// </summary>
		public static RenderArea getPortraitListHeader(Competition comp, string listname, Round rd)
		{
			#region Header

			RenderArea ra = new RenderArea();

			ra.Children.Add(getPortraitListHeader(comp, listname));



			string disciplinename = rd.Event.Name;
			if (rd.Event.ExtraNames.Print.Name != null)
			{
				disciplinename = rd.Event.ExtraNames.Print.Name;
			}

			RenderText rt3 = new RenderText(disciplinename, PrintBlock.bigBoldFont);
			ra.Children.Add(rt3);

			var dt = rd.GetStartDateTime(null);
			RenderText rt4 = new RenderText(dt.ToString("%d MMM yyyy", CultureInfo.InvariantCulture) ?? "", boldFont, AlignHorzEnum.Right);
			rt4.Y = "prev.bottom-self.height";
			ra.Children.Add(rt4);

			#endregion Header
			return ra;
		}

		/// <summary>
		/// Works like the round overload, but the title also carries the round's print name. When
		/// the round has several heat groups it also shows this group's number over the count, so
		/// heat 2 of 3 appends "2/3".
		/// </summary>
		public static RenderArea getPortraitListHeader(Competition comp, string listname, HeatGroup hg)
		{
			#region Header

			RenderArea ra = new RenderArea();

			ra.Children.Add(getPortraitListHeader(comp, listname));

			string disciplinename = hg.Round.Event.Name;
			if (hg.Round.Event.ExtraNames.Print.Name != null)
			{
				disciplinename = hg.Round.Event.ExtraNames.Print.Name;
			}

			disciplinename = disciplinename + " " + hg.Round.ExtraNames.Print.Name;

			if (hg.Round.HeatGroups.Count > 1)
			{
				disciplinename = disciplinename + " " + hg.HeatNr.ToString() + "/" + hg.Round.HeatGroups.Count.ToString();
			}
			RenderText rt3 = new RenderText(disciplinename, PrintBlock.bigBoldFont);
			ra.Children.Add(rt3);

			var dt = hg.Round.GetStartDateTime(null);
			RenderText rt4 = new RenderText(dt.ToString("%d MMM yyyy", CultureInfo.InvariantCulture) ?? "", boldFont, AlignHorzEnum.Right);
			rt4.Y = "prev.bottom-self.height";
			ra.Children.Add(rt4);


			#endregion Header
			return ra;
		}




		/// <summary>
		/// Draws the top rule and then a three-cell row: bundled logo on the left, optional event
		/// icon on the right, and competition name, venue and dates centred. A bottom rule follows,
		/// then either a watermark box or a blank spacer.
		/// </summary>
		public static RenderArea getPortraitTopHeader(Competition comp)
		{
			RenderArea ra = new RenderArea();

			var rl1 = new RenderLine("0mm", "5mm", "page.width", "5mm", PrintBlock.thinLine);
			rl1.Style.Spacing.Bottom = new Unit(2, UnitTypeEnum.Mm);
			rl1.Name = "topline";
			ra.Children.Add(rl1);

			var tt = new RenderTable(1, 3);
			ra.Children.Add(tt);

			#region EA_Logo
			var align = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Center, true, true, true, false, false);
			var img = (Image)norririo.resources.images.ResourceManager.GetObject("eaa_logo");
			// Rescales the logo to 150 px high, keeping its aspect ratio (a 600x300 source gives
			// 300x150, width truncated to an integer), and then shows it 1 cm high.
			double ratio = (double)img.Width / img.Height;
			int newHeight = 150;
			int newWidth = (int)(newHeight * ratio);

			Image logo = ResizeImage(img, newWidth, newHeight);

			var im = new RenderImage(logo, align);
			im.Name = "ea_logo";
			im.X = "2mm";
			im.Y = "3mm";
			im.Height = "1cm";
			tt.Cells[0, 0].RenderObject = im;
			#endregion EA_Logo

			#region EventIcon
			if (HeaderFooterHelper.tryGetCachedImage(comp.Printing_image_EventIcon, out Image image))
			{
				var align1 = new ImageAlign(ImageAlignHorzEnum.Right, ImageAlignVertEnum.Center, true, true, true, false, false);
				var im1 = new RenderImage(image, align1);
				im1.Name = "event_logo";
				im1.Height = "1cm";
				im1.Style.TextAlignHorz = AlignHorzEnum.Center;
				im1.X = "page.width-self.width";
				im1.Y = "3mm";
				tt.Cells[0, 2].RenderObject = im1;
			}
			#endregion EventIcon


			#region Texts
			RenderArea area1 = new RenderArea();
			tt.Cells[0, 1].RenderObject = area1;

			// A non-empty HeaderFirstline replaces the competition name on the first text line.
			string tempName = comp.Name;
			if (!string.IsNullOrEmpty(comp.HeaderFirstline))
			{
				tempName = comp.HeaderFirstline;
			}

			RenderText rt1 = new RenderText(tempName, boldFont10, AlignHorzEnum.Center);
			rt1.Name = "competitiontext";
			area1.Children.Add(rt1);

			RenderText rt2 = new RenderText(comp.LocationName + " - " + comp.Town, defaultfont, AlignHorzEnum.Center);
			area1.Children.Add(rt2);

			// Shows the start day with the end date's month name and year. When the start and end
			// days differ it prints a range, so days 5 and 7 give "5 - 7" followed by the end's
			// month and year.
			string tempDate = string.Format("{0} {1} {2}", comp.Start.Day, comp.End.ToString("MMMM", CultureInfo.InvariantCulture), comp.End.Year);
			if (comp.Start.Day != comp.End.Day)
			{
				tempDate = string.Format("{0} - {1} {2} {3}", comp.Start.Day, comp.End.Day, comp.End.ToString("MMMM", CultureInfo.InvariantCulture), comp.End.Year);
			}

			RenderText rt3 = new RenderText(tempDate, defaultfont, AlignHorzEnum.Center);
			area1.Children.Add(rt3);
			#endregion

			var rl2 = new RenderLine("0mm", "1mm", "page.width", "1mm", PrintBlock.thinLine);
			rl2.Name = "bottomline";
			ra.Children.Add(rl2);


			// A set watermark prints white on black in a 4 cm box at the right edge below the
			// bottom rule, followed by the current time. Otherwise a blank text still takes a line
			// below the rule.
			if (!string.IsNullOrWhiteSpace(norririo.resources.Printing.Printmanager.WatermarkText))
			{
				string now = DateTime.Now.ToString("d MMM yyyy H:mm", CultureInfo.InvariantCulture);
				RenderText rtWater = new RenderText(norririo.resources.Printing.Printmanager.WatermarkText + Environment.NewLine + now, boldFont, AlignHorzEnum.Center);
				rtWater.Style.TextColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
				rtWater.Style.BackColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
				rtWater.Y = new Unit("prev.bottom");
				rtWater.X = new Unit("page.width-width");
				rtWater.Width = new Unit(4, UnitTypeEnum.Cm);
				ra.Children.Add(rtWater);
			}
			else
			{
				RenderText rtWater = new RenderText("  ");
				rtWater.Y = new Unit("prev.bottom");
				ra.Children.Add(rtWater);
			}
			return ra;
		}
		#endregion PortraitPrint

	}


	/// <summary>
	/// Content block that prints the round's records table, passing the before flag and an optional
	/// class through to getOrisRecordsHeaderBlock.
	/// </summary>
	public class OrisRecordContentBlock : BlockbasedPrintBlock
	{
		public OrisRecordContentBlock(Round rd, bool before, Class cls)
		{
			this.rd = rd;
			this.before = before;
			this.cls = cls;
			this.Type = PrintBlockType.Content;
		}
		/// <summary>
		/// Records of the whole round, without a class filter.
		/// </summary>
		public OrisRecordContentBlock(Round rd, bool before) : this(rd, before, (Printings.PrintContainer)null)
		{
		}

		/// <summary>
		/// Takes the class from the print container when one is given; with a null container, cls
		/// stays null.
		/// </summary>
		public OrisRecordContentBlock(Round rd, bool before, Printings.PrintContainer ptc)
		{
			this.Type = PrintBlockType.Content;
			this.rd = rd;
			this.before = before;
			if (ptc != null)
			{
				cls = ptc.Class;
			}
		}

		public Round rd { get; set; }
		public bool before { get; set; }
		public Class cls { get; set; }

		#region overrides

		/// <summary>
		/// Returns an empty area when no record lines were produced, so this block prints nothing;
		/// otherwise the area wraps the records table.
		/// </summary>
		public override RenderObject getContentBlock()
		{
			RenderArea ba = new RenderArea();
			int hns;
			RenderArea rng = norririo.Printing.OrisPrints.OrisHeaderFooterHelper.getOrisRecordsHeaderBlock(rd, before, out hns, cls);

			if (hns == 0)
			{
				//keine Records
				return ba;
			}
			ba.Children.Add(rng);

			return ba;
		}

		#endregion overrides
	}
}
