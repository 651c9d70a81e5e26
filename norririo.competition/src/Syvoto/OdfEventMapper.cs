using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.ExternalInterfaces.ODF
{
    public class OdfEventMapper
    {

        /// <summary>
        /// Maps InternationalShort discipline keys to the exchange-code discipline names; Add
        /// throws on a duplicate key, so each key may appear only once.
        /// </summary>
        Dictionary<string, string> OdfEventCodes = new Dictionary<string, string>();

        public OdfEventMapper()
        {
            OdfEventCodes.Add("100", "100M");
            OdfEventCodes.Add("200", "200M");
            OdfEventCodes.Add("400", "400M");
            OdfEventCodes.Add("800", "800M");
            OdfEventCodes.Add("1K5", "1500M");
            OdfEventCodes.Add("5K0", "5000M");
            OdfEventCodes.Add("10K", "10000M");
            OdfEventCodes.Add("3KSC", "3000MST");
            OdfEventCodes.Add("10H", "100MHURD");
            OdfEventCodes.Add("11H", "110MHURD");
            OdfEventCodes.Add("40H", "400MHURD");
            OdfEventCodes.Add("HJ", "HIGHJUMP");
            OdfEventCodes.Add("PV", "PLEVAULT");
            OdfEventCodes.Add("LJ", "LONGJUMP");
            OdfEventCodes.Add("TJ", "TRPLJUMP");
            OdfEventCodes.Add("SP", "SHOTPUT");
            OdfEventCodes.Add("DT", "DISCUS");
            OdfEventCodes.Add("HT", "HAMMER");
            OdfEventCodes.Add("JT", "JAVELIN");
            OdfEventCodes.Add("4X1", "4X100M");
            OdfEventCodes.Add("4X4", "4X400M");
            OdfEventCodes.Add("???", "20KMWALK");

        }

        private string GetCodePrefixForEvent(Event ev)
        {
            string code = "ATH";

            switch (ev.Gender)
            {
                case Gender.Male:
                    code += "M";
                    break;
                case Gender.Female:
                    code += "W";
                    break;
                case Gender.Mixed:
                    code += "X";
                    break;
                default:
                    // Only Male, Female and Mixed have a code letter; any other gender value
                    // stops code generation instead of producing a malformed prefix.
                    throw new ArgumentOutOfRangeException();
            }

            if (OdfEventCodes.ContainsKey(ev.InternationalShort))
            {
                // add event name
                code += OdfEventCodes[ev.InternationalShort];
            }

            // PadRight only fills up to 22 characters and never truncates, so a gender plus
            // discipline name longer than 18 characters would push every later field right. An
            // unknown InternationalShort adds no name and leaves dashes after the gender letter.
            code = code.PadRight(22, '-');

            return code;
        }
        public string GetCodePrefixForRound(Round rd)
        {
            string code = GetCodePrefixForEvent(rd.Event);

            switch (rd.Type)
            {
                case RoundType.Run_PreliminaryHeats:
                case RoundType.Tech_PreEndRound:
                    // add round number
                    code += "RND" + rd.Order;
                    break;
                case RoundType.Tech_Qualification:
                    code += "QUAL";
                    break;
                case RoundType.Run_IntermediateHeats:
                    code += "SFNL";
                    break;
                case RoundType.Final:
                case RoundType.Run_ABFinal:
                case RoundType.Run_TimedHeats:
                    code += "FNL";
                    break;
            }
            // Round types not listed above add nothing, leaving dashes at positions 22 to 25, for
            // example "ATHM100M" padded to 22 then four dashes.
            code = code.PadRight(26, '-');
            return code;
        }

        /// <summary>
        /// Round and event codes share the 34-character length of heat group codes, dash-filled.
        /// </summary>
        public string GetCodeForRound(Round rd)
        {
            return GetCodePrefixForRound(rd).PadRight(34, '-');
        }

        public string GetCodeForEvent(Event ev)
        {
            return GetCodePrefixForEvent(ev).PadRight(34, '-');
        }

        public string GetCodeForHeatgroup(HeatGroup hg)
        {
            string code = GetCodePrefixForRound(hg.Round);

            if (EventTypeHelper.isTechnicalEvent(hg.Round.Event.Type)
                && hg.Round.HeatGroups.Count > 1)
            {
                // technical event with multiple heat groups
                code += TextHelper.Number2String(hg.HeatNr, true);
                // Technical events split into several groups use the Number2String form of the
                // heat number followed by "00100" instead of a zero-padded number.
                code += "00100";
            }
            else
            {
                // any other event or heat group setup
                code += hg.HeatNr.ToString().PadLeft(4, '0');
                code += "00";
            }

            code = code.PadRight(34, '-');

            return code;
        }

        /// <summary>
        /// The ranking of a team event (cup): the event prefix with the phase "CUP-".
        /// </summary>
        public string GetCodeForTeamRanking(Event ev)
        {
            return (GetCodePrefixForEvent(ev) + "CUP-").PadRight(34, '-');
        }

        /// <summary>
        /// The victory ceremony phase of an event: the event prefix with the phase "VICT".
        /// </summary>
        public string GetVictCodeForEvent(Event ev)
        {
            return (GetCodePrefixForEvent(ev) + "VICT").PadRight(34, '-');
        }

        /// <summary>
        /// The ceremony unit of an event: unit 1 of its victory ceremony phase.
        /// </summary>
        public string GetVictoryCeremonyCodeForEvent(Event ev)
        {
            return (GetCodePrefixForEvent(ev) + "VICT" + "000100").PadRight(34, '-');
        }

        /// <summary>
        /// An evaluation's ceremony belongs to the victory ceremony phase of its first event.
        /// </summary>
        public string GetVictCodeForAlternativeEvaluation(AlternativeEvaluation ae)
        {
            return GetVictCodeForEvent(ae.Events.First());
        }

        /// <summary>
        /// The ceremony unit of an evaluation: unit 2 of the victory ceremony phase of its first
        /// event, next to the event's own ceremony.
        /// </summary>
        public string GetVictoryCeremonyCodeForAlternativeEvaluation(AlternativeEvaluation ae)
        {
            return (GetCodePrefixForEvent(ae.Events.First()) + "VICT" + "000200").PadRight(34, '-');
        }

        /// <summary>
        /// Reads gender and discipline back from an event code ("ATHM100M----..."): the gender
        /// letter becomes the class code, the discipline name the InternationalShort. Null when
        /// the code is not an athletics code or names no known discipline.
        /// </summary>
        public EventClassGender GetNorririoCodeFromODF(string odfCode)
        {
            if (odfCode == null || odfCode.Length < 4 || !odfCode.StartsWith("ATH"))
            {
                return null;
            }

            string discipline = odfCode.Substring(4, Math.Min(18, odfCode.Length - 4)).TrimEnd('-');
            var ev = OdfEventCodes.FirstOrDefault(c => c.Value == discipline);
            if (ev.Key == null)
            {
                return null;
            }

            return new EventClassGender { EventCode = ev.Key, ClassCode = odfCode.Substring(3, 1) };
        }
    }
}
