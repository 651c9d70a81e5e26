/*
 * Defines a two-field text insert for the title output path, with the fixed template file
 * "freetext_multiline". Setting Header or Text rebuilds Info. OnInitialize writes both values into
 * the title's text elements, while SetSceneInfos and OnShow do nothing.
 */
using DisplayBoard.Client;
using System;
using System.Windows;
using norririo.UI.Helper;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable]
    public class FreetextMultilineTV : PreparedInsert, ILorvelioPreparedInsert
    {
        private string _Header;
        private string _Text;


        public FreetextMultilineTV()
        {
            CanFixedDuration = true;
            Name = "MultilineText";
            Text = "";
            Header = "";
            FileName = "freetext_multiline";
        }

        public string Header { get => _Header; set { _Header = value; SetInfo(); OnPropertyChanged(); } }
        public string Text { get => _Text; set { _Text = value; SetInfo(); OnPropertyChanged(); } }

        private void SetInfo()
        {
            // The separator is always included. With Header "A" and an empty Text, Info is "A | ",
            // and a null Header concatenates as empty.
            Info = Header + " | " + Text;
        }

        public override PreparedInsert Clone()
        {
            var ins = new FreetextMultilineTV()
            {
                Header = this.Header,
                Text = this.Text
            };
            ins.CopyFrom(this);
            return ins;
        }

        public void SetSceneInfos(LorvelioGS2.Scenes.UnifiedPreparedInsert piScene)
        {
        }

        /// <summary>
        /// Both elements are written every time, including empty strings.
        /// </summary>
        public void OnInitialize(BRARETEC.WelleNo.Title title)
        {
            title.SetText("text_header", Header);
            title.SetText("text_text", Text);
        }

        public void OnShow(BRARETEC.WelleNo.Title title)
        {
        }
    }
}
