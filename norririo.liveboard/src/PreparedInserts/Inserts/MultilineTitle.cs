/*
 * Defines a three-line title insert (header, text and subtext) for display board layouts, with one
 * centring flag shared by all lines. It always uses the "MultilineTitle" layout file. Each setter
 * rebuilds Info and raises change notification. SetProperties writes all three elements and their
 * alignment, and Clone produces a copy with the same settings.
 */
using DisplayBoard.Client;
using System;
using System.Windows;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable]
    public class MultilineTitle : PreparedInsert, IDradetraDisplayBoardPreparedInsert, IDradetraStreamingGraphicsPreparedInsert
    {
        private string _Header;
        private string _Text;
        private bool _CenterText;
        private string _Subtext;

        public MultilineTitle()
        {
            CanFixedDuration = true;
            FileName = "MultilineTitle";
            Name = "MultilineTitle";
            // The setters run SetInfo while later fields are still null. Info can briefly be null,
            // but after Text is assigned "" it ends up empty.
            Header = "";
            Text = "";
            Subtext = "";
            CenterText = false;
        }

        public string Header { get => _Header; set { _Header = value; SetInfo(); OnPropertyChanged(); } }
        public string Text { get => _Text; set { _Text = value; SetInfo(); OnPropertyChanged(); } }
        public string Subtext { get => _Subtext; set { _Subtext = value; SetInfo(); OnPropertyChanged(); } }
        public bool CenterText { get => _CenterText; set { _CenterText = value; SetInfo(); OnPropertyChanged(); } }


        /// <summary>
        /// Blank checks use IsNullOrWhiteSpace, so a header of only spaces is dropped. With Header
        /// "Sport", Text "Results", CenterText true and Subtext "Round 3", Info is "[Sport] Results
        /// [Center] | Round 3". The [Center] mark comes before the subtext.
        /// </summary>
        private void SetInfo()
        {
            if (string.IsNullOrWhiteSpace(Header))
            {
                Info = Text;
            }
            else
            {
                Info = "[" + Header + "] " + Text;
            }

            if (CenterText)
            {
                Info += " [Center]";
            }
            if (!string.IsNullOrWhiteSpace(Subtext))
            {
                Info += " | " + Subtext;
            }
        }

        /// <summary>
        /// Every element is written even when empty, since FileName never switches to a layout
        /// without a header. One alignment value applies to all three lines.
        /// </summary>
        public void SetProperties(DisplayBoardClientLayout layout)
        {
            layout.SetText("Header", Header);
            layout.SetText("Text", Text);
            layout.SetText("Subtext", Subtext);
            layout.SetProperty("Header", "TextAlignment", CenterText ? TextAlignment.Center : TextAlignment.Left);
            layout.SetProperty("Text", "TextAlignment", CenterText ? TextAlignment.Center : TextAlignment.Left);
            layout.SetProperty("Subtext", "TextAlignment", CenterText ? TextAlignment.Center : TextAlignment.Left);
        }

        public void SetAdditionalPlaylistProperties(DisplayBoardClientLayout layout)
        {
        }

        public override PreparedInsert Clone()
        {
            // The initializer goes through the setters, so the copy recomputes Info before
            // CopyFrom is called with the source.
            var ins = new MultilineTitle()
            {
                Header = this.Header,
                Text = this.Text,
                Subtext = this.Subtext,
                CenterText = this.CenterText
            };
            ins.CopyFrom(this);
            return ins;
        }
    }
}
