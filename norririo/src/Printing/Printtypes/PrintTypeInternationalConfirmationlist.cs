/*
 * Prints an international confirmation list for a range of rounds from single events. FromSource
 * lists every such round in date and time order, and ToSource lists the rounds from the chosen
 * From round to the end, so a To choice can't come before From. Printpreview resolves the range
 * from PrintRange, From and To through getRoundlist, then hands the rounds and this type's flags
 * to Printings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using norririo.competition;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using norririo.resources;
using norririo.resources.Printing;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.competition.Helper;
using System.Windows;
using norririo.resources.Helper;

namespace norririo.Printing.Printtypes
{
    public class PrintTypeInternationalConfirmationlist : PrintType, IHasFrom, IHasTo
    {
        /// <summary>
        /// Entry for each club be printed on new page or one page for all.
        /// </summary>
        public Boolean PageBreak { get; set; }

        /// <summary>
        /// Page break between the clubs
        /// </summary>
        public Boolean PageBreakOnClub { get; set; }

        /// <summary>
        /// Adds class to each athlete
        /// </summary>
        public Boolean ClassColumn { get; set; }

        /// <summary>
        /// defines which value is used for the sorting
        /// </summary>
        public ValueSelection ValueSelection { get; set; }

        /// <summary>
        /// determines if records are printed
        /// </summary>
        public bool PrintRecordHeader { get; set; }

        /// <summary>
        /// A fixed pipe-separated list of value selection names, returned the same on every read.
        /// </summary>
        public String ValueSelectionFilter
        {
            get
            {
                return "SBandPBWithRankingAndPreRound|SwissAthleticsChampionshipOrder|SBandPBAndPreRound|PreRoundOnly";
            }

        }

        public PrintTypeInternationalConfirmationlist()
        {
        }

        private RoundSorting _roundSorting;
        public RoundSorting RoundSorting
        {
            get { return this._roundSorting; }
            // Both source lists are also notified so that anything bound to them asks for them
            // again after the sorting changes.
            set { this._roundSorting = value; OnPropertyChanged("RoundSorting"); OnPropertyChanged("FromSource"); OnPropertyChanged("ToSource"); }
        }
        /// <summary>
        /// Passes the current RoundSorting to the base class.
        /// </summary>
        protected override RoundSorting? SourceSorting
        {
            get
            {
                return RoundSorting;
            }
        }
        public PrintRange PrintRange { get; set; }

        public override IEnumerable FromSource
        {
            get
            {
                if (CurrentCompetition == null)
                    return null;

                // Only rounds of single events are kept, ordered by date and then by time. For
                // example, two rounds on the same day at 10:00 and 09:30 are listed with 09:30
                // first.
                var roundlist = CurrentCompetition.Events.Where(ev => EventTypeHelper.isSingleEvent(ev.Type)).SelectMany(ev => ev.Rounds).OrderBy(r => r.Date).ThenBy(r => r.Time).ToList();
                return RoundsToItems(roundlist, "intlconfirmation");
            }
        }

        private object _from;
        [XmlIgnore]
        [NotMapped]
        [JsonIgnore]
        public object From
        {
            get
            {
                return _from;
            }
            set
            {
                this._from = value;
                OnPropertyChanged("From");
                // ToSource depends on From, so a new From also refreshes the To list. To itself is
                // not reset.
                OnPropertyChanged("ToSource");
            }
        }

        [XmlIgnore]
        [NotMapped]
        [JsonIgnore]
        public object To { get; set; }

        public override IEnumerable ToSource
        {
            get
            {
                if (CurrentCompetition == null)
                    return null;

                var list = FromSource?.Cast<RoundItem>().ToList();
                if (list == null)
                {
                    return null;
                }

                // If From is null or isn't one of the items just built, IndexOf gives -1 and no To
                // list is offered.
                var fromIndex = list.IndexOf(From as RoundItem);
                if (From == null || fromIndex < 0)
                {
                    return null;
                }

                IList<RoundItem> currentList = new List<RoundItem>();
                // The list is copied from From onward, so with five items and From at index 2,
                // ToSource holds items 2, 3 and 4, From included.
                for (int i = fromIndex; i < list.Count; i++)
                {
                    currentList.Add(list[i]);
                }
                return currentList;
            }
        }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            // If there is no competition, an empty list replaces the null FromSource. A From or To
            // that isn't a RoundItem is passed as null.
            var ri = getRoundlist(PrintRange, FromSource?.Cast<RoundItem>().ToList() ?? new List<RoundItem>(), From as RoundItem, To as RoundItem, RoundSorting);

            print.printInternationalConfirmationlist(ri, null, PageBreak, PageBreakOnClub, RoundSorting, ClassColumn, ValueSelection, PrintRecordHeader, splash, previewer);
        }
    }
}
