/*
 * Describes an age and gender class of a competition, with an inclusive age range from Start to
 * End, an optional para classification and the categories it belongs to. Most properties raise
 * change notification through SetProperty, and Start and End also notify the derived StartEnd.
 * CategoryString turns a semicolon list into linked Category objects, creating missing ones, and
 * then asks the competition to regenerate its category classes. Membership checks decide which
 * competitors fit, which classes are subclasses through AgeClassHelper, and which classes may
 * enter each other's events by comparing ranges around age 25.
 */
using norririo.competition.Helper;

namespace norririo.competition
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using MoreLinq;
    using Newtonsoft.Json;
    using resources;
    using resources.Enums;
    using Dradetra.Athletics.Enums;

    [Serializable]
    [Table("Classes")]
    public class Class : EntityBase
    {
        /// <summary>
        /// Color is runtime-only: not serialized, not mapped and not in JSON. Each new class takes
        /// the next color from NorririoColors.
        /// </summary>
        [NonSerialized]
        private Color _color;
        [NotMapped]
        [JsonIgnore]
        public Color Color
        {
            get { return this._color; }
            set { this.SetProperty(ref this._color, value); }
        }
        /// <summary>
        /// exclude this class from split print class selection
        /// </summary>
        public bool ExcludeFromSplitPrint
        {
            get => this._excludeFromSplitPrint;
            set
            {
                this.SetProperty(ref this._excludeFromSplitPrint, value);
            }
        }
        private bool _excludeFromSplitPrint;

        public string SecondaryName
        {
            get
            {
                return this._secondaryName;
            }
            set
            {
                this.SetProperty(ref this._secondaryName, value);
            }
        }
        private string _secondaryName;


        [NotMapped]
        [JsonIgnore]
        public List<Event> Events
        {
            get
            {
                // Derives the events from the join rows, keeping only rows whose Class is this
                // object, and builds a new list on every read.
                return this.EventsClasses.Where(e => e.Class == this).Select(e => e.Event).ToList();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string DetailName
        {
            get
            {
                // Appends the category names in brackets: Name U16 with categories A and B gives
                // U16 (A, B). TrimEnd drops the last separator; with no categories the name is
                // returned without brackets but also loses any trailing spaces or commas of its
                // own.
                string name = this.Name;

                if (this.Categories.Count > 0)
                    name += " (";

                foreach (Category category in this.Categories)
                    name += category.Name + ", ";
                name = name.TrimEnd(' ', ',');

                if (this.Categories.Count > 0)
                    name += ")";

                return name;
            }
        }

        #region ctor
        public Class() : this(null)
        {
        }

        private static readonly Random random = new Random();
        /// <summary>
        /// Passing a serie adds the class to that serie's list at once; the competition link comes
        /// only from UpdateNavigation. The defaults describe a male class for ages 0 to 100.
        /// </summary>
        public Class(Serie serie)
        {
            this.Serie = serie;
            if (this.Serie != null)
            {
                this.Serie.Classes.AddIfNotExists(this);
            }
            this.Name = "";
            this.Short = "";
            this.Gender = Gender.Male;
            this.Start = 0;
            this.End = 100;
            this.Official = false;
            this.Order = 0;
            this.ParaClassification = "";

            // Must be created before CategoryString is assigned below, because that setter walks
            // and clears this list; the empty value then returns early without touching
            // Competition.
            this.Categories = new ObservableList<Category>();
            this.AlternativeEvaluations = new ObservableList<AlternativeEvaluation>();
            this.EventsClasses = new ObservableList<EventsClasses>();
            this.CategoryString = "";
            this.ExcludeFromSplitPrint = false;
            byte[] b = new byte[3];
            random.NextBytes(b);
            this.Color = NorririoColors.GetNext();
        }
        #endregion ctor

        public int Order
        {
            get { return this._order; }
            set { this.SetProperty(ref this._order, value); }
        }
        private int _order;

        public string Name
        {
            get { return this._name; }
            set { this.SetProperty(ref this._name, value); }
        }
        private string _name;

        public string ParaClassification
        {
            get { return this._paraClassification; }
            set { this.SetProperty(ref this._paraClassification, value); }
        }
        private string _paraClassification;

        [NotMapped]
        [JsonIgnore]
        public string ParaOrShort
        {
            get
            {
                // Falls back to Short when ParaClassification is null or empty, so a class with a
                // classification such as T12 shows it and any other class shows its short name.
                if (!string.IsNullOrEmpty(this.ParaClassification))
                {
                    return this.ParaClassification;
                }

                return this.Short;
            }
        }

        /// <summary>
        /// a category can be gender dependend or not
        /// 0: male, 1: female, 2: mixed
        /// </summary>
        public Gender Gender
        {
            get { return this._gender; }
            set { this.SetProperty(ref this._gender, value); }
        }
        private Gender _gender;

        public virtual string Short
        {
            get { return this._short; }
            set { this.SetProperty(ref this._short, value); }
        }
        private string _short;

        public int Start
        {
            get
            {
                return this._start;
            }
            set
            {
                // When SetProperty reports a change, bindings to StartEnd are notified as well,
                // because that value is computed from Start and End; End follows the same pattern.
                if ( this.SetProperty(ref this._start, value))
                {
                    this.Notify("StartEnd");
                }
            }
        }
        private int _start;

        [NotMapped]
        [JsonIgnore]
        public int StartForBestList
        {
            get
            {
                // Only starts above 29 are kept: Start 35 gives 35, while Start 29 or 10 gives 0.
                if (this.Start > 29)
                    return this.Start;
                return 0;
            }
        }

        public int End
        {
            get
            {
                return this._end;
            }
            set
            {
                if ( this.SetProperty(ref this._end, value))
                {
                    this.Notify("StartEnd");
                }
            }
        }
        private int _end;
        [NotMapped]
        [JsonIgnore]
        public int EndForBestList
        {
            get
            {
                // Only ends below 29 are kept: End 15 gives 15, while End 29 or 100 gives 999, so
                // a bound of 29 gives 999 here but 0 in StartForBestList.
                if (this.End < 29)
                    return this.End;
                return 999;
            }
        }

        //Klasse ist offiziell bzw. anerkannt
        public bool Official
        {
            get
            {
                return this._official;
            }
            set
            {
                this.SetProperty(ref this._official, value);
            }
        }
        private bool _official;

        public string StartEnd
        {
            // Built from the current bounds, so a new class reads "0-100".
            get { return this.Start + "-" + this.End; }
        }

        public int Id { get; set; }

        public virtual ObservableList<Category> Categories { get; set; }

        public virtual ObservableList<AlternativeEvaluation> AlternativeEvaluations { get; set; }

        public Competition Competition { get; set; }

        public ObservableList<EventsClasses> EventsClasses { get; set; }

        public virtual Serie Serie { get; set; }

        public override string ToString()
        {
            return this.Name;
        }

        [NotMapped]
        public string CategoryString
        {
            get
            {
                // Joins the category names with semicolons, so A and B give "A;B"; TrimEnd drops
                // the semicolon left after the last name.
                var value = "";

                foreach (var category in this.Categories)
                {
                    value += category.Name + ";";
                }

                return value.TrimEnd(';');
            }
            set
            {
                // Every assignment first detaches this class from all its current categories in
                // both directions, so the string replaces the previous set instead of adding to
                // it.
                this._categorystring = value;
                this.Categories.ForEach(c => c.Classes.Remove(this));
                this.Categories.Clear();
                // An empty string leaves the class with no categories and does not ask the
                // competition to regenerate its category classes.
                if (this._categorystring == "")
                {
                    
                    this.Notify("CategoryString");
                    return;
                }

                // Outer semicolons are trimmed and empty pieces skipped, so "A;;B;" yields
                // categories A and B.
                this._categorystring = this._categorystring.Trim(';');
                var strings = this._categorystring.Split(';');
                foreach (var s in strings)
                {
                    if (s == "")
                        continue;

                    //Search if the category already exist
                    var cat = this.Competition.Categories.FirstOrDefault(c => c.Name == s);
                    // Names match exactly and case-sensitively. A missing category is created in
                    // the competition's serie, and UpdateNavigation adds it to the serie and
                    // competition lists, so a repeated name later in the same string finds it.
                    // Competition must be set for a non-empty string, because it is used here
                    // without a null check.
                    if (cat == null)
                    {
                        cat = new Category(this.Competition.Serie) { Name = s, Competition = this.Competition };
                        cat.UpdateNavigation();
                    }

                    // Both sides are linked so that this class's Categories and the category's
                    // Classes stay in step.
                    cat.Classes.AddIfNotExists(this);
                    this.Categories.AddIfNotExists(cat);
                }
                // Runs once after all names are processed, letting the competition regenerate its
                // category classes with the new links in place.
                this.Competition?.GenerateCatClasses();
                this.Notify("CategoryString");
            }
        }
        string _categorystring;

        #region isU8/10/12

        /// <summary>
        /// Each flag hands the inclusive range to AgeClassHelper, so its value follows Start and
        /// End, but the flags raise no change notification of their own.
        /// </summary>
        public bool IsU8
        {
            get { return AgeClassHelper.IsU8(this.Start, this.End); }
        }
        
        public bool IsU8SubClass
        {
            get { return AgeClassHelper.IsU8SubClass(this.Start, this.End); }
        }

        public bool IsU10
        {
            get { return AgeClassHelper.IsU10(this.Start, this.End); }
        }

        public bool IsU10SubClass
        {
            get { return AgeClassHelper.IsU10SubClass(this.Start, this.End); }
        }

        public bool IsU12
        {
            get { return AgeClassHelper.IsU12(this.Start, this.End); }
        }
        public bool IsU12SubClass
        {
            get { return AgeClassHelper.IsU12SubClass(this.Start, this.End); }
        }
        public bool IsU14
        {
            get { return AgeClassHelper.IsU14(this.Start, this.End); }
        }

        public bool IsU14SubClass
        {
            get { return AgeClassHelper.IsU14SubClass(this.Start, this.End); }
        }
        public bool IsU16
        {
            get { return AgeClassHelper.IsU16(this.Start, this.End); }
        }
        public bool IsU16SubClass
        {
            get { return AgeClassHelper.IsU16SubClass(this.Start, this.End); }
        }

        public bool IsU18
        {
            get { return AgeClassHelper.IsU18(this.Start, this.End); }
        }

        public bool IsU23
        {
            get { return AgeClassHelper.IsU23(this.Start, this.End); }
        }

        public bool IsU17
        {
            get { return AgeClassHelper.IsU17(this.Start, this.End); }
        }

        public bool IsParaU20
        {
            get { return AgeClassHelper.IsParaU20(this.Start, this.End); }
        }

        public bool IsU20
        {
            get { return AgeClassHelper.IsU20(this.Start, this.End); }
        }

        public bool IsVisualImpaired
        {
            // Only the exact strings T11 and T12 count; this check is case-sensitive, unlike the
            // para match in FitInCompetitor.
            get { return this.ParaClassification == "T11" || this.ParaClassification == "T12"; }
        }

        #endregion isU8/10/12

        public bool CheckIfSubClass(Class subClassCandidate, bool allowAllGenderForMixed = true)
        {
            // Null is never a subclass and neither is this class itself; otherwise this class's
            // bounds and gender are passed first to AgeClassHelper.IsSubClassOf and the
            // candidate's after them.
            if (subClassCandidate == null || subClassCandidate == this)
            {
                return false;
            }

            return AgeClassHelper.IsSubClassOf(this.Start, this.End, this.Gender, subClassCandidate.Start, subClassCandidate.End, subClassCandidate.Gender, allowAllGenderForMixed);
        }
        
        /// <summary>
        /// Same test for a class from the JSON data model, whose range comes from From and To; no
        /// self check is needed because it is a different type.
        /// </summary>
        public bool CheckIfSubClass(norririo.jsondata.Class subClassCandidate, bool allowAllGenderForMixed = true)
        {
            if (subClassCandidate == null)
            {
                return false;
            }

            return AgeClassHelper.IsSubClassOf(this.Start, this.End, this.Gender, subClassCandidate.From, subClassCandidate.To, subClassCandidate.Gender, allowAllGenderForMixed);
        }

        public List<Class> GetSubClasses(bool allowAllGenderForMixed = true)
        {
            // Scans every class of the competition, so Competition must be set before calling.
            return this.Competition.Classes.Where(c => c != this && this.CheckIfSubClass(c, allowAllGenderForMixed)).ToList();
        }

        public override void UpdateNavigation()
        {
            // Registers the class in its serie and competition lists; category links are made by
            // CategoryString, not here.
            this.Serie?.Classes.AddIfNotExists(this);
            this.Competition?.Classes.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            // Each removal runs before its reference is nulled, since the removal goes through
            // that reference; category links are left as they are.
            this.Competition?.Classes.Remove(this);
            this.Competition = null;
            this.Serie?.Classes.Remove(this);
            this.Serie = null;
            return true;
        }

        public bool FitInCompetitor(Competitor c)
        {
            if (c == null)
                return false;

            // Relays and teams fit on gender alone, and a Mixed class accepts any gender; age is
            // not checked for them.
            if (c.Type == CompetitorType.Relay)
            {
                if (this.Gender == c.Gender || this.Gender == Gender.Mixed)
                {
                    return true;
                }
            }

            // Singles also need ClassAge inside the inclusive range: a female aged 15 fits a
            // female or mixed 14-15 class but not a 16-17 one.
            int age = c.ClassAge;
            if (c.Type == CompetitorType.Single)
            {
                if (this.Gender == c.Gender || this.Gender == Gender.Mixed)
                {
                    if (this.Start <= age && this.End >= age)
                    {
                        // In a para competition, when both sides carry a classification, the
                        // competitor's text must contain the class's, ignoring case: class T12
                        // matches competitor t12, and class T1 also matches T11. If either side is
                        // empty, the age and gender fit is enough.
                        if (this.Competition.ContainsParaAthletics)
                        {
                            if (!string.IsNullOrEmpty(this.ParaClassification) && !string.IsNullOrEmpty(c.ParaClassification))
                            {
                                if (c.ParaClassification.ToLower().Contains(this.ParaClassification.ToLower()))
                                {
                                    return true;
                                }

                                return false;
                            }
                        }

                        return true;
                    }
                }
            }

            if (c.Type == CompetitorType.Team)
            {
                if (this.Gender == c.Gender || this.Gender == Gender.Mixed)
                {
                    return true;
                }
            }
            
            return false;
        }

        public void CalculateClassRanks(Round round)
        {
            // A null round does nothing; otherwise class ranks for single entries are computed
            // before those for multi entries, both delegated to the round for this class.
            if (round == null)
                return;

            round.CalculateSingleClassranks(this);
            round.CalculateMultiClassranks(this);
        }

        /// <summary>
        /// Checks if candidate is allowed for this event
        /// </summary>
        public bool IsPermeable(Class target, bool checkGender = true)
        {
            if (target == null)
                return false;

            if (target == this)
                return true;
            
            // With checkGender, the genders must be equal, so a Mixed class and a male class do
            // not pass each other.
            if (checkGender && this.Gender != target.Gender)
                return false;

            // Ranges are judged against age 25. A target that ends above 25 passes when it starts
            // no earlier than this class, so 30-34 accepts 35-39. A target that starts below 25
            // passes when it ends no later, so 14-15 accepts 12-13. The class 35-39 rejects 30-34,
            // and a target of exactly 25-25 fails both tests.
            int halfAge = 25;

            bool conditionB = target.End > halfAge;
            bool conditionC = target.Start < halfAge;
            if (target.Start < halfAge && target.End > halfAge)
            {
                conditionB = true;
                conditionC = true;
            }

            if (conditionB && target.Start >= this.Start)
                return true;

            if (conditionC && this.End >= target.End)
                return true;

            return false;
        }

        public bool IsPermeable(Competitor target, bool checkGender = true)
        {
            if (target == null)
                return false;

            // When checked, the gender must match exactly, so a Mixed class rejects both male and
            // female competitors.
            if (checkGender && this.Gender != target.Gender)
                return false;

            // Here the class's own range picks the test. A class ending above 25 takes competitors
            // at least Start years old, so 30-34 takes someone aged 40. A class starting below 25
            // takes those at most End years old, so 14-15 takes someone aged 12. A 0-100 class
            // applies both tests.
            int halfAge = 25;

            bool conditionB = this.End > halfAge;
            bool conditionC = this.Start < halfAge;
            if (this.Start < halfAge && this.End > halfAge)
            {
                conditionB = true;
                conditionC = true;
            }

            if (conditionB && target.ClassAge >= this.Start)
                return true;

            if (conditionC && this.End >= target.ClassAge)
                return true;

            return false;
        }
    }
}
