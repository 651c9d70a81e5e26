/*
 * Places a data-bound table on a certificate: either the members of a relay or team, or the part
 * events of a multievent with optional rank, result and points columns. The constructors build a
 * TextBlock preview inside Container and a ucDBtable settings control (held in ft), then wire its
 * field combo box so that each selection updates Content and shows only the matching settings
 * panel. At print time getRenderObject reads the current checkbox and text box values straight
 * from that control, so the same control serves both editing and printing. GetObjectData copies
 * those control values into Parameters, and the serialization constructor pushes them back into a
 * fresh control after reading them.
 */
using C1.C1Preview;
using ColorFont;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using norririo.competition;
using norririo.resources;
using norririo.UI;

namespace norririo.Printing.Pdos {
    /// <summary>
    /// This class is meant to print multievents and other team-related results on a certificate. You can select, what should be
    /// printed: number, athlete name, Yob and result of the single event that belongs to the multievent or team event.
    /// </summary>
    [Serializable()]
    public class PrintDBtable : PrintDrawObject {
        ucDBtable ft = null;
        TextBlock lb;
        string content = null;
        FontInfo font;
        string localizedContent = null;

        /// <summary>
        /// Order matters here: lb must exist before Font is assigned, because the Font setter
        /// applies the font to lb at once. The settings control must exist before Content is read
        /// from its combo box.
        /// </summary>
        public PrintDBtable(double scale = 1.0) : base(scale) {
            Parameters = new List<KeyValuePair<string, object>>();
            lb = new TextBlock();
            lb.Text = LocalizedContent;
            Container.Child = lb;
            Font = new FontInfo(new FontFamily("Arial"), 10, FontStyles.Normal, FontStretches.Normal, FontWeights.Normal, new SolidColorBrush(Colors.Black));
            // Subscribing to the font object itself means edits made to the same FontInfo instance
            // later are reapplied to the preview; replacing Font through the setter applies the
            // font but does not move this subscription.
            Font.PropertyChanged += Font_PropertyChanged;
            ft = new ucDBtable(this);
            SettingsUC = ft;
            Content = (string)ft.cmb_Field.SelectedItem;
            ft.cmb_Field.SelectionChanged += cmb_Field_SelectionChanged;
            // Alignment changes raised by the base class are mirrored onto the preview TextBlock
            // by this handler.
            this.PropertyChanged += PrintDBtext_PropertyChanged;
            FontInfo.ApplyFont(lb, font);
            setFieldVisibility();
        }

        /// <summary>
        /// Rebuilds the object from serialized entries in whatever order they arrive, then builds
        /// the UI and copies the stored settings into it. Entry names not listed in the switch are
        /// ignored here.
        /// </summary>
        public PrintDBtable(SerializationInfo info, StreamingContext context) : base(info, context) {
            lb = new TextBlock();
            Parameters = new List<KeyValuePair<string, object>>();
            SerializationInfoEnumerator en = info.GetEnumerator();
            while (en.MoveNext()) {
                SerializationEntry e = en.Current;
                switch(e.Name) {
                    case "Content":
                        // Going through the Content setter also fills localizedContent, which the
                        // preview text and the combo box selection below depend on.
                        this.Content = Convert.ToString(e.Value);
                        break;
                    case "Font":
                        this.Font = convertFontSerialization(e);
                        break;
                    case "Align":
                        // The alignment is read back as an integer and cast, so it relies on
                        // GetObjectData having stored a HorizontalAlignment value.
                        this.Alignment = (HorizontalAlignment)Convert.ToInt32(e.Value);
                        break;
                    case "Parameters":
                        // Parameters can arrive either as the list object itself or as some other
                        // value; in that case its string form is parsed as JSON into the same list
                        // shape.
                        if (e.Value is List<KeyValuePair<string, object>>) {
                            this.Parameters = (List<KeyValuePair<string, object>>)e.Value;
                        } else {
                            this.Parameters = JsonConvert.DeserializeObject<List<KeyValuePair<string,object>>>(e.Value.ToString());
                        }
                        break;
                }
            }
            lb.Text = LocalizedContent;
            // font may still be null if no "Font" entry was present; FontInfo.ApplyFont then
            // receives null.
            FontInfo.ApplyFont(lb, font);
            Font.PropertyChanged += Font_PropertyChanged;
            Container.Child = lb;
            lb.HorizontalAlignment = Alignment;
            ft = new ucDBtable(this);
            SettingsUC = ft;
            // The handler is attached before SelectedItem is set, so selecting the stored field
            // can raise it, which reassigns Content and refreshes the visible settings panel.
            ft.cmb_Field.SelectionChanged += cmb_Field_SelectionChanged;
            ft.cmb_Field.SelectedItem = this.content;

            // Keys match those written by GetObjectData; values pass through Convert because after
            // a JSON round trip they may not have their original types. A key that appears twice
            // ends with its last value applied.
            foreach (var p in Parameters) {
                switch (p.Key) {
                    case "tb_teammembers":
                        ft.tb_teammembers.Text = Convert.ToString(p.Value);
                        break;
                    case "tb_multievents":
                        ft.tb_multievents.Text = Convert.ToString(p.Value);
                        break;
                    case "cb_print_empty":
                        ft.cb_print_empty.IsChecked = Convert.ToBoolean(p.Value);
                        break;
                    case "cb_print_partpoints":
                        ft.cb_print_partpoints.IsChecked = Convert.ToBoolean(p.Value);
                        break;
                    case "cb_print_partresults":
                        ft.cb_print_partresults.IsChecked = Convert.ToBoolean(p.Value);
                        break;
                    case "cb_print_partrank":
                        ft.cb_print_partrank.IsChecked = Convert.ToBoolean(p.Value);
                        break;
                    case "cb_print_gridlines":
                        ft.cb_print_gridlines.IsChecked = Convert.ToBoolean(p.Value);
                        break;
                }
            }
            this.PropertyChanged += PrintDBtext_PropertyChanged;
            setFieldVisibility();
        }

