/*
 * Defines a rich-text insert for display board layouts. It holds text plus a background colour
 * stored as a string. Info shows only the background value. SetProperties sends the text and the
 * background to the "RichText" layout element.
 */
using DisplayBoard.Client;
using System;
using System.Windows;
using System.Windows.Media;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable]
    public class RichText : PreparedInsert, IDradetraDisplayBoardPreparedInsert
    {
        private string _Background;
        private string _Text;

        public RichText()
        {
            CanFixedDuration = true;
            FileName = "RichText";
            Name = "RichText";
            // Colors.White.ToString() gives the ARGB hex form "#FFFFFFFF". Info shows that string
            // until the background changes.
            Background = Colors.White.ToString();
            Text = "";
        }

        public string Background { get => _Background; set { _Background = value; SetInfo(); OnPropertyChanged(); } }
        public string Text { get => _Text; set { _Text = value; SetInfo(); OnPropertyChanged(); } }

        /// <summary>
        /// Text does not appear in Info. Text changes still call this method, which rewrites the
        /// same background value.
        /// </summary>
        private void SetInfo()
        {
            Info = Background.ToString();
        }

        public void SetProperties(DisplayBoardClientLayout layout)
        {
            layout.SetText("RichText", Text);
            // The background is passed in its string form, not as a Color value.
            layout.SetProperty("RichText", "Background", Background.ToString());
        }

        public void SetAdditionalPlaylistProperties(DisplayBoardClientLayout layout)
        {
        }

        public override PreparedInsert Clone()
        {
            var ins = new RichText()
            {
                Background = this.Background,
                Text = this.Text
            };
            ins.CopyFrom(this);
            return ins;
        }
    }
}
