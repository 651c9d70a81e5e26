/*
 * Title insert holding a header and three text lines, with a second-logo switch that picks the
 * file name. Every setter rebuilds Info before calling OnPropertyChanged; WithSecondLogo also
 * switches FileName between title and title2. The same data goes out in two ways: OnInitialize
 * writes the three lines into a title scene, while SetProperties writes the header and lines to a
 * display board layout.
 */
using System;
using norririo.liveboard.LorvelioGS2.Scenes;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable()]
    public class Title : PreparedInsert, ILorvelioPreparedInsert, IDradetraDisplayBoardPreparedInsert, IDradetraStreamingGraphicsPreparedInsert
    {
        /// <summary>
        /// FileName is not assigned directly; the WithSecondLogo assignment sets it to title
        /// through SetFileName, so dropping that line leaves FileName unset by this class.
        /// </summary>
        public Title()
        {
            CanFixedDuration = true;
            this.Name = "Title";
            Header = "";
            Line1 = "";
            Line2 = "";
            Line3 = "";
            WithSecondLogo = false;
        }

        private string _Header;
        public string Header
        {
            get { return _Header; }
            set { _Header = value; SetInfo(); OnPropertyChanged("Header"); }
        }

        private bool _WithSecondLogo;
        public bool WithSecondLogo
        {
            get { return _WithSecondLogo; }
            set 
            { 
                _WithSecondLogo = value;
                SetFileName();
                SetInfo(); 
                OnPropertyChanged("WithSecondLogo"); 
            }
        }

        private string _Line1;
        public string Line1
        {
            get { return _Line1; }
            set { _Line1 = value; SetInfo(); OnPropertyChanged("Line1"); }
        }

        private string _Line2;
        public string Line2
        {
            get { return _Line2; }
            set { _Line2 = value; SetInfo(); OnPropertyChanged("Line2"); }
        }

        private string _Line3;
        public string Line3
        {
            get { return _Line3; }
            set { _Line3 = value; SetInfo(); OnPropertyChanged("Line3"); }
        }

        /// <summary>
        /// Example: Header News with lines A, B and empty gives [News] A | B | ; a whitespace-only
        /// Header is left out, and WithSecondLogo appends [2].
        /// </summary>
        private void SetInfo()
        {
            this.Info = this.Line1 + " | " + this.Line2 + " | " + this.Line3;
            if (!string.IsNullOrWhiteSpace(Header))
            {
                Info = "[" + Header + "] " + Info;
            }
            if (WithSecondLogo)
            {
                Info += " [2]";
            }
        }

        private void SetFileName()
        {
            if (!WithSecondLogo)
            {
                FileName = "title";
            }
            else
            {
                FileName = "title2";
            }
        }

        public override PreparedInsert Clone()
        {
            // WithSecondLogo goes through its setter here, so the clone's FileName is recomputed
            // before CopyFrom applies the base state.
            Title newPi = new Title { Header = this.Header, WithSecondLogo = this.WithSecondLogo, Line1 = this.Line1, Line2 = this.Line2, Line3 = this.Line3 };
            newPi.CopyFrom(this);
            return newPi;
        }

        public void SetSceneInfos(UnifiedPreparedInsert piScene)
        {
        }

        /// <summary>
        /// Header is not sent to the scene; only the three lines reach text_text1 to text_text3.
        /// </summary>
        public void OnInitialize(BRARETEC.WelleNo.Title title)
        {
            title.SetText("text_text1", Line1);
            title.SetText("text_text2", Line2);
            title.SetText("text_text3", Line3);
        }

        public void OnShow(BRARETEC.WelleNo.Title title)
        {

        }

        public void SetProperties(DisplayBoard.Client.DisplayBoardClientLayout layout)
        {
            layout.SetText("Header", Header);
            layout.SetText("Text1", Line1);
            layout.SetText("Text2", Line2);
            layout.SetText("Text3", Line3);
        }

        public void SetAdditionalPlaylistProperties(DisplayBoard.Client.DisplayBoardClientLayout layout)
        {
        }
    }
}
