/*
 * Stores one record-tracking rule for a competition, optionally tied to a series, and uses it to
 * find the stored records that apply to an entry and to build new record candidates when the entry
 * ties or beats them. getFilterString turns the competitor into a filter value chosen by
 * RecordType. CheckHit tests that value against CalcFilterString. GetRecordsForTracker uses it to
 * pick the competition's records with the same Code and event, ordered best first.
 * GenerateEntryRecords takes the best record per class, applies the class, implement and wind
 * checks, compares the entry's result and returns new Record objects. Setters go through
 * SetProperty, and the output flags also re-notify OutputFlagsString.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using RecordType = Dradetra.Athletics.Enums.RecordType;
using RecordSubType = Dradetra.Athletics.Enums.RecordSubType;

namespace norririo.competition
{
    [Serializable]
    [Table("TrackingRecordItems")]
    public class TrackingRecordItem : EntityBase
    {
        /// <summary>
        /// Chains with a null series, so nothing is registered in a series collection, but the same
        /// RecordType and RecordSubType defaults are applied.
        /// </summary>
        public TrackingRecordItem() : this(null)
        {

        }

        public TrackingRecordItem(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                // Registers the new item in the series' collection at construction, so the series
                // sees it without a separate UpdateNavigation call.
                Serie.TrackingRecordItems.AddIfNotExists(this);
            }
            // With RecordType Other no case in getFilterString matches, so the filter value is ""
            // and GetRecordsForTracker keeps every record with this Code for the event.
            RecordType = RecordType.Other;
            RecordSubType = RecordSubType.Record;
        }

        public int Id { get; set; }

        /// <summary>
        /// Kept in the generic store rather than a mapped column and skipped by Json.NET; when
        /// true, GenerateEntryRecords also requires an exact class match, not just a permeable one.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool DisablePermeability
        {
            get => RetrieveGenericStoreItem<bool>(nameof(DisablePermeability));
            set => UpsertGenericStoreItem(value, nameof(DisablePermeability));
        }

        private RecordType _recordType;

        public RecordType RecordType
        {
            get
            {
                return _recordType;
            }
            set
            {
                SetProperty(ref _recordType, value, () => RecordType);
            }
        }

        private RecordSubType _recordSubType;

        public RecordSubType RecordSubType
        {
            get
            {
                return _recordSubType;
            }
            set
            {
                SetProperty(ref _recordSubType, value, () => RecordSubType);
            }
        }

        private bool _hasMultiSingle;

        public bool HasMultiSingle
        {
            get
            {
                return _hasMultiSingle;
            }
            set
            {
                SetProperty(ref _hasMultiSingle, value, () => HasMultiSingle);
            }
        }

        private int _priority;

        public int Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                SetProperty(ref _priority, value, () => Priority);
            }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set
            {
                // Trimmed because GetRecordsForTracker matches records with r.Code == Code by
                // exact equality; a null value stays null.
                SetProperty(ref _code, value?.Trim(), () => Code);
            }
        }

        private string _printCode;

        public string PrintCode
        {
            get { return _printCode; }
            set
            {
                SetProperty(ref _printCode, value?.Trim(), () => PrintCode);
            }
        }

        private string _longname;

        public string Longname
        {
            get
            {
                return _longname;
            }
            set
            {
                SetProperty(ref _longname, value, () => Longname);
            }
        }

        private string _shortname;

        public string Shortname
        {
            get
            {
                return _shortname;
            }
            set
            {
                SetProperty(ref _shortname, value, () => Shortname);
            }
        }

        /// <summary>
        /// Matched by substring: for example "GER,AUT" accepts an entry whose filter value is
        /// "GER".
        /// </summary>
        private string _calcFilterString;

        public string CalcFilterString
        {
            get
            {
                return _calcFilterString;
            }
            set
            {
                SetProperty(ref _calcFilterString, value, () => CalcFilterString);
            }
        }

        private string _displayFilterString;

        public string DisplayFilterString
        {
            get
            {
                return _displayFilterString;
            }
            set
            {
                SetProperty(ref _displayFilterString, value, () => DisplayFilterString);
            }
        }


        private bool _outputPrintRecord;

        public bool Output_PrintRecord
        {
            get
            {
                return _outputPrintRecord;
            }
            set
            {
                // OutputFlagsString is re-notified only when SetProperty reports that the value
                // changed, because that string is derived from the four output flags.
                if (SetProperty(ref _outputPrintRecord, value, () => Output_PrintRecord))
                {
                    Notify(nameof(OutputFlagsString));
                }
            }
        }


        private bool _outputTvRecord;

        public bool Output_TVRecord
        {
            get
            {
                return _outputTvRecord;
            }
            set
            {
                if (SetProperty(ref _outputTvRecord, value, () => Output_TVRecord))
                {
                    Notify(nameof(OutputFlagsString));
                }
            }
        }


        private bool _outputTvRecordTime;

        public bool Output_TVRecordTime
        {
            get
            {
                return _outputTvRecordTime;
            }
            set
            {
                if (SetProperty(ref _outputTvRecordTime, value, () => Output_TVRecordTime))
                {
                    Notify(nameof(OutputFlagsString));
                }
            }
        }

        private bool _outputViewCis;

        public bool Output_ViewCIS
        {
            get
            {
                return _outputViewCis;
            }
            set
            {
                if (SetProperty(ref _outputViewCis, value, () => Output_ViewCIS))
                {
                    Notify(nameof(OutputFlagsString));
                }
            }
        }
        /// <summary>
        /// Kept in the generic store and not part of OutputFlagsString.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool Output_RulerBoard
        {
            get => RetrieveGenericStoreItem<bool>(nameof(Output_RulerBoard));
            set => UpsertGenericStoreItem(value, nameof(Output_RulerBoard));
        }

        /// <summary>
        /// Joins the set flags in a fixed order: Print and CIS give "P,CIS", Print and TV give
        /// "P,TV," with the trailing comma, and no flags give "".
        /// </summary>
        public string OutputFlagsString
        {
            get
            {
                var result = "";

                if (Output_PrintRecord)
                    result += "P,";
                if (Output_TVRecord)
                    result += "TV,";
                if (Output_TVRecordTime)
                    result += "TVT,";
                if (Output_ViewCIS)
                    result += "CIS";

                return result;
            }
        }

        public virtual Competition Competition { get; set; }

        public virtual Serie Serie { get; set; }

        /// <summary>
        /// Returns Code, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Code;
        }

        /// <summary>
        /// An empty CalcFilterString accepts every entry. A null filter value, as when a club-based
        /// type has no club, is rejected. An empty filter value is always accepted, because every
        /// string contains "".
        /// </summary>
        public bool CheckHit(Entry e)
        {
            var value = "";
            if (string.IsNullOrEmpty(CalcFilterString))
            {
                return true;
            }

            value = getFilterString(e);
            if (value != null && CalcFilterString.Contains(value))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns "" for any RecordType without a case here, such as Other and WR. Club-based
        /// types return null when the competitor has no club.
        /// </summary>
        public string getFilterString(Entry e)
        {
            string value = "";
            switch (RecordType)
            {
                case RecordType.AR:
                    value = StaticJsonStore.JCountries.getAreaCodeForCountry(e.Competitor.Nation).ToString();
                    break;
                case RecordType.AreaCalc:
                    // NACAC and CONSUDATLE are merged into AMA, so competitors from either area
                    // give the same value: the area enum's integer as a string.
                    var caclArea = StaticJsonStore.JCountries.getAreaForCountry(e.Competitor.Nation);
                    if (caclArea == CountryArea.NACAC || caclArea == CountryArea.CONSUDATLE)
                    {
                        caclArea = CountryArea.AMA;
                    }

                    value = ((int)caclArea).ToString();
                    break;
                case RecordType.NR:
                    value = e.Competitor.Nation;
                    break;
                case RecordType.Regional:
                    value = e.Competitor.Club?.Region;
                    break;
                case RecordType.Club:
                    value = e.Competitor.Club?.Name;
                    break;
                case RecordType.District:
                    value = e.Competitor.Club?.District;
                    break;
                case RecordType.Area:
                    value = e.Competitor.Club?.Area;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Returns an empty list when CheckHit fails. Otherwise it returns candidate records
        /// ordered so that the best value comes first.
        /// </summary>
        public List<Record> GetRecordsForTracker(Entry e)
        {
            if (!CheckHit(e))
            {
                return new List<Record>();
            }
            var filter = getFilterString(e);
            // An event matches on either its international short name or its short name, compared
            // case-insensitively through ToLower.
            var allRecords = from r in Competition.Records
                             where r.Code == Code
                             &&
                            (r.EventShortInternational.ToLower() == e.Round.Event.InternationalShort.ToLower()
                            || r.EventShort.ToLower() == e.Round.Event.Short.ToLower())
                             select r;
            // Records with no TypeValue are kept for every entry, beside those typed with exactly
            // this entry's filter value.
            if (!string.IsNullOrEmpty(filter))
            {
                allRecords = from r in allRecords
                             where string.IsNullOrEmpty(r.TypeValue) || r.TypeValue == filter
                             select r;
            }
            else
            {
                // With an empty filter, Other and WR keep all matching records, whatever their
                // TypeValue. Other types keep only the untyped ones, since no typed record can be
                // checked against the entry.
                if (RecordType == RecordType.Other || RecordType == RecordType.WR)
                {
                    allRecords = from r in allRecords select r;
                }
                else
                {
                    allRecords = from r in allRecords
                                 where string.IsNullOrEmpty(r.TypeValue)
                                 select r;
                }
            }
            // In runs a lower value is better, so they sort ascending. Other events sort
            // descending, so in both cases the best record comes first.
            if (EventTypeHelper.isRun(e.Round.Event.Type))
            {
                allRecords = from r in allRecords orderby r.Value select r;
            }
            else
            {
                allRecords = from r in allRecords orderby r.Value descending select r;
            }
            return allRecords.ToList();
        }

        /// <summary>
        /// Returns an empty list when nothing applies. It returns null instead when a multi-event
        /// entry fails the average-wind check, dropping any records already built in this call.
        /// </summary>
        public List<Record> GenerateEntryRecords(Entry e)
        {
            var result = new List<Record>();
            if (RecordSubType == RecordSubType.Other)
            {
                return result;
            }
            // A single entry in an event with no parent is skipped when this tracker has
            // HasMultiSingle set.
            if (e is SingleEntry && e.Round.Event.HasNoParent && HasMultiSingle)
            {
                return result;
            }
            // A best value of zero or below means the entry has no valid result to compare.
            if (e.BestValue <= 0)
            {
                return result;
            }
            // GroupBy keeps the source order inside each group, so FirstOrDefault takes the best
            // record per ClassShort from the sorted list.
            List<Record> records = (from df in GetRecordsForTracker(e)
                                    group df by df.ClassShort into g
                                    select g.FirstOrDefault()).ToList();
            if (!records.Any())
            {
                return result;
            }
            var foundRecordsForAllStages = new List<Record>();
            foreach (var oldRecord in records)
            {
                Record record = null;
                var recordClass = oldRecord.GetDefinitionClass();
                // A record whose class cannot be resolved is logged as an error and skipped, so
                // the other classes are still checked.
                if (recordClass == null)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Record for " + oldRecord.CompetitorFullname + " has unknown Class " + oldRecord.ClassShort, GlobalLogLevel.Error);
                    continue;
                }
                // When DisablePermeability is set, the entry's class must match the record's class
                // exactly before the permeability check is applied.
                if (DisablePermeability && !recordClass.IsExact(e))
                {
                    continue;
                }
                if (!recordClass.IsPermeable(e))
                {
                    continue;
                }
                // For classes with an implement height or weight, the record's event class
                // definition is looked up by class code and event code. A mismatch skips the
                // record; if no definition is found, it is kept.
                if (e.EventClass.HasHeight || e.EventClass.HasWeight)
                {
                    var recordClassData = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(v
                                => string.Equals(v.ClassCode, recordClass.Shortname, StringComparison.InvariantCultureIgnoreCase)
                                && string.Equals(oldRecord.EventShort, v.EventCode, StringComparison.InvariantCultureIgnoreCase));
                    if (recordClassData != null && recordClassData.WeightHeight != e.EventClass.GetHeightOrWeight())
                    {
                        continue;
                    }
                }

                var entryRecordHasTyingResult = false;

                // Runs compare the rounded best wind-checked result with <=. A difference below
                // double.Epsilon counts as a tie.
                if (EventTypeHelper.isRun(e.Round.Event.Type))
                {
                    if (e is SingleEntry s)
                    {
                        var bestRunResult = s.GetWindBestResult();
                        if (bestRunResult != null && bestRunResult.RoundedValue <= oldRecord.Value)
                        {
                            record = Record.FromEntry(e, bestRunResult);
                            record.ClassShort = oldRecord.ClassShort;
                            record.TypeValue = getFilterString(e);
                            record.Code = Code;
                            if (Math.Abs(bestRunResult.RoundedValue - oldRecord.Value) < double.Epsilon)
                            {
                                entryRecordHasTyingResult = true;
                            }
                        }
                    }
                }
                else
                {
                    // Multi-event records apply only when the entry's class equals the record's
                    // class exactly.
                    if (e is MultiEntry m)
                    {
                        if (e.Class.Short != oldRecord.GetDefinitionClass().Shortname)
                        {
                            continue;
                        }
                        // Only children whose event is wind-affected count. Runs use their heat
                        // group's wind and other events use the wind of their best attempt.
                        var singles = (m.Children.Select(c => c.SingleEntry).Where(s => s.Round.Event.Wind)).ToList();
                        decimal totalWind = 0;
                        foreach (var s in singles)
                        {
                            if (EventTypeHelper.isRun(s.Round.Event.Type))
                            {
                                if (s.HeatGroup != null)
                                {
                                    if (s.HeatGroup.Wind.HasValue)
                                    {
                                        totalWind += s.HeatGroup.Wind.Value;
                                    }
                                }
                            }
                            else
                            {
                                if (s.Best != null)
                                {
                                    if (s.Best.Wind.HasValue)
                                    {
                                        totalWind += s.Best.Wind.Value;
                                    }
                                }
                            }
                        }
                        // Children with no wind value still count in the divisor. Winds 2.5 and
                        // 1.8 give 4.3 / 2 = 2.15 > 2.0, which ends the method with null; winds
                        // 3.0 and none give 3.0 / 2 = 1.5, which passes.
                        if (singles.Count > 0 && (totalWind / singles.Count) > 2.0M)
                        {
                            return null;
                        }

                        // Multi-event points: a higher total is better, and equality is a tie.
                        if (e.BestValue >= oldRecord.Value)
                        {
                            record = Record.FromEntry(e, null);
                            record.ClassShort = oldRecord.ClassShort;
                            record.TypeValue = getFilterString(e);
                            record.Code = Code;
                            if (e.BestValue == oldRecord.Value)
                            {
                                entryRecordHasTyingResult = true;
                            }
                        }
                    }
                    else
                    {
                        // Non-run single events compare the unrounded value of the best
                        // wind-checked result with >=.
                        if (e is SingleEntry s)
                        {
                            var bestIndoorResult = s.GetWindBestResult();
                            if (bestIndoorResult != null && bestIndoorResult.Value >= oldRecord.Value)
                            {
                                record = Record.FromEntry(e, bestIndoorResult);
                                record.ClassShort = oldRecord.ClassShort;
                                record.TypeValue = getFilterString(e);
                                record.Code = Code;
                                if (bestIndoorResult.Value == oldRecord.Value)
                                {
                                    entryRecordHasTyingResult = true;
                                }
                            }
                        }
                    }
                }

                // A new record that beats the old one outright, rather than tying it, supersedes
                // the others. Records for the same tracker and class held by a different entry in
                // this entry's round are collected for removal.
                if (record != null)
                {
                    result.Add(record);
                    if (!entryRecordHasTyingResult)
                    {
                        foreach (var r in records.Where(r => r.ResolverTracker == record.ResolverTracker &&
                            r.ClassShort == record.ClassShort && r.Entry != null
                            && r.Entry != e && r.Entry.Round == record.Entry.Round))
                        {
                            // The Contains check keeps each superseded record only once, even if
                            // it matches again for another class.
                            if (!foundRecordsForAllStages.Contains(r))
                            {
                                foundRecordsForAllStages.Add(r);
                            }
                        }
                    }
                }
            }

            // Removal waits until the loop ends, so every class is still compared with the full
            // set of records.
            foreach (var r in foundRecordsForAllStages)
            {
                r.DeleteNavigations();
            }
            return result;
        }

        /// <summary>
        /// Adds the item to each owner that is set. Null owners are skipped.
        /// </summary>
        public override void UpdateNavigation()
        {
            Competition?.TrackingRecordItems.AddIfNotExists(this);
            Serie?.TrackingRecordItems.AddIfNotExists(this);
        }

        /// <summary>
        /// Removes the item from both owners' collections and clears both references; it always
        /// returns true.
        /// </summary>
        public override bool DeleteNavigations()
        {
            Competition?.TrackingRecordItems.Remove(this);
            Competition = null;
            Serie?.TrackingRecordItems.Remove(this);
            Serie = null;

            return true;
        }
    }
}
