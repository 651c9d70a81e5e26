/*
 * Converts an IntermediateTime to a flat object that holds its settings and the ObjId of its
 * event. getEntity writes those values back onto the intermediate time resolved from a series,
 * linking the event by id before calling UpdateNavigation. Unlike the competition form, this
 * object applies several values only when they are non-null.
 */
using System;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
  public class NetworkJsonIntermediateTime : NetworkJsonEntity
  {

    public NetworkJsonIntermediateTime()
    {

    }

    public NetworkJsonIntermediateTime(IntermediateTime t) : base(t)
    {

      // EventID stays null when t has no event, and getEntity then leaves the entity's event link
      // as it is.
      if (t.Event != null) EventID = t.Event.ObjId;
      Channel = t.Channel;
      Name = t.Name;
      Order = t.Order;
      Round = t.Round;
      TimeStops = t.TimeStops;
      Type = t.Type;
      Distance = t.Distance;
      IsKilometer = t.IsKilometer;
      IsLap = t.IsLap;
      IsFinish = t.IsFinish;
      IsOfficial = t.IsOfficial;
      DecoderChannel = t.DecoderChannel;
      PrintRaceAnalysis = t.PrintRaceAnalysis;
    }

    public int Distance { get; set; }
    public bool IsKilometer { get; set; }
    public bool IsLap { get; set; }
    public bool IsFinish { get; set; }
    public string DecoderChannel { get; set; }
    public bool IsOfficial { get; set; }

    public Guid? EventID { get; set; }

    public string Channel { get; set; }

    public string Name { get; set; }

    public int? Order { get; set; }

    public int? Round { get; set; }

    public bool PrintRaceAnalysis { get; set; }

    public bool? TimeStops { get; set; }

    public IntermediateType Type { get; set; }

    public override EntityBase getEntity(Serie serie)
    {
      // Resolves the target by ObjID in serie, and base data is applied before the specific
      // fields.
      IntermediateTime entity = GetIntermediateTime(serie, ObjID, true);

      SetBaseData(entity);

      // Einzelne Werte setzen
      if (EventID.HasValue) entity.Event = GetEvent(serie, (Guid)EventID, true);
      // Channel and Name are skipped when null, and Order, Round and TimeStops when empty, so
      // those keep the entity's values. Type, Distance, the flags, DecoderChannel and
      // PrintRaceAnalysis always overwrite, DecoderChannel even with null.
      if (Channel != null) entity.Channel = Channel;
      if (Name != null) entity.Name = Name;
      if (Order.HasValue) entity.Order = (int)Order;
      if (Round.HasValue) entity.Round = (int)Round;
      if (TimeStops.HasValue) entity.TimeStops = (bool)TimeStops;
      entity.Type = Type;
      entity.Distance = Distance;
      entity.IsLap = IsLap;
      entity.IsKilometer = IsKilometer;
      entity.IsFinish = IsFinish;
      entity.IsOfficial = IsOfficial;
      entity.DecoderChannel = DecoderChannel;
      entity.PrintRaceAnalysis = PrintRaceAnalysis;


      //Navigation properties updaten
      entity.UpdateNavigation();

      // Returns the resolved instance after UpdateNavigation has run.
      return entity;
    }


  }
}
