/*
 * Defines ten tournament-node statuses and their string form in JSON.
 * TournamentNodeStatusValueConverter maps member names to enum values and back by exact,
 * case-sensitive comparison. TournamentNodeStatusJsonConverter is attached to the enum by
 * attribute; it reads with the lenient FromStringOrDefault and writes with the enum's own
 * ToString. Members are numbered from 1, so default(TournamentNodeStatus), which is 0, matches
 * none of them.
 */
using System;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
  {
    /// <summary>
    /// Defines TournamentNodeStatus
    /// </summary>
    [JsonConverter(typeof(TournamentNodeStatusJsonConverter))]
    public enum TournamentNodeStatus
    {
        /// <summary>
        /// Enum Unscheduled for value: Unscheduled
        /// </summary>
        Unscheduled = 1,

        /// <summary>
        /// Enum Scheduled for value: Scheduled
        /// </summary>
        Scheduled = 2,

        /// <summary>
        /// Enum GettingReady for value: GettingReady
        /// </summary>
        GettingReady = 3,

        /// <summary>
        /// Enum Running for value: Running
        /// </summary>
        Running = 4,

        /// <summary>
        /// Enum Finished for value: Finished
        /// </summary>
        Finished = 5,

        /// <summary>
        /// Enum Delayed for value: Delayed
        /// </summary>
        Delayed = 6,

        /// <summary>
        /// Enum Cancelled for value: Cancelled
        /// </summary>
        Cancelled = 7,

        /// <summary>
        /// Enum Postponed for value: Postponed
        /// </summary>
        Postponed = 8,

        /// <summary>
        /// Enum Rescheduled for value: Rescheduled
        /// </summary>
        Rescheduled = 9,

        /// <summary>
        /// Enum Interrupted for value: Interrupted
        /// </summary>
        Interrupted = 10
    }

      /// <summary>
      /// Each method tests the ten members one after another. Every comparison is an exact match,
      /// so the order of the tests does not change the result.
      /// </summary>
      public static class TournamentNodeStatusValueConverter
  {
    /// <summary>
    /// string.Equals(string) compares ordinally, so "running" or " Running" does not match and ends
    /// in NotImplementedException. A null value throws NullReferenceException at the first Equals
    /// call.
    /// </summary>
    public static TournamentNodeStatus FromString(string value)
    {
      
        if (value.Equals("Unscheduled"))
          return TournamentNodeStatus.Unscheduled;
        
        if (value.Equals("Scheduled"))
          return TournamentNodeStatus.Scheduled;
        
        if (value.Equals("GettingReady"))
          return TournamentNodeStatus.GettingReady;
        
        if (value.Equals("Running"))
          return TournamentNodeStatus.Running;
        
        if (value.Equals("Finished"))
          return TournamentNodeStatus.Finished;
        
        if (value.Equals("Delayed"))
          return TournamentNodeStatus.Delayed;
        
        if (value.Equals("Cancelled"))
          return TournamentNodeStatus.Cancelled;
        
        if (value.Equals("Postponed"))
          return TournamentNodeStatus.Postponed;
        
        if (value.Equals("Rescheduled"))
          return TournamentNodeStatus.Rescheduled;
        
        if (value.Equals("Interrupted"))
          return TournamentNodeStatus.Interrupted;
        
        throw new NotImplementedException($"Could not convert value to type TournamentNodeStatus: '{value}'");
    }

    /// <summary>
    /// Matches the same way as FromString, but an unmatched string returns null instead of
    /// throwing. A null argument still throws at the first Equals call.
    /// </summary>
    public static TournamentNodeStatus? FromStringOrDefault(string value)
    {
      
        if (value.Equals("Unscheduled"))
          return TournamentNodeStatus.Unscheduled;
        
        if (value.Equals("Scheduled"))
          return TournamentNodeStatus.Scheduled;
        
        if (value.Equals("GettingReady"))
          return TournamentNodeStatus.GettingReady;
        
        if (value.Equals("Running"))
          return TournamentNodeStatus.Running;
        
        if (value.Equals("Finished"))
          return TournamentNodeStatus.Finished;
        
        if (value.Equals("Delayed"))
          return TournamentNodeStatus.Delayed;
        
        if (value.Equals("Cancelled"))
          return TournamentNodeStatus.Cancelled;
        
        if (value.Equals("Postponed"))
          return TournamentNodeStatus.Postponed;
        
        if (value.Equals("Rescheduled"))
          return TournamentNodeStatus.Rescheduled;
        
        if (value.Equals("Interrupted"))
          return TournamentNodeStatus.Interrupted;
        
      return null;
    }

    /// <summary>
    /// Inverse of FromString. A value outside 1 to 10, such as default(TournamentNodeStatus) or
    /// (TournamentNodeStatus)42, matches no test and throws NotImplementedException.
    /// </summary>
    public static string ToJsonValue(TournamentNodeStatus value)
    {
      
        if (value == TournamentNodeStatus.Unscheduled)
          return "Unscheduled";
        
        if (value == TournamentNodeStatus.Scheduled)
          return "Scheduled";
        
        if (value == TournamentNodeStatus.GettingReady)
          return "GettingReady";
        
        if (value == TournamentNodeStatus.Running)
          return "Running";
        
        if (value == TournamentNodeStatus.Finished)
          return "Finished";
        
        if (value == TournamentNodeStatus.Delayed)
          return "Delayed";
        
        if (value == TournamentNodeStatus.Cancelled)
          return "Cancelled";
        
        if (value == TournamentNodeStatus.Postponed)
          return "Postponed";
        
        if (value == TournamentNodeStatus.Rescheduled)
          return "Rescheduled";
        
        if (value == TournamentNodeStatus.Interrupted)
          return "Interrupted";
        
      throw new NotImplementedException($"Value could not be handled: '{value}'");
    }
  }

    /// <summary>
    /// A Json converter for type <see cref="TournamentNodeStatus" />
    /// </summary>
    public class TournamentNodeStatusJsonConverter : JsonConverter<TournamentNodeStatus>
    {
      public override TournamentNodeStatus Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
      {
        // GetString throws InvalidOperationException for a token that is neither a string nor
        // null, so a numeric status such as 4 is refused rather than read as Running.
        var value = reader.GetString();
        // A JSON null and an unrecognized name both leave result null and end in JsonException.
        // The null never reaches FromStringOrDefault, which would throw on it.
        var result = value == null ? default(TournamentNodeStatus?) : TournamentNodeStatusValueConverter.FromStringOrDefault(value);
        if (result == null)
          throw new System.Text.Json.JsonException();

        return result.Value;
      }

      public override void Write(System.Text.Json.Utf8JsonWriter writer, TournamentNodeStatus tournamentNodeStatus, System.Text.Json.JsonSerializerOptions options)
      {
        // Writes the enum's ToString name rather than calling ToJsonValue. For the ten members the
        // two agree (Running gives "Running"), but an undefined value such as 0 is written as "0",
        // which Read then rejects.
        writer.WriteStringValue(tournamentNodeStatus.ToString());
      }
    }
  }
