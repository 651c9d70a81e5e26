using System;
using norririo.resources;

namespace Statistica.Datamodel
{
    [Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("Competitions")]
    public class Competition : EntityBase
    {
        public Competition()
        {
            // Ordinary competitions start with the flag false; the shared Empty instance below
            // sets it to true.
            this.isNoneCompetition = false;

        }

        public bool isNoneCompetition { get; set; }

        private DateTime? _end;
        private string _location;
        private string _name;
        private DateTime? _start;

        public int Id { get; set; }

        public DateTime? Start
        {
            get { return _start; }
            // Each setter stores the value first and then passes the property name to Notify, so
            // the call sees the new value.
            set { _start = value; Notify("Start"); }
        }

        public DateTime? End
        {
            get { return _end; }
            set { _end = value; Notify("End"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; Notify("Name"); }
        }

        public string Location
        {
            get { return _location; }
            set { _location = value; Notify("Location"); }
        }

        public virtual Performancelist Performancelist { get; set; }
        public virtual ObservableList<Performance> Performances { get; set; }

        /// <summary>
        /// Builds display text from the optional dates and the name; for example, Start 3 May, End
        /// 5 May and Name "Open" give "3 May - 5 May Open", with dates in the current culture's
        /// short format.
        /// </summary>
        public override string ToString()
        {

            string c = "";

            if (this.Start != null)
            {
                c += Start.Value.ToShortDateString() + " ";
            }
            if (this.End != null)
            {
                // When End equals Start, only one date is shown for a one-day event.
                if (this.End != this.Start)
                {
                    c += ("- " + End.Value.ToShortDateString() + " ");
                }
            }
            c += (this.Name);

            return c;
        }

        /// <summary>
        /// Empty has no dates or name, so its ToString returns an empty string.
        /// </summary>
        public static Competition Empty = new Competition() { isNoneCompetition = true };
    }
}
