/*
 * Moves a competition between its entity form and a flat transfer object made of plain values and
 * Guid lists, and back again. The constructor copies the competition's scalar settings one to one.
 * It reduces each child collection to a list of the children's ObjId values, so only references
 * travel with the object, not the children themselves. getEntity works the other way: it resolves
 * the competition for ObjID within a given series and overwrites its settings. It then prunes each
 * child collection against the matching id list by calling DeleteNavigations on children whose id
 * is absent, and finishes with UpdateNavigation. The id lists are used here only to remove
 * children, never to add them.
 */
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
  /// <summary>
  /// In getEntity, a null list or an empty nullable value leaves the matching part of the entity
  /// untouched, while an empty list or a set value acts on it.
  /// </summary>
  public class NetworkJsonCompetition : NetworkJsonEntity
  {
    /// <summary>
    /// Leaves every list null and every nullable property empty, so getEntity skips pruning and
    /// those settings for an instance filled this way. Ints and bools keep their defaults of 0 and
    /// false, and getEntity still writes them to the entity.
    /// </summary>
    public NetworkJsonCompetition()
    {

    }

    /// <summary>
    /// Both e and e.Serie must be non-null, since the series id is read first.
    /// </summary>
    public NetworkJsonCompetition(Competition e) : base(e)
    {
      SerieID = e.Serie.ObjId;
      Name = e.Name;
      // Otherwise Reportdata stays null. When it is set, the same dictionary instance is shared
      // with e, so a later change through either reference is visible through both.
      if (e.Reportdata != null)
      {
        Reportdata = e.Reportdata;
      }
      Apparatuscheckmanufacturer = e.Apparatuscheckmanufacturer;
      Scalemanufacturer = e.Scalemanufacturer;
      Callroomtime_hurdle = e.Callroomtime_hurdle;
      Callroomtime_pole = e.Callroomtime_pole;
      Registrationtime_run = e.Registrationtime_run;
      Registrationtime_pole = e.Registrationtime_pole;
      Registrationtime_tech = e.Registrationtime_tech;
      Registrationtime_multi = e.Registrationtime_multi;
      Printing_text_left = e.Printing_text_left;
      Printing_image_left = e.Printing_image_left;
      Printing_text_center = e.Printing_text_center;
      Printing_image_center = e.Printing_image_center;
      Printing_text_right = e.Printing_text_right;
      Printing_image_right = e.Printing_image_right;
      Printing_text_top = e.Printing_text_top;
      Printing_image_top = e.Printing_image_top;
      Printing_image_overHeader = e.Printing_image_overHeader;
      Printing_image_underFooter = e.Printing_image_underFooter;
      Comments = e.Comments;
      TecDelegate_Firstname = e.TecDelegate_Firstname;
      TecDelegate_Lastname = e.TecDelegate_Lastname;
      TecDelegate_Street = e.TecDelegate_Street;
      TecDelegate_Zip = e.TecDelegate_Zip;
      TecDelegate_Town = e.TecDelegate_Town;
      TecDelegate_Country = e.TecDelegate_Country;
      Organisation_Firstname = e.Organisation_Firstname;
      Organisation_Lastname = e.Organisation_Lastname;
      Organisation_Street = e.Organisation_Street;
      Organisation_Zip = e.Organisation_Zip;
      Organisation_Town = e.Organisation_Town;
      Organisation_Country = e.Organisation_Country;
      Managementpersons = e.Managementpersons;
      Jurymembers = e.Jurymembers;
      Workers = e.Workers;
      Entry_Firstname = e.Entry_Firstname;
      Entry_Lastname = e.Entry_Lastname;
      Entry_Street = e.Entry_Street;
      Entry_Zip = e.Entry_Zip;
      Entry_Town = e.Entry_Town;
      Entry_Country = e.Entry_Country;
      Entry_Tel = e.Entry_Tel;
      Entry_Mail = e.Entry_Mail;
      Contact_Fax = e.Contact_Fax;
      Contact_Tel = e.Contact_Tel;
      Contact_Mail = e.Contact_Mail;
      Contact_Web = e.Contact_Web;
      Roundlanes = e.Roundlanes;
      Sprintlanes = e.Sprintlanes;
      Contact_Lastname = e.Contact_Lastname;
      Contact_Firstname = e.Contact_Firstname;
      Contact_Street = e.Contact_Street;
      Contact_Zip = e.Contact_Zip;
      Contact_Organisation = e.Contact_Organisation;
      Contact_Town = e.Contact_Town;
      Contact_Country = e.Contact_Country;
      Zip = e.Zip;
      Town = e.Town;
      Street = e.Street;
      Area = e.Area;
      District = e.District;
      State = e.State;
      Country = e.Country;
      LocationName = e.LocationName;
      DetailedExecution = e.DetailedExecution;
      Start = e.Start;
      End = e.End;
      Entrydate = e.Entrydate;
      Environment = e.Environment;
      NationPrintout = e.NationPrintout;
      StateCode = e.StateCode;
      UploaderEmail = e.UploaderEmail;
      PrintSbPb = e.PrintSbPb;
      DefaultStartlistMode = e.DefaultStartlistMode;
      Timingdevice = e.Timingdevice;
      Timingdevicemanufacturer = e.Timingdevicemanufacturer;
      Winddevicemanufacturerjump = e.Winddevicemanufacturerjump;
      Winddevicemanufacturerrun = e.Winddevicemanufacturerrun;
      UseFalseStart = e.UseFalseStart;
      ContainsParaAthletics = e.ContainsParaAthletics;
      EnduranceMeasurementDevice = e.EnduranceMeasurementDevice;
      EnduranceMeasurementDeviceManufacturer = e.EnduranceMeasurementDeviceManufacturer;
      BibsOfficial = e.BibsOfficial;
      ExportEntryInfos = e.ExportEntryInfos;
      IsInternationalPrintout = e.IsInternationalPrintout;
      HeaderFirstline = e.HeaderFirstline;
      HeaderSecondline = e.HeaderSecondline;
      GoverningBody = e.GoverningBody;

      // Each child collection becomes a list of ObjId values, and a null or empty source yields an
      // empty list, never null. This matters in getEntity: an empty list detaches every existing
      // child of that kind, while a null list skips pruning. For example, a competition with no
      // sessions yields Sessions = []. Applying that result to a competition with two sessions
      // calls DeleteNavigations on both.
      Events = new List<Guid>();
      if (e.Events != null && e.Events.Count > 0)
      {
        foreach (Event ev in e.Events)
        {
          Events.Add(ev.ObjId);
        }
      }

      Classes = new List<Guid>();
      if (e.Classes != null && e.Classes.Count > 0)
      {
        foreach (Class cl in e.Classes)
        {
          Classes.Add(cl.ObjId);
        }
      }

      EventsClasses = new List<Guid>();
      if (e.EventsClasses != null && e.EventsClasses.Count > 0)
      {
        foreach (EventsClasses evcl in e.EventsClasses)
        {
          EventsClasses.Add(evcl.ObjId);
        }
      }

      Competitors = new List<Guid>();
      if (e.Competitors != null && e.Competitors.Count > 0)
      {
        foreach (Competitor co in e.Competitors)
        {
          Competitors.Add(co.ObjId);
        }
      }

      Clubs = new List<Guid>();
      if (e.Clubs != null && e.Clubs.Count > 0)
      {
        foreach (Club cl in e.Clubs)
        {
          Clubs.Add(cl.ObjId);
        }
      }

      SquadStarts = new List<Guid>();
      if (e.SquadStarts != null && e.SquadStarts.Count > 0)
      {
        foreach (SquadStart sq in e.SquadStarts)
        {
          SquadStarts.Add(sq.ObjId);
        }
      }

      AlternativeEvaluations = new List<Guid>();
      if (e.AlternativeEvaluations != null && e.AlternativeEvaluations.Count > 0)
      {
        foreach (AlternativeEvaluation aev in e.AlternativeEvaluations)
        {
          AlternativeEvaluations.Add(aev.ObjId);
        }
      }

      FeeItems = new List<Guid>();
      if (e.FeeItems != null && e.FeeItems.Count > 0)
      {
        foreach (FeeItem fe in e.FeeItems)
        {
          FeeItems.Add(fe.ObjId);
        }
      }

      ExtraFees = new List<Guid>();
      if (e.ExtraFees != null && e.ExtraFees.Count > 0)
      {
        foreach (ExtraFee ee in e.ExtraFees)
        {
          ExtraFees.Add(ee.ObjId);
        }
      }

      FeeReductions = new List<Guid>();
      if (e.FeeReductions != null && e.FeeReductions.Count > 0)
      {
        foreach (FeeReduction fee in e.FeeReductions)
        {
          FeeReductions.Add(fee.ObjId);
        }
      }

      Records = new List<Guid>();
      if (e.Records != null && e.Records.Count > 0)
      {
        foreach (Record re in e.Records)
        {
          Records.Add(re.ObjId);
        }
      }

      Sessions = new List<Guid>();
      if (e.Sessions != null && e.Sessions.Count > 0)
      {
        foreach (Session se in e.Sessions)
        {
          Sessions.Add(se.ObjId);
        }
      }

      ExternalIds = new List<Guid>();
      if (e.ExternalIds != null && e.ExternalIds.Count > 0)
      {
        foreach (CompetitionExternalId cid in e.ExternalIds)
        {
          ExternalIds.Add(cid.ObjId);
        }
      }

      Communications = new List<Guid>();
      if (e.Communications != null && e.Communications.Count > 0)
      {
        foreach (Communication co in e.Communications)
        {
          Communications.Add(co.ObjId);
        }
      }

      TrackingRecordItems = new List<Guid>();
      if (e.TrackingRecordItems != null && e.TrackingRecordItems.Count > 0)
      {
        foreach (TrackingRecordItem ci in e.TrackingRecordItems)
        {
          TrackingRecordItems.Add(ci.ObjId);
        }
      }

      // Unlike the collections above, Types is read without a null check, so e.Types must be
      // non-null here. The enum values are gathered into a new list.
      CompetitionTypes = new List<CompetitionType>();
      e.Types.ForEach(tt => CompetitionTypes.Add(tt));

      Regulation = e.Regulation;



    }

    /// <summary>
    /// Set from the competition's series, but getEntity does not read it; the target series comes
    /// from getEntity's parameter.
    /// </summary>
    public Guid? SerieID { get; set; }

    public string Name { get; set; }

    public string UploaderEmail { get; set; }


    /// <summary>
    /// This and the other nullable settings are applied by getEntity only when they hold a value;
    /// otherwise the entity's current setting stays.
    /// </summary>
    public bool? DetailedExecution { get; set; }

    public bool? BibsOfficial { get; set; }

    public bool? ExportEntryInfos { get; set; }

    public bool? IsInternationalPrintout { get; set; }

    public string Apparatuscheckmanufacturer { get; set; }

    public string Scalemanufacturer { get; set; }

    /// <summary>
    /// Non-nullable ints such as these are always written back, so an unset value of 0 overwrites
    /// the entity's value.
    /// </summary>
    public int Callroomtime_hurdle { get; set; }

    public int Callroomtime_pole { get; set; }

    public int Registrationtime_run { get; set; }

    public int Registrationtime_pole { get; set; }

    public int Registrationtime_tech { get; set; }

    public int Registrationtime_multi { get; set; }

    /// <summary>
    /// Strings are always written back by getEntity, including null.
    /// </summary>
    public string Printing_text_left { get; set; }

    public string Printing_image_left { get; set; }

    public string Printing_text_center { get; set; }

    public string Printing_image_center { get; set; }

    public string Printing_text_right { get; set; }

    public string Printing_image_right { get; set; }

    public string Printing_text_top { get; set; }

    public string Printing_image_top { get; set; }

    public string Printing_image_overHeader { get; set; }

    public string Printing_image_underFooter { get; set; }

    public string Comments { get; set; }

    public string TecDelegate_Firstname { get; set; }

    public string TecDelegate_Lastname { get; set; }

    public string TecDelegate_Street { get; set; }

    public string TecDelegate_Zip { get; set; }

    public string TecDelegate_Town { get; set; }

    public string TecDelegate_Country { get; set; }

    public string Organisation_Firstname { get; set; }

    public string Organisation_Lastname { get; set; }

    public string Organisation_Street { get; set; }

    public string Organisation_Zip { get; set; }

    public string Organisation_Town { get; set; }

    public string Organisation_Country { get; set; }

    /// <summary>
    /// Always written back like the other ints, with no range check in either direction.
    /// </summary>
    public int Managementpersons { get; set; }

    public int Jurymembers { get; set; }

    public int Workers { get; set; }

    public string Entry_Firstname { get; set; }

    public string Entry_Lastname { get; set; }

    public string Entry_Street { get; set; }

    public string Entry_Zip { get; set; }

    public string Entry_Town { get; set; }

    public string Entry_Country { get; set; }

    public string Entry_Tel { get; set; }

    public string Entry_Mail { get; set; }

    public string Contact_Fax { get; set; }

    public string Contact_Tel { get; set; }

    public string Contact_Mail { get; set; }

    public string Contact_Web { get; set; }

    public int Roundlanes { get; set; }

    public int Sprintlanes { get; set; }

    public string Contact_Lastname { get; set; }

    public string Contact_Firstname { get; set; }

    public string Contact_Street { get; set; }

    public string Contact_Zip { get; set; }

    public string Contact_Organisation { get; set; }

    public string Contact_Town { get; set; }

    public string Contact_Country { get; set; }

    public string Zip { get; set; }

    public string Town { get; set; }

    public string Street { get; set; }

    public string Area { get; set; }

    public string District { get; set; }

    public string State { get; set; }

    public string Country { get; set; }

    public string LocationName { get; set; }

    /// <summary>
    /// Start, End and Entrydate are written to the entity only when they hold a value, so a null
    /// date never clears one.
    /// </summary>
    public DateTime? Start { get; set; }

    public DateTime? End { get; set; }

    public DateTime? Entrydate { get; set; }

    public CompetitionEnvironment? Environment { get; set; }

    /// <summary>
    /// Applied by getEntity only when it has a value.
    /// </summary>
    public Regulations? Regulation { get; set; }

    /// <summary>
    /// getEntity replaces the entity's Types only when this list is non-null and non-empty, so an
    /// empty list cannot clear them.
    /// </summary>
    public List<CompetitionType> CompetitionTypes { get; set; }

    /// <summary>
    /// Assigned to the entity without a null check in getEntity, so null here sets the entity's
    /// Reportdata to null.
    /// </summary>
    public Dictionary<string, string> Reportdata { get; set; }

    public TimingDevice Timingdevice { get; set; }

    public string Timingdevicemanufacturer { get; set; }

    public string Winddevicemanufacturerjump { get; set; }

    public string Winddevicemanufacturerrun { get; set; }

    public bool PrintSbPb { get; set; }

    /// <summary>
    /// Holds ObjIds of events to keep. In getEntity, any event whose id is missing from a non-null
    /// list is detached, and at least one such removal triggers NotifyRoundDatesChange.
    /// </summary>
    public List<Guid> Events { get; set; }

    /// <summary>
    /// This list and every Guid list below act the same way as Events, as a keep-list for pruning
    /// in getEntity.
    /// </summary>
    public List<Guid> Classes { get; set; }

    public List<Guid> EventsClasses { get; set; }

    public List<Guid> Competitors { get; set; }

    public List<Guid> Clubs { get; set; }

    public List<Guid> SquadStarts { get; set; }

    public List<Guid> Communications { get; set; }

    public List<Guid> AlternativeEvaluations { get; set; }

    public List<Guid> FeeItems { get; set; }

    public List<Guid> ExtraFees { get; set; }

    public List<Guid> FeeReductions { get; set; }

    public List<Guid> Records { get; set; }

    public List<Guid> Sessions { get; set; }

    public List<Guid> ExternalIds { get; set; }

    public List<Guid> TrackingRecordItems { get; set; }

    /// <summary>
    /// Cast and applied only when it holds a value, like Environment.
    /// </summary>
    public NationPrintout? NationPrintout { get; set; }

    public string DefaultStartlistMode { get; set; }

    public string StateCode { get; set; }

    public bool UseFalseStart { get; set; }

    public bool ContainsParaAthletics { get; set; }

    public string HeaderFirstline { get; set; }

    public string HeaderSecondline { get; set; }

    public EnduranceMeasurementDevice EnduranceMeasurementDevice { get; set; }

    public string EnduranceMeasurementDeviceManufacturer { get; set; }

    public string GoverningBody { get; set; }



    /// <summary>
    /// Order matters here. Base data and scalar settings are written first, then children absent
    /// from the id lists are detached, and UpdateNavigation runs last, after every
    /// DeleteNavigations call. Contains on a List&lt;Guid&gt; is a linear scan, so each pruning
    /// pass costs the number of the entity's children times the length of the list.
    /// </summary>
    public override EntityBase getEntity(Serie serie)
    {
      // Resolves the target competition from serie by ObjID. All later writes go to this instance,
      // which is also the return value.
      Competition entity = GetCompetition(serie, ObjID, true);
      // Base-class data is applied before any competition-specific field.
      SetBaseData(entity);
      entity.Name = Name;
      entity.Apparatuscheckmanufacturer = Apparatuscheckmanufacturer;
      entity.Scalemanufacturer = Scalemanufacturer;
      entity.Callroomtime_hurdle = Callroomtime_hurdle;
      entity.Callroomtime_pole = Callroomtime_pole;
      entity.Registrationtime_run = Registrationtime_run;
      entity.Registrationtime_pole = Registrationtime_pole;
      entity.Registrationtime_tech = Registrationtime_tech;
      entity.Registrationtime_multi = Registrationtime_multi;
      entity.Printing_text_left = Printing_text_left;
      entity.Printing_image_left = Printing_image_left;
      entity.Printing_text_center = Printing_text_center;
      entity.Printing_image_center = Printing_image_center;
      entity.Printing_text_right = Printing_text_right;
      entity.Printing_image_right = Printing_image_right;
      entity.Printing_text_top = Printing_text_top;
      entity.Printing_image_top = Printing_image_top;
      entity.Printing_image_overHeader = Printing_image_overHeader;
      entity.Printing_image_underFooter = Printing_image_underFooter;
      entity.Comments = Comments;
      entity.TecDelegate_Firstname = TecDelegate_Firstname;
      entity.TecDelegate_Lastname = TecDelegate_Lastname;
      entity.TecDelegate_Street = TecDelegate_Street;
      entity.TecDelegate_Zip = TecDelegate_Zip;
      entity.TecDelegate_Town = TecDelegate_Town;
      entity.TecDelegate_Country = TecDelegate_Country;
      entity.Organisation_Firstname = Organisation_Firstname;
      entity.Organisation_Lastname = Organisation_Lastname;
      entity.Organisation_Street = Organisation_Street;
      entity.Organisation_Zip = Organisation_Zip;
      entity.Organisation_Town = Organisation_Town;
      entity.Organisation_Country = Organisation_Country;
      entity.Managementpersons = Managementpersons;
      entity.Jurymembers = Jurymembers;
      entity.Workers = Workers;
      entity.Entry_Firstname = Entry_Firstname;
      entity.Entry_Lastname = Entry_Lastname;
      entity.Entry_Street = Entry_Street;
      entity.Entry_Zip = Entry_Zip;
      entity.Entry_Town = Entry_Town;
      entity.Entry_Country = Entry_Country;
      entity.Entry_Tel = Entry_Tel;
      entity.Entry_Mail = Entry_Mail;
      entity.Contact_Fax = Contact_Fax;
      entity.Contact_Tel = Contact_Tel;
      entity.Contact_Mail = Contact_Mail;
      entity.Contact_Web = Contact_Web;
      entity.Roundlanes = Roundlanes;
      entity.Sprintlanes = Sprintlanes;
      entity.Contact_Lastname = Contact_Lastname;
      entity.Contact_Firstname = Contact_Firstname;
      entity.Contact_Street = Contact_Street;
      entity.Contact_Zip = Contact_Zip;
      entity.Contact_Organisation = Contact_Organisation;
      entity.Contact_Town = Contact_Town;
      entity.Contact_Country = Contact_Country;
      entity.Zip = Zip;
      entity.Town = Town;
      entity.Street = Street;
      entity.Area = Area;
      entity.District = District;
      entity.State = State;
      entity.Country = Country;
      entity.LocationName = LocationName;
      entity.StateCode = StateCode;
      entity.UploaderEmail = UploaderEmail;

      // Nullable settings are copied only when they hold a value. For example, DetailedExecution =
      // null keeps the entity's current flag, while false overwrites it.
      if (DetailedExecution.HasValue) entity.DetailedExecution = (bool)DetailedExecution;
      entity.PrintSbPb = PrintSbPb;
      entity.DefaultStartlistMode = DefaultStartlistMode;

      // Plain bools are always written, so a default false overwrites a true on the entity.
      entity.UseFalseStart = UseFalseStart;
      entity.ContainsParaAthletics = ContainsParaAthletics;

      entity.Timingdevice = Timingdevice;
      entity.Timingdevicemanufacturer = Timingdevicemanufacturer;
      entity.Winddevicemanufacturerrun = Winddevicemanufacturerrun;
      entity.Winddevicemanufacturerjump = Winddevicemanufacturerjump;

      // Each cast follows a HasValue check, so none of them reads an empty nullable.
      if (NationPrintout.HasValue) entity.NationPrintout = (NationPrintout)NationPrintout;
      if (Environment.HasValue) entity.Environment = (CompetitionEnvironment)Environment;
      if (Start.HasValue) entity.Start = (DateTime)Start;
      if (End.HasValue) entity.End = (DateTime)End;
      if (Entrydate.HasValue) entity.Entrydate = (DateTime)Entrydate;

      // Types is cleared and refilled rather than merged. With [A, B] on the entity and [C] here,
      // the result is [C]; with an empty or null list here, the entity keeps [A, B].
      if (CompetitionTypes != null && CompetitionTypes.Count > 0)
      {
        entity.Types.Clear();
        CompetitionTypes.ForEach(ct => entity.Types.Add(ct));
      }
      if (Regulation.HasValue) entity.Regulation = (Regulations)Regulation;

      entity.HeaderFirstline = HeaderFirstline;
      entity.HeaderSecondline = HeaderSecondline;


      entity.Reportdata = Reportdata;

      if (BibsOfficial.HasValue) entity.BibsOfficial = (bool)BibsOfficial;
      if (ExportEntryInfos.HasValue) entity.ExportEntryInfos = (bool)ExportEntryInfos;
      if (IsInternationalPrintout.HasValue) entity.IsInternationalPrintout = (bool)IsInternationalPrintout;

      entity.EnduranceMeasurementDevice = EnduranceMeasurementDevice;
      entity.EnduranceMeasurementDeviceManufacturer = EnduranceMeasurementDeviceManufacturer;

      entity.GoverningBody = GoverningBody;

      // A null Events list skips the whole block, while an empty list detaches every event. For
      // entity events with ids {a, b, c} and Events = {a, c}, only b gets DeleteNavigations.
      // eventsChanged then becomes true, and NotifyRoundDatesChange runs once after the loop.
      if (Events != null)
      {

        bool eventsChanged = false;
        // LINQ's Reverse() buffers the elements before yielding them from last to first, so the
        // loop does not enumerate the live collection while DeleteNavigations runs on its members.
        foreach (Event ev in entity.Events.Reverse())
        {
          if (!Events.Contains(ev.ObjId))
          {
            ev.DeleteNavigations();
            eventsChanged = true;
          }
        }

        // Round dates are notified at most once per call, and only if at least one event was
        // detached.
        if (eventsChanged)
        {
          entity?.NotifyRoundDatesChange();
        }
      }

      // Classes and every collection after it are pruned the same way as Events, but their
      // removals trigger no extra notification.
      if (Classes != null)
      {

        foreach (Class cl in entity.Classes.Reverse())
        {
          if (!Classes.Contains(cl.ObjId))
          {
            cl.DeleteNavigations();
          }
        }
      }

      if (EventsClasses != null)
      {

        foreach (EventsClasses evcl in entity.EventsClasses.Reverse())
        {
          if (!EventsClasses.Contains(evcl.ObjId))
          {
            evcl.DeleteNavigations();
          }
        }
      }

      // A competitor whose id is absent is detached even when the list is empty, which removes all
      // competitors.
      if (Competitors != null)
      {

        foreach (Competitor co in entity.Competitors.Reverse())
        {
          if (!Competitors.Contains(co.ObjId))
          {
            co.DeleteNavigations();
          }
        }
      }

      // Clubs are matched by ObjId alone; the other data of a listed club is not compared or
      // applied here.
      if (Clubs != null)
      {

        foreach (Club cl in entity.Clubs.Reverse())
        {
          if (!Clubs.Contains(cl.ObjId))
          {
            cl.DeleteNavigations();
          }
        }
      }

      if (SquadStarts != null)
      {
        foreach (SquadStart sq in entity.SquadStarts.Reverse())
        {
          if (!SquadStarts.Contains(sq.ObjId))
          {
            sq.DeleteNavigations();
          }
        }
      }

      if (AlternativeEvaluations != null)
      {
        foreach (AlternativeEvaluation aev in entity.AlternativeEvaluations.Reverse())
        {
          if (!AlternativeEvaluations.Contains(aev.ObjId))
          {
            aev.DeleteNavigations();
          }
        }
      }

      if (FeeItems != null)
      {
        foreach (FeeItem fe in entity.FeeItems.Reverse())
        {
          if (!FeeItems.Contains(fe.ObjId))
          {
            fe.DeleteNavigations();
          }
        }
      }

      if (ExtraFees != null)
      {
        foreach (ExtraFee ee in entity.ExtraFees.Reverse())
        {
          if (!ExtraFees.Contains(ee.ObjId))
          {
            ee.DeleteNavigations();
          }
        }
      }

      if (FeeReductions != null)
      {
        foreach (FeeReduction fee in entity.FeeReductions.Reverse())
        {
          if (!FeeReductions.Contains(fee.ObjId))
          {
            fee.DeleteNavigations();
          }
        }
      }

      if (Records != null)
      {
        foreach (Record re in entity.Records.Reverse())
        {
          if (!Records.Contains(re.ObjId))
          {
            re.DeleteNavigations();
          }
        }
      }

      // Sessions missing from a non-null list are detached; listed sessions that the entity lacks
      // are not created.
      if (Sessions != null)
      {
        foreach (Session se in entity.Sessions.Reverse())
        {
          if (!Sessions.Contains(se.ObjId))
          {
            se.DeleteNavigations();
          }
        }
      }

      if (ExternalIds != null)
      {
        foreach (CompetitionExternalId cid in entity.ExternalIds.Reverse())
        {
          if (!ExternalIds.Contains(cid.ObjId))
          {
            cid.DeleteNavigations();
          }
        }
      }

      if (Communications != null)
      {
        foreach (Communication co in entity.Communications.Reverse())
        {
          if (!Communications.Contains(co.ObjId))
          {
            co.DeleteNavigations();
          }
        }
      }

      // This is the last pruning pass. Like the others, it reads only the entity's collection and
      // its own id list.
      if (TrackingRecordItems != null)
      {
        foreach (TrackingRecordItem ci in entity.TrackingRecordItems.Reverse())
        {
          if (!TrackingRecordItems.Contains(ci.ObjId))
          {
            ci.DeleteNavigations();
          }
        }
      }

      // Runs after every scalar write and DeleteNavigations call above, so it sees the competition
      // in its final state for this call.
      entity.UpdateNavigation();



      // This is the instance GetCompetition resolved, now updated in place.
      return entity;

    }

  }
}
