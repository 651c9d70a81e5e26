using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// One round of a horizontal jump or throw, deserialized with System.Text.Json through the
    /// constructor marked JsonConstructor. Each value is kept twice: once as an Option wrapper and
    /// once as a plain property. This lets a field the provider left out be told apart from one it
    /// sent as null. Marks, wind, runway speed, ranks and timestamps stay as the provider's
    /// strings, and nothing here parses, converts units or compares them. Hop, step and jump are
    /// separate values, and nothing checks that they add up to Attempt.
    /// </summary>
    public class ThrowLongRound :  IValidatableObject
    {
        /// <summary>
        /// defines round-wide jump results.
        /// </summary>
        /// <param name="round">round</param>
        /// <param name="attempt">valid metric attempt</param>
        /// <param name="attemptImperial">valid non-metric attempt</param>
        /// <param name="windSpeed">windSpeed</param>
        /// <param name="windyNoRecord">windyNoRecord</param>
        /// <param name="footBeforeBoard">footBeforeBoard</param>
        /// <param name="hop">hop</param>
        /// <param name="step">step</param>
        /// <param name="jump">jump</param>
        /// <param name="runwaySpeed">runwaySpeed</param>
        /// <param name="relatedRankings">identifies the related rankings marks.  A 4 in the second position refers to the 4xWind_4xFoul rankings.  </param>
        /// <param name="rankAfterRound">rankAfterRound</param>
        /// <param name="tieRankAfterRound">indicates whether the rankAfterRound entry is the same as the element below</param>
        /// <param name="displayOrderAfterRound">after round display order.</param>
        /// <param name="resultBeforeAttempt">before attempt result</param>
        /// <param name="resultAfterAttempt">after attempt result</param>
        /// <param name="rankBeforeAttempt">rankBeforeAttempt</param>
        /// <param name="tieRankBeforeAttempt">indicates whether the rankBeforeAttempt entry is the same as the element above</param>
        /// <param name="rankAfterAttempt">rankAfterAttempt</param>
        /// <param name="tieRankAfterAttempt">indicates whether the rankAfterAttempt entry is the same as the element below</param>
        /// <param name="recordFlagsAttempt">            Combination of 4 available indicators for attempt (Foul, Ranked under same conditions, result Relevant for WR/AR/CR/MR record, AthletePersonalBest). Any of the indicators can be missing if it does not apply or has not yet been transmitted.        </param>
        /// <param name="recordFlagsRound">            Combination of 5 available indicators for round record (WR: W CR: R/C AR: R/A MR: R/M AthletePB: P NatPB: N). Any of the indicators can be missing if it has not yet been transmitted.        </param>
        /// <param name="recordFlagsAfterAttempt">recordFlagsAfterAttempt</param>
        /// <param name="recordFlagsBeforeAttempt">recordFlagsBeforeAttempt</param>
        /// <param name="bestRoundBeforeAttempt">bestRoundBeforeAttempt</param>
        /// <param name="bestRoundAfterAttempt">bestRoundAfterAttempt</param>
        /// <param name="bestRoundBeforeAttemptLegalWind">bestRoundBeforeAttemptLegalWind</param>
        /// <param name="bestRoundAfterAttemptLegalWind">bestRoundAfterAttemptLegalWind</param>
        /// <param name="startTimestamp">Timestamp of good lift start/UTC in millisecs</param>
        /// <param name="endTimestamp">Timestamp of attempt end (lift result completed)/UTC in millisecs</param>
        [JsonConstructor]
        public ThrowLongRound(Option<int?> round = default, Option<string> attempt = default, Option<string> attemptImperial = default, Option<string> windSpeed = default, Option<bool?> windyNoRecord = default, Option<string> footBeforeBoard = default, Option<string> hop = default, Option<string> step = default, Option<string> jump = default, Option<string> runwaySpeed = default, Option<CombinedResultRelatedRankings> relatedRankings = default, Option<string> rankAfterRound = default, Option<bool?> tieRankAfterRound = default, Option<int?> displayOrderAfterRound = default, Option<string> resultBeforeAttempt = default, Option<string> resultAfterAttempt = default, Option<string> rankBeforeAttempt = default, Option<bool?> tieRankBeforeAttempt = default, Option<string> rankAfterAttempt = default, Option<bool?> tieRankAfterAttempt = default, Option<string> recordFlagsAttempt = default, Option<string> recordFlagsRound = default, Option<string> recordFlagsAfterAttempt = default, Option<string> recordFlagsBeforeAttempt = default, Option<int?> bestRoundBeforeAttempt = default, Option<int?> bestRoundAfterAttempt = default, Option<int?> bestRoundBeforeAttemptLegalWind = default, Option<int?> bestRoundAfterAttemptLegalWind = default, Option<string> startTimestamp = default, Option<string> endTimestamp = default)
        {
            // Each parameter is stored exactly as passed, wrapper included, so an omitted argument
            // keeps its default Option. That default stays distinct from an Option built around
            // null, which the property setters produce. Keep this one-to-one mapping when adding a
            // field: a parameter that is never assigned here leaves its Option at default even
            // when the JSON carried a value.
            RoundOption = round;
            // Attempt holds the metric mark and AttemptImperial the non-metric one. The two are
            // stored independently, and nothing here derives one from the other or checks that
            // they agree.
            AttemptOption = attempt;
            AttemptImperialOption = attemptImperial;
            // WindSpeed is text, so a sign, a decimal separator or an empty string passes through
            // untouched. Any numeric check belongs to the caller.
            WindSpeedOption = windSpeed;
            // WindyNoRecord is a nullable bool inside an Option, so it has three states beyond
            // "absent": true, false and explicitly null.
            WindyNoRecordOption = windyNoRecord;
            FootBeforeBoardOption = footBeforeBoard;
            HopOption = hop;
            StepOption = step;
            JumpOption = jump;
            RunwaySpeedOption = runwaySpeed;
            // RelatedRankings is a reference to a CombinedResultRelatedRankings object, and the
            // same instance is shared with the caller. Changing that object later also changes
            // what this round reports.
            RelatedRankingsOption = relatedRankings;
            // The rank fields are strings, not numbers, so sorting them as text puts "10" before
            // "2". Parse them before ordering.
            RankAfterRoundOption = rankAfterRound;
            // Tie flags refer to a neighbouring entry in a list this class does not hold.
            // TieRankAfterRound and TieRankAfterAttempt look at the element below, while
            // TieRankBeforeAttempt looks at the element above. The flag only means something next
            // to the list it came with.
            TieRankAfterRoundOption = tieRankAfterRound;
            // DisplayOrderAfterRound is a separate integer from RankAfterRound. Tied athletes can
            // share a rank, so the display order, not the rank, gives the list position.
            DisplayOrderAfterRoundOption = displayOrderAfterRound;
            // The before and after values come as pairs describing the state either side of this
            // attempt. Each side is stored on its own, and an after value may arrive while its
            // before value is still absent.
            ResultBeforeAttemptOption = resultBeforeAttempt;
            ResultAfterAttemptOption = resultAfterAttempt;
            RankBeforeAttemptOption = rankBeforeAttempt;
            TieRankBeforeAttemptOption = tieRankBeforeAttempt;
            RankAfterAttemptOption = rankAfterAttempt;
            TieRankAfterAttemptOption = tieRankAfterAttempt;
            // Record flag strings combine letter indicators, and any indicator may be missing
            // because it does not apply or has not been sent yet. A missing letter therefore does
            // not prove the record or best was not set.
            RecordFlagsAttemptOption = recordFlagsAttempt;
            RecordFlagsRoundOption = recordFlagsRound;
            RecordFlagsAfterAttemptOption = recordFlagsAfterAttempt;
            RecordFlagsBeforeAttemptOption = recordFlagsBeforeAttempt;
            // The best-round fields are nullable ints giving a round number, with separate values
            // for all winds and for legal wind only. The two pairs can differ, for example when
            // the longest mark was wind-assisted.
            BestRoundBeforeAttemptOption = bestRoundBeforeAttempt;
            BestRoundAfterAttemptOption = bestRoundAfterAttempt;
            BestRoundBeforeAttemptLegalWindOption = bestRoundBeforeAttemptLegalWind;
            BestRoundAfterAttemptLegalWindOption = bestRoundAfterAttemptLegalWind;
            // Timestamps are kept as strings of UTC milliseconds. Turning one into a date means
            // parsing it as a long and treating it as an offset from the Unix epoch. Nothing here
            // checks that EndTimestamp comes after StartTimestamp.
            StartTimestampOption = startTimestamp;
            EndTimestampOption = endTimestamp;
        }

        /// <summary>
        /// Backing field for <see cref="Round" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> RoundOption { get; private set; }

        /// <summary>
        /// round
        /// </summary>
        [JsonPropertyName("round")]
        public int? Round { get { return (int?) RoundOption; } set { RoundOption = new Option<int?>(value); } }


        /// <summary>
        /// Backing field for <see cref="Attempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> AttemptOption { get; private set; }

        /// <summary>
        /// valid metric attempt
        /// </summary>
        [JsonPropertyName("attempt")]
        public string Attempt { get { return (string) AttemptOption; } set { AttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="AttemptImperial" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> AttemptImperialOption { get; private set; }

        /// <summary>
        /// valid non-metric attempt
        /// </summary>
        [JsonPropertyName("attemptImperial")]
        public string AttemptImperial { get { return (string) AttemptImperialOption; } set { AttemptImperialOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="WindSpeed" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WindSpeedOption { get; private set; }

        /// <summary>
        /// windSpeed
        /// </summary>
        [JsonPropertyName("windSpeed")]
        public string WindSpeed { get { return (string) WindSpeedOption; } set { WindSpeedOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="WindyNoRecord" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> WindyNoRecordOption { get; private set; }

        /// <summary>
        /// windyNoRecord
        /// </summary>
        [JsonPropertyName("windyNoRecord")]
        public bool? WindyNoRecord { get { return (bool?) WindyNoRecordOption; } set { WindyNoRecordOption = new Option<bool?>(value); } }


        /// <summary>
        /// Backing field for <see cref="FootBeforeBoard" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> FootBeforeBoardOption { get; private set; }

        /// <summary>
        /// footBeforeBoard
        /// </summary>
        [JsonPropertyName("footBeforeBoard")]
        public string FootBeforeBoard { get { return (string) FootBeforeBoardOption; } set { FootBeforeBoardOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="Hop" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> HopOption { get; private set; }

        /// <summary>
        /// hop
        /// </summary>
        [JsonPropertyName("hop")]
        public string Hop { get { return (string) HopOption; } set { HopOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="Step" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StepOption { get; private set; }

        /// <summary>
        /// step
        /// </summary>
        [JsonPropertyName("step")]
        public string Step { get { return (string) StepOption; } set { StepOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="Jump" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> JumpOption { get; private set; }

        /// <summary>
        /// jump
        /// </summary>
        [JsonPropertyName("jump")]
        public string Jump { get { return (string) JumpOption; } set { JumpOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="RunwaySpeed" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RunwaySpeedOption { get; private set; }

        /// <summary>
        /// runwaySpeed
        /// </summary>
        [JsonPropertyName("runwaySpeed")]
        public string RunwaySpeed { get { return (string) RunwaySpeedOption; } set { RunwaySpeedOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="RelatedRankings" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CombinedResultRelatedRankings> RelatedRankingsOption { get; private set; }

        /// <summary>
        /// identifies the related rankings marks.  A 4 in the second position refers to the 4xWind_4xFoul rankings.  
        /// </summary>
        [JsonPropertyName("relatedRankings")]
        public CombinedResultRelatedRankings RelatedRankings { get { return (CombinedResultRelatedRankings) RelatedRankingsOption; } set { RelatedRankingsOption = new Option<CombinedResultRelatedRankings>(value); } }


        /// <summary>
        /// Backing field for <see cref="RankAfterRound" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankAfterRoundOption { get; private set; }

        /// <summary>
        /// rankAfterRound
        /// </summary>
        [JsonPropertyName("rankAfterRound")]
        public string RankAfterRound { get { return (string) RankAfterRoundOption; } set { RankAfterRoundOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="TieRankAfterRound" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> TieRankAfterRoundOption { get; private set; }

        /// <summary>
        /// indicates whether the rankAfterRound entry is the same as the element below
        /// </summary>
        [JsonPropertyName("tieRankAfterRound")]
        public bool? TieRankAfterRound { get { return (bool?) TieRankAfterRoundOption; } set { TieRankAfterRoundOption = new Option<bool?>(value); } }


        /// <summary>
        /// Backing field for <see cref="DisplayOrderAfterRound" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> DisplayOrderAfterRoundOption { get; private set; }

        /// <summary>
        /// after round display order.
        /// </summary>
        [JsonPropertyName("displayOrderAfterRound")]
        public int? DisplayOrderAfterRound { get { return (int?) DisplayOrderAfterRoundOption; } set { DisplayOrderAfterRoundOption = new Option<int?>(value); } }


        /// <summary>
        /// Backing field for <see cref="ResultBeforeAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultBeforeAttemptOption { get; private set; }

        /// <summary>
        /// before attempt result
        /// </summary>
        [JsonPropertyName("resultBeforeAttempt")]
        public string ResultBeforeAttempt { get { return (string) ResultBeforeAttemptOption; } set { ResultBeforeAttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="ResultAfterAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultAfterAttemptOption { get; private set; }

        /// <summary>
        /// after attempt result
        /// </summary>
        [JsonPropertyName("resultAfterAttempt")]
        public string ResultAfterAttempt { get { return (string) ResultAfterAttemptOption; } set { ResultAfterAttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="RankBeforeAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankBeforeAttemptOption { get; private set; }

        /// <summary>
        /// rankBeforeAttempt
        /// </summary>
        [JsonPropertyName("rankBeforeAttempt")]
        public string RankBeforeAttempt { get { return (string) RankBeforeAttemptOption; } set { RankBeforeAttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="TieRankBeforeAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> TieRankBeforeAttemptOption { get; private set; }

        /// <summary>
        /// indicates whether the rankBeforeAttempt entry is the same as the element above
        /// </summary>
        [JsonPropertyName("tieRankBeforeAttempt")]
        public bool? TieRankBeforeAttempt { get { return (bool?) TieRankBeforeAttemptOption; } set { TieRankBeforeAttemptOption = new Option<bool?>(value); } }


        /// <summary>
        /// Backing field for <see cref="RankAfterAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankAfterAttemptOption { get; private set; }

        /// <summary>
        /// rankAfterAttempt
        /// </summary>
        [JsonPropertyName("rankAfterAttempt")]
        public string RankAfterAttempt { get { return (string) RankAfterAttemptOption; } set { RankAfterAttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="TieRankAfterAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> TieRankAfterAttemptOption { get; private set; }

        /// <summary>
        /// indicates whether the rankAfterAttempt entry is the same as the element below
        /// </summary>
        [JsonPropertyName("tieRankAfterAttempt")]
        public bool? TieRankAfterAttempt { get { return (bool?) TieRankAfterAttemptOption; } set { TieRankAfterAttemptOption = new Option<bool?>(value); } }


        /// <summary>
        /// Backing field for <see cref="RecordFlagsAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RecordFlagsAttemptOption { get; private set; }

        /// <summary>
        /// Combination of 4 available indicators for attempt (Foul, Ranked under same conditions, result Relevant for WR/AR/CR/MR record, AthletePersonalBest). Any of the indicators can be missing if it does not apply or has not yet been transmitted.        
        /// </summary>
        [JsonPropertyName("recordFlagsAttempt")]
        public string RecordFlagsAttempt { get { return (string) RecordFlagsAttemptOption; } set { RecordFlagsAttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="RecordFlagsRound" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RecordFlagsRoundOption { get; private set; }

        /// <summary>
        /// Combination of 5 available indicators for round record (WR: W CR: R/C AR: R/A MR: R/M AthletePB: P NatPB: N). Any of the indicators can be missing if it has not yet been transmitted.        
        /// </summary>
        [JsonPropertyName("recordFlagsRound")]
        public string RecordFlagsRound { get { return (string) RecordFlagsRoundOption; } set { RecordFlagsRoundOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="RecordFlagsAfterAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RecordFlagsAfterAttemptOption { get; private set; }

        /// <summary>
        /// recordFlagsAfterAttempt
        /// </summary>
        [JsonPropertyName("recordFlagsAfterAttempt")]
        public string RecordFlagsAfterAttempt { get { return (string) RecordFlagsAfterAttemptOption; } set { RecordFlagsAfterAttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="RecordFlagsBeforeAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RecordFlagsBeforeAttemptOption { get; private set; }

        /// <summary>
        /// recordFlagsBeforeAttempt
        /// </summary>
        [JsonPropertyName("recordFlagsBeforeAttempt")]
        public string RecordFlagsBeforeAttempt { get { return (string) RecordFlagsBeforeAttemptOption; } set { RecordFlagsBeforeAttemptOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="BestRoundBeforeAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> BestRoundBeforeAttemptOption { get; private set; }

        /// <summary>
        /// bestRoundBeforeAttempt
        /// </summary>
        [JsonPropertyName("bestRoundBeforeAttempt")]
        public int? BestRoundBeforeAttempt { get { return (int?) BestRoundBeforeAttemptOption; } set { BestRoundBeforeAttemptOption = new Option<int?>(value); } }


        /// <summary>
        /// Backing field for <see cref="BestRoundAfterAttempt" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> BestRoundAfterAttemptOption { get; private set; }

        /// <summary>
        /// bestRoundAfterAttempt
        /// </summary>
        [JsonPropertyName("bestRoundAfterAttempt")]
        public int? BestRoundAfterAttempt { get { return (int?) BestRoundAfterAttemptOption; } set { BestRoundAfterAttemptOption = new Option<int?>(value); } }


        /// <summary>
        /// Backing field for <see cref="BestRoundBeforeAttemptLegalWind" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> BestRoundBeforeAttemptLegalWindOption { get; private set; }

        /// <summary>
        /// bestRoundBeforeAttemptLegalWind
        /// </summary>
        [JsonPropertyName("bestRoundBeforeAttemptLegalWind")]
        public int? BestRoundBeforeAttemptLegalWind { get { return (int?) BestRoundBeforeAttemptLegalWindOption; } set { BestRoundBeforeAttemptLegalWindOption = new Option<int?>(value); } }


        /// <summary>
        /// Backing field for <see cref="BestRoundAfterAttemptLegalWind" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> BestRoundAfterAttemptLegalWindOption { get; private set; }

        /// <summary>
        /// bestRoundAfterAttemptLegalWind
        /// </summary>
        [JsonPropertyName("bestRoundAfterAttemptLegalWind")]
        public int? BestRoundAfterAttemptLegalWind { get { return (int?) BestRoundAfterAttemptLegalWindOption; } set { BestRoundAfterAttemptLegalWindOption = new Option<int?>(value); } }


        /// <summary>
        /// Backing field for <see cref="StartTimestamp" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StartTimestampOption { get; private set; }

        /// <summary>
        /// Timestamp of good lift start/UTC in millisecs
        /// </summary>
        [JsonPropertyName("startTimestamp")]
        public string StartTimestamp { get { return (string) StartTimestampOption; } set { StartTimestampOption = new Option<string>(value); } }


        /// <summary>
        /// Backing field for <see cref="EndTimestamp" />
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> EndTimestampOption { get; private set; }

        /// <summary>
        /// Timestamp of attempt end (lift result completed)/UTC in millisecs
        /// </summary>
        [JsonPropertyName("endTimestamp")]
        public string EndTimestamp { get { return (string) EndTimestampOption; } set { EndTimestampOption = new Option<string>(value); } }


        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
          // Builds a multi-line dump, one field per line, in the same order as the constructor
          // parameters. Adding a field means adding a line here too, or it will not show up in
          // logs.
          var sb = new StringBuilder();
          // Lines end in "\n" rather than Environment.NewLine, so the output looks the same on
          // every platform.
          sb.Append("class ThrowLongRound {\n");
          // StringBuilder.Append on a null nullable value or a null string appends nothing. A
          // missing value and a value sent as null therefore both print as an empty label such as
          // "Round: ", and this output cannot tell them apart.
          sb.Append("  Round: ").Append(Round).Append("\n");
          sb.Append("  Attempt: ").Append(Attempt).Append("\n");
          sb.Append("  AttemptImperial: ").Append(AttemptImperial).Append("\n");
          sb.Append("  WindSpeed: ").Append(WindSpeed).Append("\n");
          // Nullable bools print as True or False in .NET's capitalisation, not the lowercase form
          // used in JSON.
          sb.Append("  WindyNoRecord: ").Append(WindyNoRecord).Append("\n");
          sb.Append("  FootBeforeBoard: ").Append(FootBeforeBoard).Append("\n");
          sb.Append("  Hop: ").Append(Hop).Append("\n");
          sb.Append("  Step: ").Append(Step).Append("\n");
          sb.Append("  Jump: ").Append(Jump).Append("\n");
          sb.Append("  RunwaySpeed: ").Append(RunwaySpeed).Append("\n");
          // RelatedRankings is appended through its own ToString, so its text is nested inside
          // this dump as that type formats it.
          sb.Append("  RelatedRankings: ").Append(RelatedRankings).Append("\n");
          sb.Append("  RankAfterRound: ").Append(RankAfterRound).Append("\n");
          sb.Append("  TieRankAfterRound: ").Append(TieRankAfterRound).Append("\n");
          sb.Append("  DisplayOrderAfterRound: ").Append(DisplayOrderAfterRound).Append("\n");
          sb.Append("  ResultBeforeAttempt: ").Append(ResultBeforeAttempt).Append("\n");
          sb.Append("  ResultAfterAttempt: ").Append(ResultAfterAttempt).Append("\n");
          sb.Append("  RankBeforeAttempt: ").Append(RankBeforeAttempt).Append("\n");
          sb.Append("  TieRankBeforeAttempt: ").Append(TieRankBeforeAttempt).Append("\n");
          sb.Append("  RankAfterAttempt: ").Append(RankAfterAttempt).Append("\n");
          sb.Append("  TieRankAfterAttempt: ").Append(TieRankAfterAttempt).Append("\n");
          sb.Append("  RecordFlagsAttempt: ").Append(RecordFlagsAttempt).Append("\n");
          sb.Append("  RecordFlagsRound: ").Append(RecordFlagsRound).Append("\n");
          sb.Append("  RecordFlagsAfterAttempt: ").Append(RecordFlagsAfterAttempt).Append("\n");
          sb.Append("  RecordFlagsBeforeAttempt: ").Append(RecordFlagsBeforeAttempt).Append("\n");
          sb.Append("  BestRoundBeforeAttempt: ").Append(BestRoundBeforeAttempt).Append("\n");
          sb.Append("  BestRoundAfterAttempt: ").Append(BestRoundAfterAttempt).Append("\n");
          sb.Append("  BestRoundBeforeAttemptLegalWind: ").Append(BestRoundBeforeAttemptLegalWind).Append("\n");
          sb.Append("  BestRoundAfterAttemptLegalWind: ").Append(BestRoundAfterAttemptLegalWind).Append("\n");
          sb.Append("  StartTimestamp: ").Append(StartTimestamp).Append("\n");
          sb.Append("  EndTimestamp: ").Append(EndTimestamp).Append("\n");
          // The closing brace and trailing newline make several dumps printed one after another
          // easy to tell apart.
          sb.Append("}\n");
          return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Validation always succeeds with no results. No range, format or consistency rule is
            // enforced for any field, so callers must not take a successful validation as proof
            // that marks, ranks or timestamps are well formed.
            yield break;
        }
    }
}
