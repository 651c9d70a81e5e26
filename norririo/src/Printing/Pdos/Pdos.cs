/*
 * Defines three elements of a print layout, all derived from PrintDrawObject: a repeating text
 * block, a straight line and a QR code. Each one builds a WPF preview element for Container.Child
 * and a settings control for SettingsUC. A constructor taking SerializationInfo rebuilds each
 * element and reads back the keys that its GetObjectData writes. At print time getRenderObject
 * turns the element into a C1 RenderObject. The iterator repeats its formula text once for each
 * related entry of the competitor, the line runs from the origin to its stored end point, and the
 * QR code encodes an object id.
 */
using C1.C1Preview;
using C1.WPF;
using ColorFont;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using norririo.competition;
using norririo.resources;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.UI;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using ZXing.Rendering;

namespace norririo.Printing.Pdos
{
    #region Iterator

    /// <summary>
    /// Text element whose text is kept in two forms, a formula in content and a localized form for
    /// display. At render time the formula is expanded once for each entry picked by IteratorList,
    /// and the results are joined.
    /// </summary>
    [Serializable()]
    public class PrintIterator : PrintDrawObject
    {
        /// <summary>
        /// Picks which of the competitor's entries getRenderObject iterates over.
        /// </summary>
        private IteratorList _iteratorList;
        /// <summary>
        /// NotMapped and JsonIgnore keep this form out of entity mapping and JSON, because content
        /// carries the same text as a formula.
        /// </summary>
        [NotMapped][JsonIgnore]
        public string LocalizedContent
        {
            get
            {
                return localizedContent;
            }
            set
            {
                localizedContent = value;
                // The formula form is derived here, so content always follows the last text typed
                // in localized form.
                content = DBFields.LocalizationToFormula(value);

                // The preview shows the localized form, never the formula.
                tb.Text = localizedContent;
            }
        }
        /// <summary>
        /// Formula form of the text; rendering and serialization read this field.
        /// </summary>
        private string content;
        private FontInfo font;
        /// <summary>
        /// Created before any setter runs in both constructors, because the Content and Font
        /// setters write to it.
        /// </summary>
        private readonly TextBlock tb;
        private string localizedContent;

        public PrintIterator(double scale = 1) : base(scale)
        {
            // Only the preview gets placeholder text; content stays null until Content or
            // LocalizedContent is set.
            tb = new TextBlock
            {
                Text = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:iterator")
            };
            tb.TextWrapping = TextWrapping.Wrap;
            Container.Child = tb;

            // Defaults to Arial 10 in black. The subscription on the next line reapplies the font
            // whenever one of its properties changes.
            Font = new FontInfo(new FontFamily("Arial"), 10.0, FontStyles.Normal, FontStretches.Normal, FontWeights.Normal, new SolidColorBrush(Colors.Black));
            Font.PropertyChanged += Font_PropertyChanged;

            // The settings control is bound to this instance, and its text box starts with the
            // current preview text.
            var uc = new ucIterator(this);
            SettingsUC = uc;
            uc.txt_Text.Text = tb.Text;
            PropertyChanged += PrintFreetext_PropertyChanged;
            FontInfo.ApplyFont(tb, font);
        }

        /// <summary>
        /// Entries are matched by name, and any unknown name is ignored. tb exists before the loop
        /// because the Content and Font setters update it.
        /// </summary>
        public PrintIterator(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            tb = new TextBlock();
            foreach (var entry in info)
            {
                switch (entry.Name)
                {
                    case nameof(Content):
                        // Going through the property also fills localizedContent and the preview
                        // text.
                        Content = (Convert.ToString(entry.Value));
                        break;

                    case nameof(Font):
                        Font = (convertFontSerialization(entry));
                        break;

                    case "Align":
                        // Alignment is stored under the key "Align" and comes back through an int
                        // cast to the enum.
                        Alignment = ((HorizontalAlignment)Convert.ToInt32(entry.Value));
                        break;
                    case nameof(IteratorList):
                        // Read the same way as Alignment, through an int cast to the enum.
                        IteratorList = ((IteratorList)Convert.ToInt32(entry.Value));
                        break;
                }
            }
            FontInfo.ApplyFont(tb, font);
            Font.PropertyChanged += Font_PropertyChanged;

            var uc = new ucIterator(this);
            SettingsUC = uc;

            // Alignment restored by the base is applied by hand here, because the Alignment
            // handler is only attached further down.
            tb.HorizontalAlignment = Alignment;
            tb.TextWrapping = TextWrapping.Wrap;
            Container.Child = tb;
            // The settings text box receives the restored localized text.
            uc.txt_Text.Text = tb.Text;
            PropertyChanged += PrintFreetext_PropertyChanged;
        }

        

