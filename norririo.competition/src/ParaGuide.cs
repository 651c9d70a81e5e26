/*
 * Holds a guide's name, bib, year of birth, nation and order, linked to a single entry and a
 * series. Name formatting reads flags from the competition reached through
 * SingleEntry.Round.Event.Competition, so GetNameSeperated and Fullname need that whole chain set.
 * The constructor and UpdateNavigation register the guide in the ParaGuides collections of its
 * series and entry, and DeleteNavigations removes it from both and clears the references.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace norririo.competition
{
    [Serializable]
    [Table("ParaGuides")]
    public class ParaGuide : EntityBase
    {
        public virtual Serie Serie { get; set; }

        private SingleEntry _singleEntry;

        public virtual SingleEntry SingleEntry
        {
            get { return _singleEntry; }
            set { SetProperty(ref _singleEntry, value); }
        }

        private string _firstname;

        public string Firstname
        {
            get { return _firstname; }
            set { SetProperty(ref _firstname, value); }
        }

        private string _bib;

        public string Bib
        {
            get { return _bib; }
            set { SetProperty(ref _bib, value); }
        }

        private string _lastname;

        public string Lastname
        {
            get { return _lastname; }
            set { SetProperty(ref _lastname, value); }
        }


        /// <summary>
        /// Builds the display name in the competition's order. With FirstnameFirst the parts are
        /// joined by single spaces. Otherwise the separator follows the last name. Blank parts are
        /// skipped. Example: last name first with uppercase set, "Anna" and "Berg" with "," give
        /// "BERG, Anna". With only a last name the result is "BERG," because Trim keeps the
        /// separator.
        /// </summary>
        public string GetNameSeperated(string seperator)
        {
            string n = "";
            // No part of the SingleEntry.Round.Event.Competition chain is null-checked, so a guide
            // without an attached entry throws here.
            if (SingleEntry.Round.Event.Competition.FirstnameFirst)
            {
                if (!string.IsNullOrWhiteSpace(Firstname))
                {
                    n += Firstname + " ";
                }
                if (!string.IsNullOrWhiteSpace(Lastname))
                {
                    if (SingleEntry.Round.Event.Competition.LastnameUppercase)
                    {
                        n += Lastname.ToUpperInvariant() + " ";
                    }
                    else
                    {
                        n += Lastname + " ";
                    }
                }
            }
            else
            {
                // In last-name-first order the separator is attached to the last name itself,
                // which puts it before the first name.
                if (!string.IsNullOrWhiteSpace(Lastname))
                {
                    if (SingleEntry.Round.Event.Competition.LastnameUppercase)
                    {
                        n += Lastname.ToUpperInvariant() + seperator + " ";
                    }
                    else
                    {
                        n += Lastname + seperator + " ";
                    }
                }

                if (!string.IsNullOrWhiteSpace(Firstname))
                {
                    n += Firstname + " ";
                }
            }
            // Each part adds a trailing space, and Trim drops the last one. When both names are
            // blank the result is an empty string.
            return n.Trim();
        }

        /// <summary>
        /// Comma-separated form of the name, so it has the same entry-chain requirement as
        /// GetNameSeperated.
        /// </summary>
        public string Fullname => GetNameSeperated(",");

        private int? _yob;

        public int? Yob
        {
            get { return _yob; }
            set { SetProperty(ref _yob, value); }
        }

        private string _nation;

        public string Nation
        {
            get { return _nation; }
            set { SetProperty(ref _nation, value); }
        }

        private int _order;

        public int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, value); }
        }

        [Key]
        public int Id { get; set; }

        public ParaGuide() : this(null) { }

        /// <summary>
        /// A non-null series registers the guide in its ParaGuides at once. The parameterless
        /// constructor passes null and leaves registration to UpdateNavigation.
        /// </summary>
        public ParaGuide(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                Serie.ParaGuides.AddIfNotExists(this);
            }
        }

        /// <summary>
        /// Leaves both collections before clearing each reference, and returns true in every case.
        /// </summary>
        public override bool DeleteNavigations()
        {
            Serie?.ParaGuides.Remove(this);
            Serie = null;
            SingleEntry?.ParaGuides.Remove(this);
            SingleEntry = null;
            return true;

        }

        /// <summary>
        /// Adds the guide to the ParaGuides of whichever of the series and entry are set, skipping
        /// null references.
        /// </summary>
        public override void UpdateNavigation()
        {
            Serie?.ParaGuides.AddIfNotExists(this);
            SingleEntry?.ParaGuides.AddIfNotExists(this);
        }
    }
}
