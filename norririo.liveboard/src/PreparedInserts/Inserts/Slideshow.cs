/*
 * Slideshow insert settings for a display board layout. Each property setter stores its value,
 * rebuilds the Info summary and then calls OnPropertyChanged, so Info always matches the four
 * fields. SetProperties pushes Path, Transition, Repeat and, when positive, Interval into the
 * layout's Slideshow element; SetAdditionalPlaylistProperties only forces Repeat off. Clone copies
 * the four fields through their setters before CopyFrom.
 */
using DisplayBoard.Communication;
using System;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable]
    public class Slideshow : PreparedInsert, IDradetraDisplayBoardPreparedInsert
    {
        /// <summary>
        /// Assignments run through the setters, so Info is rebuilt after each one and passes
        /// through partial states before ending as Media (SlideLeft / 5 s / Repeat).
        /// </summary>
        public Slideshow()
        {
            CanFixedDuration = false;
            this.Name = "Slideshow";

            this.FileName = "Slideshow";

            Transition = TransitionTypes.SlideLeft;
            Interval = 5;
            Path = "Media";
            Repeat = true;
        }

        private string _Path;
        public string Path
        {
            get { return _Path; }
            set { _Path = value; SetInfo(); OnPropertyChanged("Path"); }
        }

        private TransitionTypes _Transition;
        public TransitionTypes Transition
        {
            get { return _Transition; }
            set { _Transition = value; SetInfo(); OnPropertyChanged("Transition"); }
        }

        private int _Interval;
        public int Interval
        {
            get { return _Interval; }
            set { _Interval = value; SetInfo(); OnPropertyChanged("Interval"); }
        }

        private bool _Repeat;
        public bool Repeat
        {
            get { return _Repeat; }
            set { _Repeat = value; SetInfo(); OnPropertyChanged("Repeat"); }
        }

        private void SetInfo()
        {
            this.Info = Path + " (" + Transition.ToString() + " / " + Interval.ToString() + " s" + (Repeat ? " / Repeat" : "") + ")";
        }

        public void SetProperties(DisplayBoard.Client.DisplayBoardClientLayout layout)
        {
            // Zero or a negative Interval sends no ChangeInterval, leaving the layout's own value;
            // an Interval of 5 becomes a TimeSpan of 5 seconds.
            if (Interval > 0)
            {
                layout.SetProperty("Slideshow", "ChangeInterval", TimeSpan.FromSeconds(Interval));
            }
            
            layout.SetProperty("Slideshow", "TransitionMode", Transition);
            layout.SetProperty("Slideshow", "Path", Path);
            layout.SetProperty("Slideshow", "Repeat", Repeat);
        }

        public void SetAdditionalPlaylistProperties(DisplayBoard.Client.DisplayBoardClientLayout layout)
        {
            // Sets Repeat to false whatever this insert's Repeat is.
            layout.SetProperty("Slideshow", "Repeat", false);
        }

        public override PreparedInsert Clone()
        {
            Slideshow newPi = new Slideshow { Path = this.Path, Transition = this.Transition, Interval = this.Interval, Repeat = this.Repeat };
            newPi.CopyFrom(this);
            return newPi;
        }
    }
}