        /// <summary>
        /// Holds the database field name; setting it also derives the display text through
        /// DBFields, so the two stay paired.
        /// </summary>
        public string Content {
            get
            {
                return content;
            }
            set
            {
                this.content = value;
                this.localizedContent =  DBFields.DBFieldToLocalization(value);
            }
        }

        /// <summary>
        /// Display form of Content, excluded from JSON and database mapping; setting it converts
        /// back to the field name, so either property can drive the other.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string LocalizedContent
        {
            get
            {
                return this.localizedContent;
            }
            set
            {
                this.localizedContent = value;
                this.content = DBFields.LocalizationToDBField(value);
            }
        }
        /// <summary>
        /// Key/value list of the settings control's values; rebuilt from the control whenever the
        /// object is serialized.
        /// </summary>
        public List<KeyValuePair<string, object>> Parameters { get; set; }

        /// <summary>
        /// Assigning a non-null font applies it to the preview at once; null is stored but leaves
        /// the preview unchanged.
        /// </summary>
        public FontInfo Font {
            get { return font; }
            set {
                this.font = value;
                if (font != null) {
                    FontInfo.ApplyFont(lb, font);
                }
            }
        }

        private void Font_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (font != null) {
                FontInfo.ApplyFont(lb, font);
            }
        }

