/*
 * Maps a TrackingRecordItem to and from a JSON-friendly form that keeps its codes, names, filter
 * strings, output flags, priority and record type, with the competition reduced to its ObjId.
 * getEntity gets the Serie's TrackingRecordItem for this ObjID, applies the base data and relinks
 * the competition when an ID is present. It then overwrites every field and calls
 * UpdateNavigation.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonTrackingRecordItem : NetworkJsonEntity
    {
        public NetworkJsonTrackingRecordItem()
        {
        }

        public NetworkJsonTrackingRecordItem(TrackingRecordItem t)
            : base(t)
        {
            this.CalcFilterString = t.CalcFilterString;
            this.Code = t.Code;
            this.DisplayFilterString = t.DisplayFilterString;
            this.HasMultiSingle = t.HasMultiSingle;
            this.Longname = t.Longname;
            this.Output_PrintRecord = t.Output_PrintRecord;
            // The entity's Output_TVRecord, Output_TVRecordTime and Output_ViewCIS appear here
            // with different casing (Output_TvRecord, Output_TvRecordTime, Output_ViewCis). Each
            // is therefore mapped by hand, and a rename must touch both the constructor and
            // getEntity.
            this.Output_TvRecord = t.Output_TVRecord;
            this.Output_TvRecordTime = t.Output_TVRecordTime;
            this.Output_ViewCis = t.Output_ViewCIS;
            this.PrintCode = t.PrintCode;
            this.Priority = t.Priority;
            this.RecordType = t.RecordType;
            this.RecordSubType = t.RecordSubType;
            this.Shortname = t.Shortname;

            if (t.Competition != null)
            {
                this.CompetitionID = t.Competition.ObjId;
            }
        }

        public string CalcFilterString { get; set; }
        public string Code { get; set; }
        public string DisplayFilterString { get; set; }
        public bool HasMultiSingle { get; set; }
        public string Longname { get; set; }
        public bool Output_PrintRecord { get; set; }
        public bool Output_TvRecord { get; set; }
        public bool Output_TvRecordTime { get; set; }
        public bool Output_ViewCis { get; set; }
        public string PrintCode { get; set; }
        /// <summary>
        /// Priority is copied as a plain int, with no range or ordering checks on either side.
        /// </summary>
        public int Priority { get; set; }
        public RecordSubType RecordSubType { get; set; }
        public RecordType RecordType { get; set; }
        public string Shortname { get; set; }
        public Guid? CompetitionID { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            TrackingRecordItem e = NetworkJsonCompetition.GetTrackingRecordItem(serie, this.ObjID);

            SetBaseData(e);

            if (CompetitionID != null)
            {
                e.Competition = NetworkJsonCompetition.GetCompetition(serie, CompetitionID.Value);
            }

            // All fields are copied without null checks, so null strings such as CalcFilterString
            // or DisplayFilterString overwrite the entity's values. Only the competition keeps its
            // current link when no ID was sent.
            e.CalcFilterString = this.CalcFilterString;
            e.Code = this.Code;
            e.DisplayFilterString = this.DisplayFilterString;
            e.HasMultiSingle = this.HasMultiSingle;
            e.Longname = this.Longname;
            e.Output_PrintRecord = this.Output_PrintRecord;
            e.Output_TVRecord = this.Output_TvRecord;
            e.Output_TVRecordTime = this.Output_TvRecordTime;
            e.Output_ViewCIS = this.Output_ViewCis;
            e.PrintCode = this.PrintCode;
            e.Priority = this.Priority;
            e.RecordType = this.RecordType;
            e.RecordSubType = this.RecordSubType;
            e.Shortname = this.Shortname;

            e.UpdateNavigation();

            return e;
        }
    }
}
