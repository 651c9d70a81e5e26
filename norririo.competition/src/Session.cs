/*
 * Stores a named time slot of a competition, optionally under a serie, as an entity row, and picks
 * the competition's single rounds that fall inside it. A slot is a date range plus a daily time
 * window, and both must hold for a round to match. The constructor and UpdateNavigation add the
 * session to its parents' session lists without duplicates, and DeleteNavigations removes it from
 * them and clears both references. Times of day are kept as tick counts, so the TimeSpan
 * properties are only views over those columns.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition
{
    [Serializable]
    [Table("Sessions")]
    public class Session : EntityBase
    {
        private bool _printSelected;
        private string _name;
        private int _order;
        private DateTime _startDateTime;
        private DateTime _endDateTime;

        public virtual Serie Serie { get; set; }

        [NotMapped]
        [JsonIgnore]
        public bool PrintSelected
        {
            get => _printSelected;
            set { SetProperty(ref _printSelected, value); }
        }

        public override string ToString()
        {
            return StartDate.Date.ToString() + " " + StartTime.ToString() + " " + Name;
        }

        public Session() : this(null)
        {

        }

        /// <summary>
        /// A new session starts today, from 09:00 to 20:00, with an empty name and order 1. When a
        /// serie is given, the session is registered in its list before those defaults are set.
        /// </summary>
        public Session(Serie serie)
        {
            this.Serie = serie;
            if (this.Serie != null)
                this.Serie.Sessions.AddIfNotExists(this);
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
            StartTime = new TimeSpan(9, 0, 0);
            EndTime = new TimeSpan(20, 0, 0);
            Name = "";
            Order = 1;
        }

        public override void UpdateNavigation()
        {
            this.Serie?.Sessions.AddIfNotExists(this);
            this.Competition?.Sessions.AddIfNotExists(this);
        }
        /// <summary>
        /// Removes the session from both parents' lists before clearing the references and always
        /// reports success.
        /// </summary>
        public override bool DeleteNavigations()
        {
            this.Competition?.Sessions.Remove(this);
            this.Competition = null;
            this.Serie?.Sessions.Remove(this);
            this.Serie = null;
            return true;
        }

        public List<RoundItem> GetRoundItems()
        {
            // Needs Competition to be set. The date range and the time window are checked
            // separately, with inclusive bounds. For a 09:00–20:00 window, a round on a day in
            // range starting at 20:00 matches, but one starting at 08:30 does not.
            return this.Competition.SingleRounds.Where(s => s.Round.Date.Date >= StartDate.Date && s.Round.Date.Date <= EndDate.Date && s.StartTime >= StartTime && s.StartTime <= EndTime).ToList();
        }

        public int Id { get; set; }

        public virtual Competition Competition { get; set; }

        public DateTime StartDate
        {
            set
            {
                SetProperty(ref _startDateTime, DateTimeHelper.GetValidDateTime(value));
            }
            get { return _startDateTime; }
        }

        public DateTime EndDate
        {
            set
            {
                SetProperty(ref _endDateTime, DateTimeHelper.GetValidDateTime(value));
            }
            get { return _endDateTime; }
        }

        /// <summary>
        /// The persisted form of StartTime; EndTime_Ticks does the same for EndTime.
        /// </summary>
        public long StartTime_Ticks { get; set; }
        [NotMapped]
        public TimeSpan StartTime
        {
            get { return TimeSpan.FromTicks(this.StartTime_Ticks); }
            set { this.StartTime_Ticks = value.Ticks; }
        }

        public long EndTime_Ticks { get; set; }
        [NotMapped]
        public TimeSpan EndTime
        {
            get { return TimeSpan.FromTicks(this.EndTime_Ticks); }
            set { this.EndTime_Ticks = value.Ticks; }
        }

        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public int Order { get => _order; set => SetProperty(ref _order, value); }
    }
}
