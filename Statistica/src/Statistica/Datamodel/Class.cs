/*
 * Models a competition class as a gender plus an inclusive age range Start..End, together with a
 * name, short form, order and official flag. Most setters pass their property name to Notify.
 * Start and End also pass StartEnd, because that derived "Start-End" text depends on them.
 * CompetitorFits checks a competitor's gender and age for a given year against these values. Copy
 * clones only the scalar settings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistica.Datamodel
{
    [Serializable()]
    [Table("Classes")]
    public class Class : EntityBase
    {

        /// <summary>
        /// Defaults leave no text or list null: a new class is female, covers ages 0 to 100, is
        /// unofficial with order 0, and its StartEnd reads "0-100".
        /// </summary>
        public Class()
        {
            this.Name = "";
            this.Short = "";
            this.EventsClasses = new ObservableList<EventsClasses>();
            this.Gender = Gender.Female;
            Start = 0;
            End = 100;
            Official = false;
            Order = 0;
            PunchTargets = new ObservableList<Class>();
            PunchSources = new ObservableList<Class>();
        }

        public virtual ObservableList<Class> PunchTargets { get; set; }

        public virtual ObservableList<Class> PunchSources { get; set; }

        private bool _isOpenClass;
        public bool IsOpenClass
        {
            get
            {
                return _isOpenClass;
            }
            set
            {
                _isOpenClass = value;
                Notify("IsOpenClass");
            }
        }

        public virtual ObservableList<EventsClasses> EventsClasses { get; set; }

        public virtual Performancelist Performancelist { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Writes BradaTroId, ImportId, range, gender, name, official flag, order and short form
        /// onto cl, or onto a fresh Class when cl is null, and returns the target. Id, IsOpenClass,
        /// Performancelist and the three lists are not copied, so a given target keeps its own.
        /// </summary>
        public Class Copy(Class cl = null)
        {
            if (cl == null)
            {
                cl = new Class();
            }
            cl.BradaTroId = this.BradaTroId;
            cl.ImportId = this.ImportId;
            cl.End = End;
            cl.Gender = Gender;
            cl.Name = Name;
            cl.Official = Official;
            cl.Order = Order;
            cl.Short = Short;
            cl.Start = Start;
            return cl;
        }

        private int _order;
        private string _name;
        private Gender _gender;
        private string _short;
        private int _start;
        private int _end;
        private bool _official;

        /// <summary>
        /// Accepts when the class is Mixed or has the competitor's gender, and the age year minus
        /// Yob lies inside Start..End, both ends included. Example: with Start 10 and End 13, a
        /// year 12 above Yob gives age 12, which fits; 14 would not.
        /// </summary>
        public bool CompetitorFits(Competitor comp, int? year)
        {
            if (comp == null) return false;
            if (Gender == Gender.Mixed || Gender == comp.Gender)
            {
                // Without a birth year or a year no age can be computed, so the competitor is
                // rejected even when the gender matched.
                if (!comp.Yob.HasValue || !year.HasValue) return false;
                int? age = year.Value - comp.Yob.Value;
                if(Start <= age && End >= age)
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return Name;
        }

        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
                Notify("Order");
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                Notify("Name");
            }
        }
        public Gender Gender
        {
            get
            {
                return _gender;
            }
            set
            {
                _gender = value;
                Notify("Gender");
            }
        }

        public virtual String Short
        {
            get
            {
                return _short;
            }
            set
            {
                _short = value;
                Notify("Short");
            }
        }
        /// <summary>
        /// Start and End both also notify StartEnd, since that text is built from them and has no
        /// setter of its own.
        /// </summary>
        public int Start
        {
            get
            {
                return _start;
            }
            set
            {
                _start = value;
                Notify("Start");
                Notify("StartEnd");
            }
        }
        public int End
        {
            get
            {
                return _end;
            }
            set
            {
                _end = value;
                Notify("End");
                Notify("StartEnd");
            }
        }
        public bool Official
        {
            get
            {
                return _official;
            }
            set
            {
                _official = value;
                Notify("Official");
            }
        }

        public String StartEnd
        {
            get
            {
                return Start + "-" + End;
            }
        }
    }
}
