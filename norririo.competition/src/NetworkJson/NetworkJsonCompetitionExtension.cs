/*
 * Converts a competition between its Competition entity, owned by a Serie, and the flat network
 * JSON form. GetEntity fetches the competition through the serie by ObjID and applies base data.
 * It overwrites scalar settings, merges nullable ones only when present and replaces types only
 * when a non-empty list arrives. It then brings each child collection in step with the dto's id
 * list and finishes with UpdateNavigation. ToNetworkJsonCompetition copies the settings, records
 * the serie by ObjId and turns each child collection into a new list of child ObjIds, so only
 * references to children travel in this dto.
 */
using MoreLinq;
using Dradetra.Athletics.Enums;
using System.Collections.Generic;
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    /// <summary>
    /// Holds the two conversion directions for a competition. They share no state, so either can be
    /// called independently.
    /// </summary>
    public static class NetworkJsonCompetitionExtension
    {
        /// <summary>
        /// Updates the competition that the serie returns for dto.ObjID in place and returns that
        /// same instance as an EntityBase.
        /// </summary>
        public static EntityBase GetEntity(
            this NetworkJsonCompetition.NetworkJsonCompetition dto,
            Serie serie)
        {
            // The instance obtained here is the one every later line mutates and the one returned
            // at the end.
            Competition c = serie.GetCompetition(dto.ObjID, true);
            dto.SetBaseData(c);
            // From here to UploaderEmail every value is copied as is. A null or empty value in the
            // dto replaces what the competition held, so a dto that omits these fields blanks
            // them.
            c.Name = dto.Name;
            c.Handtimed = dto.Handtimed;
            c.Apparatuscheckmanufacturer = dto.Apparatuscheckmanufacturer;
            c.Scalemanufacturer = dto.Scalemanufacturer;
            // Call room and registration times are taken over without any range check here.
            c.Callroomtime_hurdle = dto.Callroomtime_hurdle;
            c.Callroomtime_pole = dto.Callroomtime_pole;
            c.Registrationtime_run = dto.Registrationtime_run;
            c.Registrationtime_pole = dto.Registrationtime_pole;
            c.Registrationtime_tech = dto.Registrationtime_tech;
            c.Registrationtime_multi = dto.Registrationtime_multi;
            c.Printing_text_left = dto.Printing_text_left;
            c.Printing_image_left = dto.Printing_image_left;
            c.Printing_text_center = dto.Printing_text_center;
            c.Printing_image_center = dto.Printing_image_center;
            c.Printing_text_right = dto.Printing_text_right;
            c.Printing_image_right = dto.Printing_image_right;
            c.Printing_text_top = dto.Printing_text_top;
            c.Printing_image_top = dto.Printing_image_top;
            c.Printing_image_overHeader = dto.Printing_image_overHeader;
            c.Printing_image_underFooter = dto.Printing_image_underFooter;
            c.Comments = dto.Comments;
            c.TecDelegate_Firstname = dto.TecDelegate_Firstname;
            c.TecDelegate_Lastname = dto.TecDelegate_Lastname;
            c.TecDelegate_Street = dto.TecDelegate_Street;
            c.TecDelegate_Zip = dto.TecDelegate_Zip;
            c.TecDelegate_Town = dto.TecDelegate_Town;
            c.TecDelegate_Country = dto.TecDelegate_Country;
            c.Organisation_Firstname = dto.Organisation_Firstname;
            c.Organisation_Lastname = dto.Organisation_Lastname;
            c.Organisation_Street = dto.Organisation_Street;
            c.Organisation_Zip = dto.Organisation_Zip;
            c.Organisation_Town = dto.Organisation_Town;
            c.Organisation_Country = dto.Organisation_Country;
            c.Managementpersons = dto.Managementpersons;
            c.Jurymembers = dto.Jurymembers;
            c.Workers = dto.Workers;
            c.Entry_Firstname = dto.Entry_Firstname;
            c.Entry_Lastname = dto.Entry_Lastname;
            c.Entry_Street = dto.Entry_Street;
            c.Entry_Zip = dto.Entry_Zip;
            c.Entry_Town = dto.Entry_Town;
            c.Entry_Country = dto.Entry_Country;
            c.Entry_Tel = dto.Entry_Tel;
            c.Entry_Mail = dto.Entry_Mail;
            c.Contact_Fax = dto.Contact_Fax;
            c.Contact_Tel = dto.Contact_Tel;
            c.Contact_Mail = dto.Contact_Mail;
            c.Contact_Web = dto.Contact_Web;
            c.Roundlanes = dto.Roundlanes;
            c.Sprintlanes = dto.Sprintlanes;
            c.Contact_Lastname = dto.Contact_Lastname;
            c.Contact_Firstname = dto.Contact_Firstname;
            c.Contact_Street = dto.Contact_Street;
            c.Contact_Zip = dto.Contact_Zip;
            c.Contact_Organisation = dto.Contact_Organisation;
            c.Contact_Town = dto.Contact_Town;
            c.Contact_Country = dto.Contact_Country;
            c.Zip = dto.Zip;
            c.Town = dto.Town;
            c.Street = dto.Street;
            c.Area = dto.Area;
            c.District = dto.District;
            c.State = dto.State;
            c.Country = dto.Country;
            c.LocationName = dto.LocationName;
            c.StateCode = dto.StateCode;
            c.UploaderEmail = dto.UploaderEmail;

            // This flag, the enums, the three dates, Regulation and the later flags are applied
            // only when present. For example, a null DetailedExecution leaves a stored true as
            // true.
            if (dto.DetailedExecution != null)
            {
                c.DetailedExecution = (bool)dto.DetailedExecution;
            }

            // These settings are again copied without a null check.
            c.PrintSbPb = dto.PrintSbPb;
            c.DefaultStartlistMode = dto.DefaultStartlistMode;
            c.UseFalseStart = dto.UseFalseStart;
            c.ContainsParaAthletics = dto.ContainsParaAthletics;
            c.Timingdevice = dto.Timingdevice;
            c.Timingdevicemanufacturer = dto.Timingdevicemanufacturer;
            c.Winddevicemanufacturerrun = dto.Winddevicemanufacturerrun;
            c.Winddevicemanufacturerjump = dto.Winddevicemanufacturerjump;

            if (dto.NationPrintout != null)
            {
                c.NationPrintout = (NationPrintout)dto.NationPrintout;
            }

            if (dto.Environment != null)
            {
                c.Environment = (CompetitionEnvironment)dto.Environment;
            }

            // The dates are unwrapped by cast after the null check. A null Entrydate leaves the
            // previous entry date in place.
            if (dto.Start != null)
            {
                c.Start = (System.DateTime)dto.Start;
            }

            if (dto.End != null)
            {
                c.End = (System.DateTime)dto.End;
            }

            if (dto.Entrydate != null)
            {
                c.Entrydate = (System.DateTime)dto.Entrydate;
            }

            // Types are replaced only by a non-empty list, so neither a null nor an empty list can
            // clear them through this path. For example, stored types {A, B} with an incoming list
            // [C] end as {C}, while an incoming [] leaves {A, B}.
            if (dto.CompetitionTypes != null && dto.CompetitionTypes.Count > 0)
            {
                // Clearing first makes the incoming list replace the stored set rather than extend
                // it.
                c.Types.Clear();
                // Each incoming type is added in list order, with no duplicate check in this
                // method.
                dto.CompetitionTypes.ForEach(ct => c.Types.Add(ct));
            }

            // Regulation is merged like the other nullable values, while ToNetworkJsonCompetition
            // always writes it.
            if (dto.Regulation != null)
            {
                c.Regulation = (Regulations)dto.Regulation;
            }

            // The header lines and Reportdata overwrite unconditionally, nulls included.
            c.HeaderFirstline = dto.HeaderFirstline;
            c.HeaderSecondline = dto.HeaderSecondline;
            c.Reportdata = dto.Reportdata;

            if (dto.BibsOfficial != null)
            {
                c.BibsOfficial = (bool)dto.BibsOfficial;
            }

            if (dto.ExportEntryInfos != null)
            {
                c.ExportEntryInfos = (bool)dto.ExportEntryInfos;
            }

            if (dto.IsInternationalPrintout != null)
            {
                c.IsInternationalPrintout = (bool)dto.IsInternationalPrintout;
            }

            // The endurance device settings, GoverningBody and HideRegCardState are also plain
            // copies.
            c.EnduranceMeasurementDevice = dto.EnduranceMeasurementDevice;
            c.EnduranceMeasurementDeviceManufacturer = dto.EnduranceMeasurementDeviceManufacturer;
            c.GoverningBody = dto.GoverningBody;
            c.HideRegCardState = dto.HideRegCardState;
            #region Collections

            // Events are synced first, and theirs is the only result checked. When
            // SyncChildCollection returns true, the competition is told through
            // NotifyRoundDatesChange that round dates may have changed.
            if (c.Events.SyncChildCollection(dto.Events))
            {
                c?.NotifyRoundDatesChange();
            }

            // Every other child list is brought in step with its id list.
            c.Classes.SyncChildCollection(dto.Classes);
            // The results of these calls are discarded, so no notification follows changes to
            // these collections.
            c.EventsClasses.SyncChildCollection(dto.EventsClasses);
            c.Competitors.SyncChildCollection(dto.Competitors);
            c.Clubs.SyncChildCollection(dto.Clubs);
            c.SquadStarts.SyncChildCollection(dto.SquadStarts);
            c.AlternativeEvaluations.SyncChildCollection(dto.AlternativeEvaluations);
            c.FeeItems.SyncChildCollection(dto.FeeItems);
            c.ExtraFees.SyncChildCollection(dto.ExtraFees);
            c.FeeReductions.SyncChildCollection(dto.FeeReductions);
            c.Records.SyncChildCollection(dto.Records);
            c.Sessions.SyncChildCollection(dto.Sessions);
            c.ExternalIds.SyncChildCollection(dto.ExternalIds);
            c.Communications.SyncChildCollection(dto.Communications);
            c.TrackingRecordItems.SyncChildCollection(dto.TrackingRecordItems);
            c.HardwareDevices.SyncChildCollection(dto.HardwareDevices);
            #endregion

            // Runs only after all child collections are synced, so navigation covers the final set
            // of children.
            c.UpdateNavigation();

            return c;
        }

        /// <summary>
        /// Builds a new dto from the competition; the entity itself is only read.
        /// </summary>
        public static NetworkJsonCompetition.NetworkJsonCompetition ToNetworkJsonCompetition(this Competition e)
        {
            // A null competition maps to null.
            if (e == null)
            {
                return null;
            }

            // e.Serie is dereferenced here without a check, so a competition whose Serie is null
            // throws a NullReferenceException.
            var dto = new NetworkJsonCompetition.NetworkJsonCompetition
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId,
                GenericJsonStoreContent = e.GenericJsonStoreContent,
                SerieID = e.Serie.ObjId,
                Name = e.Name
            };


            // Reportdata is set only when present; otherwise the dto keeps whatever value it was
            // constructed with.
            if (e.Reportdata != null)
            {
                dto.Reportdata = e.Reportdata;
            }

            // From here on each setting is copied straight across, including nullable ones that
            // GetEntity only merges when they are non-null.
            dto.Handtimed = e.Handtimed;
            dto.Apparatuscheckmanufacturer = e.Apparatuscheckmanufacturer;
            dto.Scalemanufacturer = e.Scalemanufacturer;
            dto.Callroomtime_hurdle = e.Callroomtime_hurdle;
            dto.Callroomtime_pole = e.Callroomtime_pole;
            dto.Registrationtime_run = e.Registrationtime_run;
            dto.Registrationtime_pole = e.Registrationtime_pole;
            dto.Registrationtime_tech = e.Registrationtime_tech;
            dto.Registrationtime_multi = e.Registrationtime_multi;
            dto.Printing_text_left = e.Printing_text_left;
            dto.Printing_image_left = e.Printing_image_left;
            dto.Printing_text_center = e.Printing_text_center;
            dto.Printing_image_center = e.Printing_image_center;
            dto.Printing_text_right = e.Printing_text_right;
            dto.Printing_image_right = e.Printing_image_right;
            dto.Printing_text_top = e.Printing_text_top;
            dto.Printing_image_top = e.Printing_image_top;
            dto.Printing_image_overHeader = e.Printing_image_overHeader;
            dto.Printing_image_underFooter = e.Printing_image_underFooter;
            dto.Comments = e.Comments;
            dto.TecDelegate_Firstname = e.TecDelegate_Firstname;
            dto.TecDelegate_Lastname = e.TecDelegate_Lastname;
            dto.TecDelegate_Street = e.TecDelegate_Street;
            dto.TecDelegate_Zip = e.TecDelegate_Zip;
            dto.TecDelegate_Town = e.TecDelegate_Town;
            dto.TecDelegate_Country = e.TecDelegate_Country;
            dto.Organisation_Firstname = e.Organisation_Firstname;
            dto.Organisation_Lastname = e.Organisation_Lastname;
            dto.Organisation_Street = e.Organisation_Street;
            dto.Organisation_Zip = e.Organisation_Zip;
            dto.Organisation_Town = e.Organisation_Town;
            dto.Organisation_Country = e.Organisation_Country;
            dto.Managementpersons = e.Managementpersons;
            dto.Jurymembers = e.Jurymembers;
            dto.Workers = e.Workers;
            dto.Entry_Firstname = e.Entry_Firstname;
            dto.Entry_Lastname = e.Entry_Lastname;
            dto.Entry_Street = e.Entry_Street;
            dto.Entry_Zip = e.Entry_Zip;
            dto.Entry_Town = e.Entry_Town;
            dto.Entry_Country = e.Entry_Country;
            dto.Entry_Tel = e.Entry_Tel;
            dto.Entry_Mail = e.Entry_Mail;
            dto.Contact_Fax = e.Contact_Fax;
            dto.Contact_Tel = e.Contact_Tel;
            dto.Contact_Mail = e.Contact_Mail;
            dto.Contact_Web = e.Contact_Web;
            dto.Roundlanes = e.Roundlanes;
            dto.Sprintlanes = e.Sprintlanes;
            dto.Contact_Lastname = e.Contact_Lastname;
            dto.Contact_Firstname = e.Contact_Firstname;
            dto.Contact_Street = e.Contact_Street;
            dto.Contact_Zip = e.Contact_Zip;
            dto.Contact_Organisation = e.Contact_Organisation;
            dto.Contact_Town = e.Contact_Town;
            dto.Contact_Country = e.Contact_Country;
            dto.Zip = e.Zip;
            dto.Town = e.Town;
            dto.Street = e.Street;
            dto.Area = e.Area;
            dto.District = e.District;
            dto.State = e.State;
            dto.Country = e.Country;
            dto.LocationName = e.LocationName;
            // DetailedExecution, the dates, Environment and NationPrintout are written
            // unconditionally. Passing the dto back through GetEntity restores them whenever these
            // values are non-null.
            dto.DetailedExecution = e.DetailedExecution;
            dto.Start = e.Start;
            dto.End = e.End;
            dto.Entrydate = e.Entrydate;
            dto.Environment = e.Environment;
            dto.NationPrintout = e.NationPrintout;
            dto.StateCode = e.StateCode;
            dto.UploaderEmail = e.UploaderEmail;
            dto.PrintSbPb = e.PrintSbPb;
            dto.DefaultStartlistMode = e.DefaultStartlistMode;
            dto.Timingdevice = e.Timingdevice;
            dto.Timingdevicemanufacturer = e.Timingdevicemanufacturer;
            dto.Winddevicemanufacturerjump = e.Winddevicemanufacturerjump;
            dto.Winddevicemanufacturerrun = e.Winddevicemanufacturerrun;
            dto.UseFalseStart = e.UseFalseStart;
            dto.ContainsParaAthletics = e.ContainsParaAthletics;
            dto.BibsOfficial = e.BibsOfficial;
            dto.ExportEntryInfos = e.ExportEntryInfos;
            dto.IsInternationalPrintout = e.IsInternationalPrintout;
            dto.HeaderFirstline = e.HeaderFirstline;
            dto.HeaderSecondline = e.HeaderSecondline;
            dto.EnduranceMeasurementDevice = e.EnduranceMeasurementDevice;
            dto.EnduranceMeasurementDeviceManufacturer = e.EnduranceMeasurementDeviceManufacturer;
            dto.GoverningBody = e.GoverningBody;

            // Each child id list is created fresh even when the entity collection is null or
            // empty, so the dto never carries a null list for these. For example, a competition
            // with three events yields three ObjIds in the order the collection enumerates them.
            dto.Events = new List<System.Guid>();
            // The null check covers an unset collection; the Count check only skips an empty loop.
            if (e.Events != null && e.Events.Count > 0)
            {
                // Only the child's ObjId is recorded; none of the child's own data goes into this
                // dto.
                foreach (Event i in e.Events)
                {
                    dto.Events.Add(i.ObjId);
                }
            }
            // The same pattern repeats for every child collection below: a new list, then each
            // child's ObjId.
            dto.Classes = new List<System.Guid>();
            if (e.Classes != null && e.Classes.Count > 0)
            {
                foreach (Class i in e.Classes)
                {
                    dto.Classes.Add(i.ObjId);
                }
            }
            dto.EventsClasses = new List<System.Guid>();
            if (e.EventsClasses != null && e.EventsClasses.Count > 0)
            {
                foreach (EventsClasses i in e.EventsClasses)
                {
                    dto.EventsClasses.Add(i.ObjId);
                }
            }
            dto.Competitors = new List<System.Guid>();
            if (e.Competitors != null && e.Competitors.Count > 0)
            {
                foreach (Competitor i in e.Competitors)
                {
                    dto.Competitors.Add(i.ObjId);
                }
            }
            dto.Clubs = new List<System.Guid>();
            if (e.Clubs != null && e.Clubs.Count > 0)
            {
                foreach (Club i in e.Clubs)
                {
                    dto.Clubs.Add(i.ObjId);
                }
            }

            // Squad starts follow the same id-only pattern.
            dto.SquadStarts = new List<System.Guid>();
            if (e.SquadStarts != null && e.SquadStarts.Count > 0)
            {
                foreach (SquadStart i in e.SquadStarts)
                {
                    dto.SquadStarts.Add(i.ObjId);
                }
            }

            dto.AlternativeEvaluations = new List<System.Guid>();
            if (e.AlternativeEvaluations != null && e.AlternativeEvaluations.Count > 0)
            {
                foreach (AlternativeEvaluation i in e.AlternativeEvaluations)
                {
                    dto.AlternativeEvaluations.Add(i.ObjId);
                }
            }
            dto.FeeItems = new List<System.Guid>();
            if (e.FeeItems != null && e.FeeItems.Count > 0)
            {
                foreach (FeeItem i in e.FeeItems)
                {
                    dto.FeeItems.Add(i.ObjId);
                }
            }
            dto.ExtraFees = new List<System.Guid>();
            if (e.ExtraFees != null && e.ExtraFees.Count > 0)
            {
                foreach (ExtraFee i in e.ExtraFees)
                {
                    dto.ExtraFees.Add(i.ObjId);
                }
            }
            dto.FeeReductions = new List<System.Guid>();
            if (e.FeeReductions != null && e.FeeReductions.Count > 0)
            {
                foreach (FeeReduction i in e.FeeReductions)
                {
                    dto.FeeReductions.Add(i.ObjId);
                }
            }
            dto.Records = new List<System.Guid>();
            if (e.Records != null && e.Records.Count > 0)
            {
                foreach (Record i in e.Records)
                {
                    dto.Records.Add(i.ObjId);
                }
            }
            dto.Sessions = new List<System.Guid>();
            if (e.Sessions != null && e.Sessions.Count > 0)
            {
                foreach (Session i in e.Sessions)
                {
                    dto.Sessions.Add(i.ObjId);
                }
            }
            // ExternalIds holds CompetitionExternalId children, identified by ObjId like the rest.
            dto.ExternalIds = new List<System.Guid>();
            if (e.ExternalIds != null && e.ExternalIds.Count > 0)
            {
                foreach (CompetitionExternalId i in e.ExternalIds)
                {
                    dto.ExternalIds.Add(i.ObjId);
                }
            }

            dto.Communications = new List<System.Guid>();
            if (e.Communications != null && e.Communications.Count > 0)
            {
                foreach (Communication i in e.Communications)
                {
                    dto.Communications.Add(i.ObjId);
                }
            }

            dto.HardwareDevices = new List<System.Guid>();
            if (e.HardwareDevices != null && e.HardwareDevices.Count > 0)
            {
                // HardwareDevices holds ReportHardwareDevice items, and only their ids are
                // written.
                foreach (ReportHardwareDevice i in e.HardwareDevices)
                {
                    dto.HardwareDevices.Add(i.ObjId);
                }
            }

            dto.TrackingRecordItems = new List<System.Guid>();
            if (e.TrackingRecordItems != null && e.TrackingRecordItems.Count > 0)
            {
                // Tracking record items are written last among the children, but GetEntity syncs
                // them before HardwareDevices; the order of the lists does not tie the two
                // together.
                foreach (TrackingRecordItem i in e.TrackingRecordItems)
                {
                    dto.TrackingRecordItems.Add(i.ObjId);
                }
            }

            // Types go into a new list, so later changes to the dto's list do not alter e.Types.
            // Unlike the child collections, e.Types must be non-null here because it is enumerated
            // without a check.
            dto.CompetitionTypes = new List<CompetitionType>();
            e.Types.ForEach(tt => dto.CompetitionTypes.Add(tt));
            // Regulation is written unconditionally; GetEntity applies it back only when it is
            // non-null.
            dto.Regulation = e.Regulation;
            dto.HideRegCardState = e.HideRegCardState;

            // The returned dto is separate from e, and nothing on e was changed.
            return dto;
        }
    }



}
