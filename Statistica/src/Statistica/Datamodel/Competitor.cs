using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.resources;
using Dradetra.Athletics.Enums;

namespace Statistica.Datamodel
{
    /// <summary>
    /// An athlete of the performance list with year of birth, licence code and region, and the
    /// clubs he belongs or belonged to.
    /// </summary>
    [Serializable()]
    [Table("Competitors")]
    public class Competitor : EntityBase
    {
        private string _firstname;
        private string _lastname;
        private int? _yob;
        private Gender _gender;
        private string _code;
        private string _lvShort;
        private string _nation;

        public Competitor()
        {
            Firstname = "";
            Lastname = "";
            CompetitorClubs = new ObservableList<CompetitorClub>();
        }

        public int Id { get; set; }

        public virtual Performancelist Performancelist { get; set; }

        public virtual ObservableList<CompetitorClub> CompetitorClubs { get; set; }

        public string Firstname
        {
            get { return _firstname; }
            set { _firstname = value; Notify("Firstname"); Notify("NameSeperated"); Notify("Name"); }
        }

        public string Lastname
        {
            get { return _lastname; }
            set { _lastname = value; Notify("Lastname"); Notify("NameSeperated"); Notify("Name"); }
        }

        public int? Yob
        {
            get { return _yob; }
            set { _yob = value; Notify("Yob"); }
        }

        public Gender Gender
        {
            get { return _gender; }
            set { _gender = value; Notify("Gender"); }
        }

        /// <summary>Licence code of the federation register.</summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; Notify("Code"); }
        }

        /// <summary>Short name of the regional federation (LV), e.g. "BY".</summary>
        public string LV_Short
        {
            get { return _lvShort; }
            set { _lvShort = value; Notify("LV_Short"); }
        }

        public string Nation
        {
            get { return _nation; }
            set { _nation = value; Notify("Nation"); }
        }

        /// <summary>"Lastname Firstname", as the lists print it and the views sort by.</summary>
        [NotMapped]
        public string NameSeperated
        {
            get { return (Lastname + " " + Firstname).Trim(); }
        }

        [NotMapped]
        public string Name
        {
            get { return NameSeperated; }
        }

        /// <summary>
        /// The club of the membership that is still open (To null or not yet reached), the latest
        /// From first; null without one.
        /// </summary>
        [NotMapped]
        public Club CurrentClub
        {
            get
            {
                return CompetitorClubs?
                    .Where(cc => cc.Club != null && (cc.To == null || cc.To >= DateTime.Now))
                    .OrderByDescending(cc => cc.From ?? DateTime.MinValue)
                    .Select(cc => cc.Club)
                    .FirstOrDefault();
            }
        }

        public override string ToString()
        {
            return NameSeperated;
        }
    }
}
