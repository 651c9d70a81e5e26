/*
 * Video insert for a display board layout. Setters store the value, rebuild Info and call
 * OnPropertyChanged; SetProperties sends Repeat, IsMuted, Fill and Path to the layout's
 * VideoPlayer element, and SetAdditionalPlaylistProperties turns its Repeat off. Clone copies the
 * four fields before CopyFrom.
 */
using DisplayBoard.Client;
using System;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable()]
    public class Video : PreparedInsert, IDradetraDisplayBoardPreparedInsert
    {
        /// <summary>
        /// Repeat and Fill are not assigned and stay false; after the Path and IsMuted setters run,
        /// Info reads Videos\ (MUTED).
        /// </summary>
        public Video()
        {
            CanFixedDuration = false;
            this.Name = "Video";

            FileName = "Video";

            Path = @"Videos\";
            IsMuted = true;
        }

        private string _Path;
        public string Path
        {
            get { return _Path; }
            set { _Path = value; SetInfo(); OnPropertyChanged("Path"); }
        }
 
        private bool _Repeat;
        public bool Repeat
        {
            get { return _Repeat; }
            set { _Repeat = value; SetInfo(); OnPropertyChanged("Repeat"); }
        }

        private bool _IsMuted;
        public bool IsMuted
        {
            get { return _IsMuted; }
            set { _IsMuted = value; SetInfo(); OnPropertyChanged("IsMuted"); }
        }

        private bool _Fill;
        public bool Fill
        {
            get { return _Fill; }
            set { _Fill = value; SetInfo(); OnPropertyChanged("Fill"); }
        }

        private void SetInfo()
        {
            // Flags are appended in a fixed order, e.g. Videos\clip (Repeat) (MUTED) (Stretch)
            // with all three set.
            this.Info = Path + (Repeat ? " (Repeat)" : "") + (IsMuted ? " (MUTED)" : "") + (Fill ? " (Stretch)" : "");
        }

        public void SetProperties(DisplayBoardClientLayout layout)
        {
            layout.SetProperty("VideoPlayer", "Repeat", Repeat);
            layout.SetProperty("VideoPlayer", "IsMuted", IsMuted);
            layout.SetProperty("VideoPlayer", "Fill", Fill);
            layout.SetProperty("VideoPlayer", "Path", Path);
        }

        public void SetAdditionalPlaylistProperties(DisplayBoardClientLayout layout)
        {
            // Forces Repeat off regardless of this insert's Repeat value.
            layout.SetProperty("VideoPlayer", "Repeat", false);
        }

        public override PreparedInsert Clone()
        {
            Video newPi = new Video { Path = this.Path, Repeat = this.Repeat, IsMuted = this.IsMuted, Fill = this.Fill };
            newPi.CopyFrom(this);
            return newPi;
        }
    }
}