        /// <summary>
        /// Setting the formula derives the localized text and refreshes the preview, the reverse of
        /// LocalizedContent.
        /// </summary>
        public string Content
        {
            get => content;
            set
            {
                content = value;
                localizedContent = DBFields.FormulaToLocalization(value);
                tb.Text = (localizedContent);
            }
        }

        public IteratorList IteratorList
        {
            get => _iteratorList;
            set => _iteratorList = value;
        }

        public FontInfo Font
        {
            get => font;
            set
            {
                font = value;
                if (font != null)
                {
                    FontInfo.ApplyFont(tb, font);
                }
            }
        }

        /// <summary>
        /// Reapplies the whole font to the preview whenever any FontInfo property changes.
        /// </summary>
        private void Font_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (font != null)
            {
                FontInfo.ApplyFont(tb, font);
            }
        }

        /// <summary>
        /// Only Alignment changes reach the preview, and every other property name is ignored.
        /// </summary>
        private void PrintFreetext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Alignment))
            {
                tb.HorizontalAlignment = Alignment;
            }
        }

        /// <summary>
        /// First collects one EntrySelectionHelper per selected entry. For each one it substitutes
        /// the base fields with that entry's data, then returns all results as one RenderText
        /// styled from Font.
        /// </summary>
        public override RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, CertificationPrintOptions cpo)
        {
            Entry entry = ent.Entry;
            string text = content;
            text = DBFields.replaceExtendedData(ent, text, cpo);

            List<EntrySelectionHelper> helpers = [];
            switch (IteratorList)
            {
                // Only works when the printed entry is a MultiEntry. It takes the children's
                // single entries that sit in their event's last round, in event order. For any
                // other entry the list stays empty and the text is empty.
                case IteratorList.SingleEntriesPartOfParent:
                    if (entry is MultiEntry parent)
                    {
                        foreach (var child in parent.Children.Select(c => c.SingleEntry).Where(s => s.Round == s.Round.Event.LastRound).OrderBy(se => se.Round.Event.Order))
                        {
                            helpers.Add(new EntrySelectionHelper()
                            {
                                Competition = ent.Competition,
                                Entry = child,
                                RankSelection = "Roundrank"
                            });
                        }
                    }
                    break;

                // The competitor's single entries in the first round of their event, in event
                // order.
                case IteratorList.SingleEntriesOnlyFirstRound:
                    foreach (var child in ent.Entry.Competitor.SingleEntries.Where(s => s.Round == s.Round.Event.FirstRound).OrderBy(se => se.Round.Event.Order))
                    {
                        helpers.Add(new EntrySelectionHelper()
                        {
                            Competition = ent.Competition,
                            Entry = child,
                            RankSelection = "Roundrank"
                        });
                    }
                    break;

                // The competitor's single entries in the last round of their event, in event
                // order.
                case IteratorList.SingleEntriesOnlyLastRound:
                    foreach (var child in ent.Entry.Competitor.SingleEntries.Where(s => s.Round == s.Round.Event.LastRound).OrderBy(se => se.Round.Event.Order))
                    {
                        helpers.Add(new EntrySelectionHelper()
                        {
                            Competition = ent.Competition,
                            Entry = child,
                            RankSelection = "Roundrank"
                        });
                    }
                    break;

                // All single entries of the competitor. They are sorted by event Order, then event
                // Id when two events share an Order, then by round Order within an event.
                case IteratorList.SingleEntries:
                    foreach (var child in ent.Entry.Competitor.SingleEntries.OrderBy(se => se.Round.Event.Order).ThenBy(se => se.Round.Event.Id).ThenBy(se => se.Round.Order))
                    {
                        helpers.Add(new EntrySelectionHelper()
                        {
                            Competition = ent.Competition,
                            Entry = child,
                            RankSelection = "Roundrank"
                        });
                    }
                    break;

                // The competitor's multi entries, sorted by event Order and then event Id.
                case IteratorList.MultiEntries:
                    foreach (var child in ent.Entry.Competitor.MultiEntries.OrderBy(me => me.Round.Event.Order).ThenBy(se => se.Round.Event.Id))
                    {
                        helpers.Add(new EntrySelectionHelper()
                        {
                            Competition = ent.Competition,
                            Entry = child,
                            RankSelection = "Roundrank"
                        });
                    }
                    break;
            }
            // Each entry's text ends with a newline. Three entries a, b and c give a, b and c each
            // followed by Environment.NewLine, including after the last one.
            string combinedText = "";

            foreach (var item in helpers)
            {
                // Each pass starts again from content. Extended data comes from the outer ent, and
                // base fields come from the current item.
                text = DBFields.replaceExtendedData(ent, content, cpo);
                for (int i = 0; i < DBFields.baselist.Count; i++)
                {
                    // The presence test ignores case, but Replace matches case exactly.
                    if (content.ToLower().Contains(DBFields.baselist[i].ToLower()))
                    {
                        text = text.Replace(DBFields.baselist[i], DBFields.getData(item, DBFields.baselist[i], comp, cpo));
                    }
                }
                combinedText += text + Environment.NewLine;
            }

            var txt = new RenderText(combinedText);

            txt.Style.FontSize = (float)Font.Size;
            txt.Style.FontName = Font.Family.ToString();
            // Converted by numeric value from HorizontalAlignment.
            txt.Style.TextAlignHorz = (AlignHorzEnum)Alignment;
            // Only exact Bold and Italic are carried over, so a weight such as SemiBold prints as
            // normal.
            if (Font.Weight == FontWeights.Bold)
            {
                txt.Style.FontBold = true;
            }
            if (Font.Style == FontStyles.Italic)
            {
                txt.Style.FontItalic = true;
            }
            txt.Style.TextColor = Font.BrushColor.Color;

            return txt;
        }

        public override string ToString()
        {
            return tb.Text + " " + base.ToString();
        }

        /// <summary>
        /// Keys must match the names in the deserialization switch, and Alignment is written under
        /// "Align".
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Content), Content, typeof(string));
            info.AddValue(nameof(Font), Font, typeof(FontInfo));
            info.AddValue("Align", Alignment, typeof(HorizontalAlignment));
            info.AddValue(nameof(IteratorList), IteratorList, typeof(IteratorList));
        }
    }

    #endregion Iterator

    #region Line

    /// <summary>
    /// Line element drawn from the local origin to one end point.
    /// </summary>
    [Serializable()]
    public class PrintLine : PrintDrawObject
    {
        /// <summary>
        /// Settings control that holds the end point unscaled; the handler scales it into X2 and
        /// Y2.
        /// </summary>
        private readonly ucLine ft;
        /// <summary>
        /// Scaled end point, in the same units as the drawn line.
        /// </summary>
        private double X2;
        private double Y2;
        private readonly Line l;

        public PrintLine(double scale) : base(scale)
        {
            l = new()
            {
                Stroke = Brushes.Black,
                Fill = Brushes.Black
            };
            Container.Child = l;
            // The element and its settings control both feed the same handler, so a change on
            // either redraws the line.
            PropertyChanged += PrintLine_PropertyChanged;

            ft = new ucLine(this);
            SettingsUC = ft;
            ft.PropertyChanged += PrintLine_PropertyChanged;
        }

        /// <summary>
        /// The stored end point is unscaled. It is handed to the settings control, and the handler
        /// is run once at the end so it becomes scaled screen coordinates and the drawn line takes
        /// the stored end points.
        /// </summary>
        public PrintLine(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            l = new()
            {
                Stroke = Brushes.Black,
                Fill = Brushes.Black
            };

            foreach (var entry in info)
            {
                switch (entry.Name)
                {
                    case "X2":
                        X2 = (Convert.ToDouble(entry.Value));
                        break;

                    case "Y2":
                        Y2 = (Convert.ToDouble(entry.Value));
                        break;
                }
            }
            Container.Child = l;
            PropertyChanged += PrintLine_PropertyChanged;

            ft = new ucLine(this)
            {
                X2 = X2,
                Y2 = Y2
            };
            SettingsUC = ft;
            ft.PropertyChanged += PrintLine_PropertyChanged;
            PrintLine_PropertyChanged(this, new PropertyChangedEventArgs(nameof(X2)));
        }

        /// <summary>
        /// Ignores the sender and the property name, and always recomputes from the settings
        /// control. For example, ft.X2 = 50 with Scale 2 gives l.X2 = 100.
        /// </summary>
        private void PrintLine_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            X2 = ft.X2 * Scale;
            Y2 = ft.Y2 * Scale;
            l.X1 = 0;
            l.X2 = X2;
            l.Y1 = 0;
            l.Y2 = Y2;
        }

        /// <summary>
        /// Uses the drawn line's scaled coordinates as Document units, with a black stroke.
        /// </summary>
        public RenderObject getRenderObject()
        {
            var line = new RenderLine(
                                        new C1.C1Preview.Unit(l.X1, C1.C1Preview.UnitTypeEnum.Document),
                                        new C1.C1Preview.Unit(l.Y1, C1.C1Preview.UnitTypeEnum.Document),
                                        new C1.C1Preview.Unit(l.X2, C1.C1Preview.UnitTypeEnum.Document),
                                        new C1.C1Preview.Unit(l.Y2, C1.C1Preview.UnitTypeEnum.Document),
                                        new C1.C1Preview.LineDef(Colors.Black)
                                     );
            return line;
        }

        /// <summary>
        /// The line has no data fields, so entry, competitor and options are ignored.
        /// </summary>
        public override RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, CertificationPrintOptions cpo)
        {
            return getRenderObject();
        }

        public override string ToString()
        {
            return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:line") + " " + base.ToString();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Dividing by Scale stores the unscaled value. For example, 100 / 2 = 50, which the
            // constructor hands back to the settings control.
            info.AddValue("X2", X2 / Scale, typeof(double));
            info.AddValue("Y2", Y2 / Scale, typeof(double));
        }
    }

    #endregion Line
    #region QR Code
    /// <summary>
    /// Image element that shows a QR placeholder in the designer and encodes an object id when
    /// printed.
    /// </summary>
    [Serializable()]
    public class PrintQRCode : PrintDrawObject
    {
        protected Image img;
        protected BarcodeWriter writer;
        /// <summary>
        /// Error correction level Q, used for every code this element writes.
        /// </summary>
        private readonly ErrorCorrectionLevel level = ZXing.QrCode.Internal.ErrorCorrectionLevel.Q;

        public PrintQRCode(double scale = 1) : base(scale)
        {
            // 200 by 200 pixels with no margin. BitmapRenderer yields the System.Drawing.Bitmap
            // that loadBitmap and RenderImage consume.
            writer = new()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions()
                {
                    Height = 200,
                    Width = 200,
                    Margin = 0,
                    ErrorCorrection = level
                },
                Renderer = new BitmapRenderer()
            };
            img = new();
            Container.Child = img;
            // The preview encodes fixed text; the real content is only chosen at render time.
            img.Source = loadBitmap(writer.Write("NOTHING"));
        }

        /// <summary>
        /// Reads no keys of its own, because GetObjectData adds none. The setup matches the other
        /// constructor.
        /// </summary>
        public PrintQRCode(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            writer = new()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions()
                {
                    Height = 200,
                    Width = 200,
                    Margin = 0,
                    ErrorCorrection = level
                },
                Renderer = new BitmapRenderer()
            };

            img = new();
            Container.Child = img;
            img.Source = loadBitmap(writer.Write("NOTHING"));
        }

        /// <summary>
        /// Frees the GDI bitmap handle that GetHbitmap creates.
        /// </summary>
        [DllImport("gdi32", EntryPoint = "DeleteObject")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// Turns a GDI+ bitmap into a WPF BitmapSource through a temporary HBITMAP. The finally
        /// block deletes that handle whether or not the conversion throws.
        /// </summary>
        public static BitmapSource loadBitmap(System.Drawing.Bitmap source)
        {
            IntPtr ip = source.GetHbitmap();
            BitmapSource bs = null;
            try
            {
                bs = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(ip);
            }
            return bs;
        }

        /// <summary>
        /// Print options are ignored, and the per-entry mode is always used here.
        /// </summary>
        public override RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, CertificationPrintOptions cpo)
        {
            return getRenderObject(ent, comp, RegCardType.PerEntry);
        }

        public RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, RegCardType type)
        {
            return getRenderObject(ent.Entry, comp, type);
        }
        /// <summary>
        /// PerEntry encodes the competitor id for a team entry when a competitor is given, and the
        /// entry id otherwise. Other card types encode the given competitor's id, or else the
        /// entry's own competitor id.
        /// </summary>
        public RenderObject getRenderObject(Entry entry, Competitor comp, RegCardType type)
        {
            RenderImage ri = new();
            string code = "";
            if (type == RegCardType.PerEntry)
            {
                if (entry.isTeamEntry && comp != null)
                {
                    code = comp.ObjId.ToString();
                }
                else
                {
                    code = entry.ObjId.ToString();
                }
            }
            else
            {
                code = comp != null ? comp.ObjId.ToString() : entry.Competitor.ObjId.ToString();
            }
            // If writing fails, the empty RenderImage created above is returned instead.
            try
            {
                ri = new RenderImage(writer.Write(code));
            }
            catch (Exception) { }
            return ri;
        }

        public override string ToString()
        {
            return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:qr_code") + " " + base.ToString();
        }

        /// <summary>
        /// Only base data is written; this element stores nothing of its own.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
    #endregion QR Code
}
