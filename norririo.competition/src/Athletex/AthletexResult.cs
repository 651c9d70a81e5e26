/*
 * Builds one exported result line, either from a club team of a multi-event alternative evaluation
 * or from an entry. A result carries ids of round, event, class and competitor, the rank, a value
 * text and optionally wind, members and details; numbers use the invariant culture so '.' is the
 * decimal mark. The value and details formats depend on whether the entry failed, is a multi
 * entry, or is a single entry of a run, vertical jump, throw or horizontal jump.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Athletex
{
    public class AthletexResult : AthletexObject
    {
        #region attributes
        public string rd { get; set; }
        public string ev { get; set; }
        public string cl { get; set; }
        public string co { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string eid { get; set; }
        public string rk { get; set; }
        public string grprk { get; set; }
        public string value { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string wind { get; set; }
        public string reason { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string members { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string details { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string subresults { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string club { get; set; }


        #endregion attributes
        #region constructors

        public AthletexResult() : base() { }

        /// <summary>
        /// Team results carry no round or competitor: ev is the evaluation's id, cl its first class
        /// if any, club the team's club, and value the points with one decimal, e.g. 1234.5.
        /// </summary>
        public AthletexResult(AeTeam e, setStatusDelegate setStatus = null)
        {
            setStatus?.Invoke($"Creating AthletexResult From AETeam{e}", 5);
            this.ev = e.AlternativeEvaluation.ObjId.ToString();
            if (e.AlternativeEvaluation.Classes.FirstOrDefault() != null)
                this.cl = e.AlternativeEvaluation.Classes.FirstOrDefault().ObjId.ToString();
            this.club = e.Club.ObjId.ToString();
            this.rk = e.Rank.ToString();
            this.value = e.Points.ToString("F1", CultureInfo.InvariantCulture);
            this.subresults = "";
            // Each entry adds entryId-eventId and a comma, e.g. "12-3,14-5" once the trailing
            // comma is trimmed; a team without entries gives "".
            foreach(var en in e.Entries)
            {
                subresults += en.ObjId.ToString() + "-" + en.Round.Event.ObjId + ",";
            }
            subresults = subresults.TrimEnd(new char[] { ',' });
        }

        public AthletexResult(Entry e, setStatusDelegate setStatus = null)
        {
            setStatus?.Invoke($"Creating AthletexResult {e}", 5);
            this.rd = e.Round.ObjId.ToString();
            this.ev = e.Round.Event.ObjId.ToString();
            this.cl = e.Class.ObjId.ToString();
            this.co = e.Competitor.ObjId.ToString();
            this.rk = e.Roundrank.ToString();
            // id joins entry and round ids, e.g. entry 42 in round 7 gives "42-7".
            this.id = (e.ObjId + "-" + e.Round.ObjId);
            // A fail state takes precedence: its enum name in upper case becomes value, and no
            // wind or details are written.
            if (e.HasFailState())
            {
                this.value = e.State.ToString().ToUpperInvariant();
            }
            else if (e is MultiEntry)
            {
                var m = e as MultiEntry;
                // Multi entries export points with one decimal and list the ObjId of each child's
                // best single result; children without a best result are skipped.
                var val = m.MultiPoints;
                this.value = val.ToString("F1", CultureInfo.InvariantCulture);
                this.rk = e.Roundrank.ToString();
                this.subresults = "";
                foreach (var rp in m.Children)
                {
                    if (rp.SingleEntry?.Best != null)
                        this.subresults += rp.SingleEntry.Best.ObjId.ToString() + ",";
                }
                subresults = subresults.TrimEnd(new char[] { ',' });
            }
            else if (e is SingleEntry)
            {
                var se = e as SingleEntry;
                this.grprk = se.Grouprank.ToString();
                // Value and wind are set only when the entry has both a best result and a heat
                // group; otherwise value stays null but details are still built below.
                if (se.Best != null && se.HeatGroup != null)
                    if (se.Best.Type == ResultType.Time)
                    {
                        // Times take the heat group's wind, while other result types take the wind
                        // stored on the best result.
                        this.value = se.Best.GetTimeSecondsString(-1, ".");
                        if (se.HeatGroup.Wind != null)
                        {
                            this.wind = se.HeatGroup.Wind.Value.ToString("F1", CultureInfo.InvariantCulture);
                            // Positive wind gets a leading '+', e.g. 1.2 becomes "+1.2"; zero
                            // stays "0.0" and negative wind keeps its minus.
                            if (se.HeatGroup.Wind.Value > 0)
                            {
                                this.wind = this.wind.Insert(0, ("+"));
                            }
                        }
                    }
                    else
                    {
                        // Other types print as many decimals as Resolution, e.g. 7.456 at
                        // resolution 2 gives "7.46"; points then replace this with plain invariant
                        // text without fixed decimals.
                        var val = se.Best.ResolutionValue;
                        this.value = val.ToString("F" + se.Best.Resolution, CultureInfo.InvariantCulture);
                        if (se.Best.Type == ResultType.Points)
                        {
                            val = se.Best.ResolutionValue;
                            this.value = val.ToString(CultureInfo.InvariantCulture);
                        }
                        // A missing wind is written as "", unlike times, where wind stays null and
                        // is left out of the JSON.
                        if (se.Best.Wind == null)
                        {
                            this.wind = "";
                        }
                        else
                        {
                            this.wind = se.Best.Wind.Value.ToString("F1", CultureInfo.InvariantCulture);
                            if (se.Best.Wind.Value > 0)
                            {
                                this.wind = this.wind.Insert(0, ("+"));
                            }
                        }
                    }

                if (EventTypeHelper.isRun(se.Round.Event.Type))
                {
                    details = null;
                }
                else if (e.Round.Event.Type == EventType.VerticalJump)
                {
                    // Heights are sorted by their Order and written with two decimals as
                    // height:Highjumptries, joined by ';'; with no input results details stays
                    // null.
                    foreach (var er in se.InputResults.OrderBy(er => er.Height.Order))
                    {
                        this.details += (er.Height.Value.ToString("F2", CultureInfo.InvariantCulture) + ":" + er.Highjumptries + ";");
                    }
                    details = details?.TrimEnd(new char[] { ';' });
                }
                else if (e.Round.Event.Type == EventType.Throw)
                {
                    // Throw attempts are written as order:value joined by ';', e.g.
                    // "1:45.20;2:46.03".
                    foreach (var er in se.InputResults.OrderBy(er => er.Order))
                    {
                        this.details += (er.Order.ToString() + ":" + er.ResolutionValue.ToString("F" + er.Resolution, CultureInfo.InvariantCulture) + ";");
                    }
                    details = details?.TrimEnd(new char[] { ';' });
                }
                else if (e.Round.Event.Type == EventType.HorizontalJump && se.InputResults.Count > 0)
                {
                    // Horizontal jumps add the attempt wind as a third field, e.g.
                    // "1:6.45:+1.2;2:6.51:"; the Count check ensures details is not null before it
                    // is trimmed.
                    foreach (var er in se.InputResults.OrderBy(er => er.Order))
                    {
                        string detailwind = "";
                        if (er.Wind == null)
                        {
                            detailwind = "";
                        }
                        else
                        {
                            detailwind = er.Wind.Value.ToString("F1", CultureInfo.InvariantCulture);
                            if (er.Wind.Value > 0)
                            {
                                detailwind = detailwind.Insert(0, ("+"));
                            }
                        }
                        this.details += (er.Order.ToString() + ":" + er.ResolutionValue.ToString("F" + er.Resolution, CultureInfo.InvariantCulture) + ":" + detailwind + ";");
                    }
                    details = details.TrimEnd(new char[] { ';' });
                }
            }
            // members lists the competitor ObjIds of the relay members in stored order, comma
            // separated.
            if (e.RelayMembers != null && e.RelayMembers.Count > 0)
            {
                this.members = "";
                foreach (var re in e.RelayMembers)
                    this.members += re.Competitor.ObjId + ",";
                this.members = this.members.TrimEnd(new char[] { ',' });
            }

        }
        #endregion constructors
    }
}