        private void PrintDBtext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(Alignment)) {
                lb.HorizontalAlignment = Alignment;
            }
        }

        /// <summary>
        /// Refreshes the preview text and shows only the settings panel whose Tag equals Content,
        /// collapsing all others. Every child of gd_settings must be a StackPanel, or Cast throws
        /// InvalidCastException. If no Tag matches, every panel stays collapsed.
        /// </summary>
        private void setFieldVisibility() {
            lb.Text = LocalizedContent;
            ft.gd_settings.Children.Cast<StackPanel>().ToList().ForEach(sp => sp.Visibility = Visibility.Collapsed);
            StackPanel spc = ft.gd_settings.Children.Cast<StackPanel>().ToList().FirstOrDefault(sp => (string)sp.Tag == Content);
            if(spc != null) spc.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs on each combo box change, so Content always follows the selected field name.
        /// </summary>
        private void cmb_Field_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            Content = (string)((ComboBox)sender).SelectedItem;
            setFieldVisibility();
        }

        /// <summary>
        /// Printing without options falls through to the overload below with a null options object.
        /// </summary>
        public override RenderObject getRenderObject(resources.Helper.EntrySelectionHelper ent) {
            return getRenderObject(ent, null);
        }

        /// <summary>
        /// Builds the relay or team member table. Only the relay-members field fills the table; for
        /// any other Content the returned area holds an empty table. The field name is compared
        /// case-insensitively via ToLower.
        /// </summary>
        public RenderObject getRenderObject(resources.Helper.EntrySelectionHelper ent, CertificationPrintOptions cpo) {
            RenderArea r = new RenderArea();
            RenderTable rt = new RenderTable();
            if (content.ToLower() == DBFields.RelayMembers.ToLower()) {
                // With neither a team nor a relay event there is nothing to list, so an empty area
                // without a table is returned.
                if(ent.AeTeam == null && !ent.Entry.Round.Event.IsRelayEvent) {
                    return r;
                }
                // Four columns: running number, bib, name and year of birth, each with a thin
                // border; the name column is three times as wide as the others.
                rt.Cols[0].Width = new Unit("1cm");
                rt.Cols[0].Style.Borders.All = thinLine;
                rt.Cols[1].Width = new Unit("1cm");
                rt.Cols[1].Style.Borders.All = thinLine;
                rt.Cols[2].Width = new Unit("3cm");
                rt.Cols[2].Style.Borders.All = thinLine;
                rt.Cols[3].Width = new Unit("1cm");
                rt.Cols[3].Style.Borders.All = thinLine;
                List<Competitor> competitors;
                int c = 0;
                // A team lists exactly its entries; the relay branch below pads to at least four
                // rows.
                if (ent.AeTeam != null) {
                    c = ent.AeTeam.Entries.Count;
                    competitors = ent.AeTeam.Entries.Select(te => te.Competitor).ToList();
                } else {
                    List<RelayMember> relayMembers =  ent.Entry.GetRelayMembersOrdered();
                    // By default only the ordered relay members are listed; the options can widen
                    // this to members of all rounds.
                    if(cpo != null && cpo.PrintAllRelayMembers) {
                        relayMembers = ent.Entry.GetRelayMembersOfAllRounds();
                    }
                    c = relayMembers.Count;
                    // Example: three relay members give c = 4, so the fourth row is drawn with
                    // borders but with all four texts empty.
                    if(c < 4) c = 4;
                    competitors = relayMembers.Select(rm => rm.Competitor).ToList();
                }
                for (int i = 0; i < c; i++) {
                    // Rows past the end of the competitor list get a null competitor and keep the
                    // empty strings set below.
                    Competitor comp = i < competitors.Count ? competitors[i] : null;
                    string number = "";
                    string bib = "";
                    string name = "";
                    string yob = "";
                    if (comp != null) {
                        Competitor com = competitors[i];
                        // The running number is 1-based and only printed for rows that hold a
                        // competitor.
                        number = (i + 1).ToString();
                        bib = com.Bib;
                        name = com.Name;
                        yob = com.Yob.ToString();
                    }
                    // Each of the four cells repeats the same styling from Font: size, family
                    // name, bold and italic only when set, and the brush color. The horizontal
                    // alignment is cast numerically from the WPF value.
                    RenderText rtxt = new RenderText(number);
                    rtxt.Style.FontSize = (float)Font.Size;
                    rtxt.Style.FontName = Font.Family.ToString();
                    rtxt.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                    if (Font.Weight == FontWeights.Bold) { rtxt.Style.FontBold = true; }
                    if (Font.Style == FontStyles.Italic) { rtxt.Style.FontItalic = true; }
                    rtxt.Style.TextColor = Font.BrushColor.Color;
                    rt.Cells[i, 0].Area.Children.Add(rtxt);
                    rt.Cells[i, 0].Style.Borders.All = thinLine;
                    RenderText rtxt1 = new RenderText(bib);
                    rtxt1.Style.FontSize = (float)Font.Size;
                    rtxt1.Style.FontName = Font.Family.ToString();
                    rtxt1.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                    if (Font.Weight == FontWeights.Bold) { rtxt1.Style.FontBold = true; }
                    if (Font.Style == FontStyles.Italic) { rtxt1.Style.FontItalic = true; }
                    rtxt1.Style.TextColor = Font.BrushColor.Color;
                    rt.Cells[i, 1].Area.Children.Add(rtxt1);
                    rt.Cells[i, 1].Style.Borders.All = thinLine;
                    RenderText rtxt2 = new RenderText(name);
                    rtxt2.Style.FontSize = (float)Font.Size;
                    rtxt2.Style.FontName = Font.Family.ToString();
                    rtxt2.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                    if (Font.Weight == FontWeights.Bold) { rtxt2.Style.FontBold = true; }
                    if (Font.Style == FontStyles.Italic) { rtxt2.Style.FontItalic = true; }
                    rtxt2.Style.TextColor = Font.BrushColor.Color;
                    rt.Cells[i, 2].Area.Children.Add(rtxt2);
                    rt.Cells[i, 2].Style.Borders.All = thinLine;
                    RenderText rtxt3 = new RenderText(yob);
                    rtxt3.Style.FontSize = (float)Font.Size;
                    rtxt3.Style.FontName = Font.Family.ToString();
                    rtxt3.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                    if (Font.Weight == FontWeights.Bold) { rtxt3.Style.FontBold = true; }
                    if (Font.Style == FontStyles.Italic) { rtxt3.Style.FontItalic = true; }
                    rtxt3.Style.TextColor = Font.BrushColor.Color;
                    rt.Cells[i, 3].Area.Children.Add(rtxt3);
                    rt.Cells[i, 3].Style.Borders.All = thinLine;
                    // Every row gets a fixed height of 5 document units, independent of the font
                    // size.
                    rt.Rows[i].Height = new Unit(5, UnitTypeEnum.Document);
                }
            }
            r.Children.Add(rt);
            return r;
        }

        /// <summary>
        /// Builds the multievent table when Content is the multievent field; otherwise falls back
        /// to the member table above. Each part event fills one group of cells: its name, then the
        /// optional blank, rank, result and points cells in that order. Groups wrap to a new row
        /// after NumberOfParts groups.
        /// </summary>
        public override RenderObject getRenderObject(resources.Helper.EntrySelectionHelper ent, Competitor comp, CertificationPrintOptions cpo) {
            RenderArea r = new RenderArea();
            RenderTable rt = new RenderTable();
            int NumberOfParts = 2;
            if (content.ToLower() == DBFields.MultiEvents.ToLower()) {
                // An unparsable or non-positive count from the text box falls back to 2 parts per
                // row.
                if (!int.TryParse(ft.tb_multievents.Text, out NumberOfParts) || NumberOfParts < 1) NumberOfParts = 2;
                bool print_points = ft.cb_print_partpoints.IsChecked.Value;
                bool print_result = ft.cb_print_partresults.IsChecked.Value;
                bool print_ranking = ft.cb_print_partrank.IsChecked.Value;
                bool print_competition = ft.cb_print_empty.IsChecked.Value;
                bool print_gridlines = ft.cb_print_gridlines.IsChecked.Value;
                // One cell for the event name plus one per enabled option. Example: 3 parts with
                // points and results enabled gives 3 fields and 9 columns.
                int numberOfFields = 1;
                if (print_points) numberOfFields++;
                if (print_result) numberOfFields++;
                if (print_competition) numberOfFields++;
                if (print_ranking) numberOfFields++;
                int numberOfTableColumns = NumberOfParts * numberOfFields;
                for (int i = 0; i < numberOfTableColumns; i++) {
                    // The first cell of each group (the event name) is 12 document units wide, the
                    // rest 5; with 3 fields, columns 0, 3 and 6 are wide.
                    if ((i % numberOfFields) == 0) { rt.Cols[i].Width = new Unit(12, UnitTypeEnum.Document); }
                    else { rt.Cols[i].Width = new Unit(5, UnitTypeEnum.Document); }
                    if (print_gridlines) { rt.Cols[i].Style.Borders.All = thinLine; }
                }
                List<MultiPoint> mpoints = new List<MultiPoint>();
                // Only multievent entries can be printed here; anything else yields an empty area
                // without a table.
                MultiEntry me = ent.Entry as MultiEntry;
                if (me == null) return r;
                if (!me.isTeamEntry) {
                    // Individual entries: parts are sorted by the Order of the matching child
                    // event in the multievent's definition, and a part without a match sorts as 0.
                    mpoints = me.Children.OrderBy(mp => mp.MultiEntry.Round.Event.Children.FirstOrDefault(sev => sev.Child == mp.SingleEntry.Round.Event)?.Order ?? 0).ToList();
                } else if (ent.Entry.isTeamEntry) {
                    if (comp != null) {
                        try {
                            // Team entries: the parts are those of the given competitor's single
                            // entries whose parents include this multievent entry. With no
                            // competitor the list stays empty and the empty check below returns.
                            mpoints = comp.SingleEntries.Where(se => se.Parents.Any(p => p.MultiEntry == me)).SelectMany(se => se.Parents.Where(p => p.MultiEntry == me)).ToList();
                        } catch (Exception e) {
                            // Any failure while collecting the parts is logged and an empty area
                            // is returned instead of a partial table.
                            GlobalListener.Instance.NotifyGlobalLog(this, e.ToString());
                            return r;
                        }
                    }
                } else return r;
                if (!mpoints.Any()) return r;
                int column = 0;
                int row = 0;
                // Row height follows the font size: 10 pt gives 10 * 0.35 + 2 = 5.5 document
                // units. It is only applied when at least one extra cell is printed.
                double fontHeight = (Font.Size * 0.35) + 2;
                foreach (var mp in mpoints) {
                    RenderText rtxt = new RenderText(mp.SingleEntry.Round.Event.Name, AlignHorzEnum.Left);
                    rtxt.Style.FontSize = (float)Font.Size;
                    rtxt.Style.FontName = Font.Family.ToString();
                    rtxt.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                    if (Font.Weight == FontWeights.Bold) { rtxt.Style.FontBold = true; }
                    if (Font.Style == FontStyles.Italic) { rtxt.Style.FontItalic = true; }
                    rtxt.Style.TextColor = Font.BrushColor.Color;
                    rt.Cells[row, column].Area.Children.Add(rtxt);
                    if (print_gridlines) rt.Cells[row, column].Style.Borders.All = thinLine;
                    if (print_competition) {
                        column++;
                        if (print_gridlines) rt.Cells[row, column].Style.Borders.All = thinLine;
                        rt.Rows[row].Height = new Unit(fontHeight, UnitTypeEnum.Document);
                        // A single space keeps the cell present so an empty column remains on the
                        // certificate.
                        RenderText rText = new RenderText(" ");
                        rt.Cells[row, column].Area.Children.Add(rText);
                    }
                    if (print_result || print_points || print_ranking) {
                        // Both branches take the part's single entry, so the cells below are
                        // filled whenever it is non-null.
                        SingleEntry se = null;
                        if (ent.Entry.isTeamEntry) {
                            se = mp.SingleEntry;
                        } else {
                            se = mp.SingleEntry;
                        }
                        if (print_ranking) {
                            column++;
                            if (print_gridlines) rt.Cells[row, column].Style.Borders.All = thinLine;
                            rt.Rows[row].Height = new Unit(fontHeight, UnitTypeEnum.Document);
                            if (se != null) {
                                string rank = "";
                                // A missing round rank prints as an empty cell rather than being
                                // skipped, keeping the columns aligned.
                                if (se.Roundrank != null) {
                                    rank = se.Roundrank.Value.ToString();
                                }
                                RenderText rText = new RenderText(rank, AlignHorzEnum.Right);
                                rText.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                                rText.Style.FontSize = (float)Font.Size;
                                if (Font.Weight == FontWeights.Bold) { rText.Style.FontBold = true; }
                                if (Font.Style == FontStyles.Italic) { rText.Style.FontItalic = true; }
                                rText.Style.TextColor = Font.BrushColor.Color;
                                rt.Cells[row, column].Area.Children.Add(rText);
                            }
                        }
                        if (print_result) {
                            column++;
                            if (print_gridlines) rt.Cells[row, column].Style.Borders.All = thinLine;
                            rt.Rows[row].Height = new Unit(fontHeight, UnitTypeEnum.Document);
                            if (se != null) {
                                // A part without a best performance shows the localized not-marked
                                // text instead of a result.
                                if (se.Best == null) {
                                    RenderText rtp = new RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"), AlignHorzEnum.Right);
                                    rtp.Style.FontSize = (float)Font.Size;
                                    rtp.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                                    if (Font.Weight == FontWeights.Bold) { rtp.Style.FontBold = true; }
                                    if (Font.Style == FontStyles.Italic) { rtp.Style.FontItalic = true; }
                                    rtp.Style.TextColor = Font.BrushColor.Color;
                                    rt.Cells[row, column].Area.Children.Add(rtp);
                                } else {
                                    RenderText rt_ = new RenderText(se.Best.PrintString(true), AlignHorzEnum.Right);
                                    rt_.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                                    rt_.Style.FontSize = (float)Font.Size;
                                    if (Font.Weight == FontWeights.Bold) { rt_.Style.FontBold = true; }
                                    if (Font.Style == FontStyles.Italic) { rt_.Style.FontItalic = true; }
                                    rt_.Style.TextColor = Font.BrushColor.Color;
                                    rt.Cells[row, column].Area.Children.Add(rt_);
                                }
                            }
                        }
                        if (print_points) {
                            column++;
                            if (print_gridlines) rt.Cells[row, column].Style.Borders.All = thinLine;
                            rt.Rows[row].Height = new Unit(fontHeight, UnitTypeEnum.Document);
                            if (se != null) {
                                // Points are grouped by thousands and rounded to at most one
                                // decimal, e.g. 1234.56 becomes "1,234.6" with culture-dependent
                                // separators, and 1000 becomes "1,000".
                                RenderText rtp = new RenderText(string.Format("{0:#,0.#}", mp.Points), AlignHorzEnum.Right);
                                rtp.Style.FontSize = (float)Font.Size;
                                rtp.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
                                if (Font.Weight == FontWeights.Bold) { rtp.Style.FontBold = true; }
                                if (Font.Style == FontStyles.Italic) { rtp.Style.FontItalic = true; }
                                rtp.Style.TextColor = Font.BrushColor.Color;
                                rt.Cells[row, column].Area.Children.Add(rtp);
                            }
                        }
                    }
                    // Moves past the last cell of this group. Example with 3 fields and 3 parts:
                    // groups start at columns 0, 3 and 6; after the third group column reaches 9,
                    // resets to 0 and the next part starts row 1.
                    column++;
                    if (column == numberOfTableColumns) { column = 0; row++; }
                }
                r.Children.Add(rt);
                return r;
            }
            // Any other field is handed to the two-argument overload, which only draws a table for
            // relay members.
            return getRenderObject(ent, cpo);
        }

        /// <summary>
        /// Falls back to a fixed placeholder when no display text is set; otherwise prefixes the
        /// base description with the localized field name.
        /// </summary>
        public override string ToString() {
            if (string.IsNullOrEmpty(LocalizedContent))
                return "bla";
            else {
                return LocalizedContent + " " + base.ToString();
            }
        }
        /// <summary>
        /// Parameters is replaced with a fresh snapshot of the settings control, so serialization
        /// stores what the UI currently shows, not a previously loaded list. Keys must match the
        /// switch in the serialization constructor. The checkbox values are nullable booleans,
        /// stored as they are.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            Parameters = new List<KeyValuePair<string, object>>();
            Parameters.Add(new KeyValuePair<string, object>("tb_teammembers", ft.tb_teammembers.Text));
            Parameters.Add(new KeyValuePair<string, object>("tb_multievents", ft.tb_multievents.Text));
            Parameters.Add(new KeyValuePair<string, object>("cb_print_empty", ft.cb_print_empty.IsChecked));
            Parameters.Add(new KeyValuePair<string, object>("cb_print_partpoints", ft.cb_print_partpoints.IsChecked));
            Parameters.Add(new KeyValuePair<string, object>("cb_print_partresults", ft.cb_print_partresults.IsChecked));
            Parameters.Add(new KeyValuePair<string, object>("cb_print_partrank", ft.cb_print_partrank.IsChecked));
            Parameters.Add(new KeyValuePair<string, object>("cb_print_gridlines", ft.cb_print_gridlines.IsChecked));
            // The base data is written first; the entries below use the names the serialization
            // constructor switches on.
            base.GetObjectData(info, context);
            info.AddValue("Content", content, typeof(string));
            info.AddValue("Font", Font, typeof(FontInfo));
            info.AddValue("Align", Alignment, typeof(HorizontalAlignment));
            info.AddValue("Parameters", Parameters, typeof(List<KeyValuePair<string,object>>));
        }
    }
}
