/*
 * Defines a text insert for the title output path, with an optional caption, an optional info line
 * and a mini mode. The IsMini and Caption setters also reselect the template file, and every
 * setter rebuilds Info. OnInitialize writes the text into the title and switches the info area on
 * or off with a scene action. Mini mode suppresses the caption and the info line, both in Info and
 * on output.
 */
using DisplayBoard.Client;
using System;
using System.Windows;
using norririo.UI.Helper;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable]
    public class FreetextTV : PreparedInsert, ILorvelioPreparedInsert
    {
        private bool _IsMini;
        private string _Caption;
        private string _Text;
        private string _TextInfo;


        public FreetextTV()
        {
            CanFixedDuration = true;
            Name = "Text";
            Text = "";
            TextInfo = "";
            Caption = "";
            IsMini = false;
        }

        public bool IsMini { get => _IsMini; set { _IsMini = value; SetFileName(); SetInfo(); OnPropertyChanged(); } }
        public string Caption { get => _Caption; set { _Caption = value; SetFileName(); SetInfo(); OnPropertyChanged(); } }
        public string Text { get => _Text; set { _Text = value; SetInfo(); OnPropertyChanged(); } }
        public string TextInfo { get => _TextInfo; set { _TextInfo = value; SetInfo(); OnPropertyChanged(); } }

        /// <summary>
        /// In mini mode Info is only Text. Otherwise, with Text "Goal", TextInfo "Min 12" and
        /// Caption "Live", Info becomes "Goal | Min 12" and then "[Live] Goal | Min 12". The
        /// caption is prefixed last, so its brackets cover the whole line.
        /// </summary>
        private void SetInfo()
        {
            Info = Text;
            if (!IsMini)
            {
                if (!string.IsNullOrWhiteSpace(TextInfo))
                {
                    Info += " | " + TextInfo;
                }

                if (!string.IsNullOrWhiteSpace(Caption))
                {
                    Info = "[" + Caption + "] " + Info;
                }
            }
        }

        /// <summary>
        /// IsMini is checked last so it overrides the caption choice. Caption "Live" with IsMini
        /// true still gives "freetext_mini".
        /// </summary>
        private void SetFileName()
        {
            if (string.IsNullOrWhiteSpace(Caption))
            {
                FileName = "freetext";
            }
            else
            {
                FileName = "freetext_caption";
            }
            if (IsMini)
            {
                FileName = "freetext_mini";
            }
        }

        public override PreparedInsert Clone()
        {
            // Setting IsMini last gives the same result as any other order, because SetFileName
            // and SetInfo read all current fields on each call.
            var ins = new FreetextTV()
            {
                Caption = this.Caption,
                Text = this.Text,
                TextInfo = this.TextInfo,
                IsMini = this.IsMini,
            };
            ins.CopyFrom(this);
            return ins;
        }

        public void SetSceneInfos(LorvelioGS2.Scenes.UnifiedPreparedInsert piScene)
        {
        }

        /// <summary>
        /// Text is always written. The caption and info are written only outside mini mode and when
        /// not blank. Exactly one of "set_on_info" or "set_off_info" is called, so the info area is
        /// set explicitly on every initialization.
        /// </summary>
        public void OnInitialize(BRARETEC.WelleNo.Title title)
        {
            title.SetText("text_text", Text);
            if (!string.IsNullOrWhiteSpace(Caption) && !IsMini)
            {
                title.SetText("text_caption", Caption);
            }
            if (!string.IsNullOrWhiteSpace(TextInfo) && !IsMini)
            {
                title.SetText("text_info", TextInfo);
                title.CallSceneAction("set_on_info");
            }
            else
            {
                title.CallSceneAction("set_off_info");
            }
        }

        public void OnShow(BRARETEC.WelleNo.Title title)
        {
        }
    }
}
