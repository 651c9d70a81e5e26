/*
 * Defines a text insert for display board layouts. It has an optional header and a flag that
 * centres the text. Every property setter rebuilds the one-line Info summary and raises change
 * notification. The Header setter also picks the layout file, so Info and FileName follow the
 * current values. SetProperties later writes the values into named layout elements, and Clone
 * builds a copy with the same settings.
 */
using DisplayBoard.Client;
using System;
using System.Windows;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable]
    public class Freetext : PreparedInsert, IDradetraDisplayBoardPreparedInsert, IDradetraStreamingGraphicsPreparedInsert
    {
        private string _Header;
        private string _Text;
        private bool _CenterText;

        public Freetext()
        {
            CanFixedDuration = true;
            Name = "Text";
            // The setters run while later fields are still null. IsNullOrEmpty and string
            // concatenation treat null as empty, so the constructor ends with Info empty and
            // FileName set to "Freetext".
            Text = "";
            Header = "";
            CenterText = false;
        }

        /// <summary>
        /// Only Header changes the file name, because it alone decides between the layout with a
        /// header and the one without.
        /// </summary>
        public string Header { get => _Header; set { _Header = value; SetFileName(); SetInfo(); OnPropertyChanged(); } }
        public string Text { get => _Text; set { _Text = value; SetInfo(); OnPropertyChanged(); } }
        public bool CenterText { get => _CenterText; set { _CenterText = value; SetInfo(); OnPropertyChanged(); } }

        /// <summary>
        /// With Header "News", Text "Hello" and CenterText true, Info is "[News] Hello [Center]".
        /// With an empty Header it is "Hello [Center]". A header of only spaces counts as not empty
        /// here, so it still gets brackets.
        /// </summary>
        private void SetInfo()
        {
            if (string.IsNullOrEmpty(Header))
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
        }

        private void SetFileName()
        {
            if (string.IsNullOrEmpty(Header))
            {
                FileName = "Freetext";
            }
            else
            {
                FileName = "FreetextWithHeader";
            }
        }

        /// <summary>
        /// The Header and Caption elements get the same header text. They are set only when a
        /// header exists, which matches the "FreetextWithHeader" layout chosen by SetFileName. The
        /// Text element is always set, and each element written gets Center or Left alignment.
        /// </summary>
        public void SetProperties(DisplayBoardClientLayout layout)
        {
            if (!string.IsNullOrEmpty(Header))
            {
                layout.SetText("Header", Header);
                layout.SetText("Caption", Header);
                layout.SetProperty("Header", "TextAlignment", CenterText ? TextAlignment.Center : TextAlignment.Left);
                layout.SetProperty("Caption", "TextAlignment", CenterText ? TextAlignment.Center : TextAlignment.Left);
            }

            layout.SetText("Text", Text);
            layout.SetProperty("Text", "TextAlignment", CenterText ? TextAlignment.Center : TextAlignment.Left);
        }

        public void SetAdditionalPlaylistProperties(DisplayBoardClientLayout layout)
        {
        }

        public override PreparedInsert Clone()
        {
            // The initializer assigns through the setters, so the copy recomputes its own Info and
            // FileName before CopyFrom is called with the source.
            var ins = new Freetext()
            {
                Header = this.Header,
                Text = this.Text,
                CenterText = this.CenterText
            };
            ins.CopyFrom(this);
            return ins;
        }
    }
}
