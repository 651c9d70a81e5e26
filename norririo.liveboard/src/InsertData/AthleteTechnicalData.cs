/*
 * Builds display snapshots of a technical-event athlete and their attempts for live-board inserts.
 * The AthleteTechnicalData constructor reads a Result once and computes the rank, formatted texts,
 * record labels and wind. It then creates one ResultTryData per result in
 * Result.ResultsListFromThis, giving each only the record labels tied to that result. A
 * vertical-jump event switches the texts to height plus try marks. IsBeforeTry switches between
 * announcing an upcoming attempt and showing a finished one. All values are fixed at construction,
 * since the setters are protected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.liveboard.InsertData
{
    public class AthleteTechnicalData
    {
        /// <summary>
        /// Capture time of the snapshot, set when the object is constructed; unlike the other
        /// members it is a public writable field.
        /// </summary>
        public DateTime Timestamp = DateTime.Now;
        public Result Result { get; protected set; }
        public bool IsBeforeTry { get; protected set; }
        public int? Rank { get; protected set; }
        public List<ResultTryData> ResultsDetails { get; protected set; }
        public string WindText { get; protected set; }
        public string AllRecordsText { get; protected set; }
        public string RecordText { get; protected set; }
        public string ResultText { get; protected set; }
        public string HighJumpTries { get; protected set; }
        public string HeightText { get; protected set; }

        /// <summary>
        /// Short attempt label whose form depends on event type and on IsBeforeTry; the "&gt;"
        /// prefix marks an attempt that is about to happen.
        /// </summary>
        public string TryInfo
        {
            get
            {
                if (Result.Entry.Round.Event.Type == EventType.VerticalJump)
                {
                    if (IsBeforeTry)
                    {
                        return ">" + HeightText + " " + HighJumpTries;
                    }
                    return HeightText + " " + HighJumpTries;
                }

                // Order is shown one higher, so Order 2 gives ">3" before the try and "3: " plus
                // ResultText after it.
                var tryNumber = Result.Order + 1;
                if (IsBeforeTry)
                {
                    return ">" + tryNumber;
                }
                return $"{tryNumber}: {ResultText}";
            }
        }

        public string TryName
        {
            get
            {
                if (Result.Entry.Round.Event.Type == EventType.VerticalJump)
                {
                    return HeightText;
                }
                return (Result.Order + 1).ToString();
            }
        }

        /// <summary>
        /// Vertical jumps return the try marks even before a try; other events return an empty
        /// string before a try, because no value exists yet.
        /// </summary>
        public string ResultValueOrHighJumpTriesText
        {
            get
            {
                if (Result.Entry.Round.Event.Type == EventType.VerticalJump)
                {
                    return HighJumpTries;
                }

                return IsBeforeTry ? "" : ResultText;
            }
        }

        public AthleteTechnicalData(Result result, bool isBeforeTry)
        {
            this.Result = result;
            // Rank stays null until the entry has at least one attempted result submitted, so an
            // athlete without attempts shows no rank.
            if (result.Entry.AnyAttemptedResultSubmitted)
            {
                this.Rank = RankOfInterestHelper.GetRank(result.Entry, RankOfInterestHelper.GetRankOfInterest(result.Entry));
            }
            this.IsBeforeTry = isBeforeTry;
            this.ResultText = DisplayHelper.GetValueFormatted(result);
            if (result.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                this.HeightText = DisplayHelper.GetHeightFormatted(result);
                this.HighJumpTries = result.Highjumptries;
            }

            this.ResultsDetails = new List<ResultTryData>();
            // Each tuple pairs a formatted record label with the Result that set it; the pairing
            // is used below to give each attempt its own labels.
            var records = result.Entry.GetRecordStringList();

            // AllRecordsText holds the entry's combined record string, while RecordText below
            // keeps only the first label from the list.
            AllRecordsText = result.Entry?.GetRecordString();
            // With no records, RecordText stays null.
            if (records.Any())
            {
                Tuple<string, Result> formattedRecord = records.First();
                RecordText = formattedRecord.Item1;
            }

            foreach (Result resultDetail in Result.ResultsListFromThis)
            {
                // Only the detail that equals this snapshot's own Result gets the before-try flag,
                // so earlier attempts still render as completed.
                bool beforeTry = IsBeforeTry && result == resultDetail;
                // The Where filter hands each attempt only the labels whose Result equals it;
                // attempts without a record get an empty list.
                var ok = new ResultTryData(
                    resultDetail,
                    records.Where(r => r.Item2 == resultDetail).Select(r => r.Item1).ToList(),
                    beforeTry);
                this.ResultsDetails.Add(ok);
            }

            // Wind is formatted only after a try, only when the event measures wind and the
            // competition is outdoor; otherwise WindText stays null.
            if (!IsBeforeTry)
            {
                if(Result?.Entry?.Round?.Event?.Competition != null && 
                   result.Entry.Round.Event.Wind && 
                   result.Entry.Round.Event.Competition.Environment == CompetitionEnvironment.Outdoor)
                    this.WindText = DisplayHelper.GetWindFormatted(this.Result);
            }
        }
    }

    /// <summary>
    /// Per-attempt row built by AthleteTechnicalData for every result in the entry's result list.
    /// </summary>
    public class ResultTryData
    {
        public Result Result { get; protected set; }
        public string HighJumpTries { get; protected set; }
        public bool IsSubmitted { get; protected set; }
        public bool IsBest { get; protected set; }
        public string RecordText { get; protected set; }
        public string ResultText { get; protected set; }
        public string HeightText { get; protected set; }
        public string WindText { get; protected set; }
        public bool IsBeforeTryCurrentResult { get; protected set; }

        public ResultTryData(Result result, List<string> records, bool isBeforeTryCurrentResult)
        {
            this.Result = result;
            this.IsBeforeTryCurrentResult = isBeforeTryCurrentResult;
            this.HighJumpTries = result.Highjumptries;
            this.IsSubmitted = result.IsSubmitted();
            // Marks the attempt that equals the entry's Best result.
            this.IsBest = result == result.Entry.Best;

            this.ResultText = DisplayHelper.GetValueFormatted(result);
            if (result.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                this.HeightText = DisplayHelper.GetHeightFormatted(result);
            }
            // Wind is formatted for every attempt here, without the outdoor, wind or before-try
            // checks that AthleteTechnicalData applies.
            this.WindText = DisplayHelper.GetWindFormatted(result);
            // A null or empty list leaves RecordText null; when several labels exist, only the
            // first is kept.
            if (records != null && records.Any())
            {
                this.RecordText = records.First();
            }
        }
    }
}
