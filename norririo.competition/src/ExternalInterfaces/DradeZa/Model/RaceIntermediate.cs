/*
 * Holds one intermediate result of a race as it is read from or written to JSON: a required rank
 * plus fifteen optional fields. Among the optional fields are timing strings, rank and move
 * numbers, flags, a member id and a list of RaceMember. Each optional field lives in an Option
 * backing property, and its public property reads through that Option and replaces it with a new
 * one on every assignment, so the Option records whether the field was given as well as its value.
 * RaceIntermediateJsonConverter builds instances through the full constructor when reading. When
 * writing, it checks the IsSet of each Option and leaves out every field whose Option is not set.
 * Validation through IValidatableObject adds no checks of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Rank is the only property kept as a plain string rather than behind an Option. This matches
    /// the converter, which requires rank when reading and throws on a null Rank before writing
    /// anything.
    /// </summary>
    public class RaceIntermediate : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RaceIntermediate" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        public RaceIntermediate(string rank, Option<int?> number = default, Option<RaceIntermediateType?> type = default, Option<bool?> rankIsEqual = default, Option<int?> rankOrder = default, Option<string> time = default, Option<string> points = default, Option<string> lapTime = default, Option<string> lapTimeOfficial = default, Option<string> diff = default, Option<int?> move = default, Option<int?> moveOfficial = default, Option<bool?> isPhoto = default, Option<bool?> isUnconfirmed = default, Option<string> memberId = default, Option<List<RaceMember>> raceMembers = default)
        {
            Rank = rank;
            // Each optional argument defaults to an unset Option, so leaving it out keeps that
            // field out of the JSON the converter writes. Passing an Option that holds null keeps
            // an explicit null for the fields whose writer has a null branch.
            NumberOption = number;
            TypeOption = type;
            RankIsEqualOption = rankIsEqual;
            RankOrderOption = rankOrder;
            TimeOption = time;
            PointsOption = points;
            LapTimeOption = lapTime;
            LapTimeOfficialOption = lapTimeOfficial;
            DiffOption = diff;
            MoveOption = move;
            MoveOfficialOption = moveOfficial;
            IsPhotoOption = isPhoto;
            IsUnconfirmedOption = isUnconfirmed;
            MemberIdOption = memberId;
            RaceMembersOption = raceMembers;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RaceIntermediate" /> class.
        /// </summary>
        public RaceIntermediate()
        {
        }

        /// <summary>
        /// Backing store for Type. It is excluded from JSON and hidden from editors, and its
        /// private setter means only the constructor and the Type setter replace it. Type itself
        /// returns it through Option's conversion to the value type. The same pairing repeats for
        /// every optional field below.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RaceIntermediateType?> TypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [JsonPropertyName("type")]
        public RaceIntermediateType? Type { get { return this.TypeOption; } set { this.TypeOption = new Option<RaceIntermediateType?>(value); } }

        /// <summary>
        /// Gets or Sets Rank
        /// </summary>
        [JsonPropertyName("rank")]
        public string Rank { get; set; }

        /// <summary>
        /// For Number, as for RankIsEqual and RankOrder, the converter never reads a null into a
        /// set Option: a JSON null leaves it unset, as if the property were absent.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NumberOption { get; private set; }

        /// <summary>
        /// Gets or Sets Number
        /// </summary>
        [JsonPropertyName("number")]
        public int? Number { get { return this.NumberOption; } set { this.NumberOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> RankIsEqualOption { get; private set; }

        /// <summary>
        /// Gets or Sets RankIsEqual
        /// </summary>
        [JsonPropertyName("rankIsEqual")]
        public bool? RankIsEqual { get { return this.RankIsEqualOption; } set { this.RankIsEqualOption = new Option<bool?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> RankOrderOption { get; private set; }

        /// <summary>
        /// Gets or Sets RankOrder
        /// </summary>
        [JsonPropertyName("rankOrder")]
        public int? RankOrder { get { return this.RankOrderOption; } set { this.RankOrderOption = new Option<int?>(value); } }

        /// <summary>
        /// String fields such as Time keep three states through the converter: unset (omitted from
        /// output), set to null (written as JSON null), and set to text.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> TimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets Time
        /// </summary>
        [JsonPropertyName("time")]
        public string Time { get { return this.TimeOption; } set { this.TimeOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PointsOption { get; private set; }

        /// <summary>
        /// Gets or Sets Points
        /// </summary>
        [JsonPropertyName("points")]
        public string Points { get { return this.PointsOption; } set { this.PointsOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LapTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets LapTime
        /// </summary>
        [JsonPropertyName("lapTime")]
        public string LapTime { get { return this.LapTimeOption; } set { this.LapTimeOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LapTimeOfficialOption { get; private set; }

        /// <summary>
        /// Gets or Sets LapTimeOfficial
        /// </summary>
        [JsonPropertyName("lapTimeOfficial")]
        public string LapTimeOfficial { get { return this.LapTimeOfficialOption; } set { this.LapTimeOfficialOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DiffOption { get; private set; }

        /// <summary>
        /// Gets or Sets Diff
        /// </summary>
        [JsonPropertyName("diff")]
        public string Diff { get { return this.DiffOption; } set { this.DiffOption = new Option<string>(value); } }

        /// <summary>
        /// Move and MoveOfficial are written as null when set to null in code, but reading a JSON
        /// null leaves them unset. A null therefore does not survive a write followed by a read:
        /// the second write omits the field.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> MoveOption { get; private set; }

        /// <summary>
        /// Gets or Sets Move
        /// </summary>
        [JsonPropertyName("move")]
        public int? Move { get { return this.MoveOption; } set { this.MoveOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> MoveOfficialOption { get; private set; }

        /// <summary>
        /// Gets or Sets MoveOfficial
        /// </summary>
        [JsonPropertyName("moveOfficial")]
        public int? MoveOfficial { get { return this.MoveOfficialOption; } set { this.MoveOfficialOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsPhotoOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsPhoto
        /// </summary>
        [JsonPropertyName("isPhoto")]
        public bool? IsPhoto { get { return this.IsPhotoOption; } set { this.IsPhotoOption = new Option<bool?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsUnconfirmedOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsUnconfirmed
        /// </summary>
        [JsonPropertyName("isUnconfirmed")]
        public bool? IsUnconfirmed { get { return this.IsUnconfirmedOption; } set { this.IsUnconfirmedOption = new Option<bool?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> MemberIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets MemberId
        /// </summary>
        [JsonPropertyName("memberId")]
        public string MemberId { get { return this.MemberIdOption; } set { this.MemberIdOption = new Option<string>(value); } }

        /// <summary>
        /// The converter hands this list to the serializer with its own options in both directions,
        /// and a JSON null for raceMembers leaves this Option unset.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RaceMember>> RaceMembersOption { get; private set; }

        /// <summary>
        /// Gets or Sets RaceMembers
        /// </summary>
        [JsonPropertyName("raceMembers")]
        public List<RaceMember> RaceMembers { get { return this.RaceMembersOption; } set { this.RaceMembersOption = new Option<List<RaceMember>>(value); } }


        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line dump with one "Name: value" line per property, reading through
            // the public getters. A null value prints nothing after the colon.
            StringBuilder sb = new StringBuilder();
            sb.Append("class RaceIntermediate {\n");
            sb.Append("  Rank: ").Append(Rank).Append("\n");
            sb.Append("  Number: ").Append(Number).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  RankIsEqual: ").Append(RankIsEqual).Append("\n");
            sb.Append("  RankOrder: ").Append(RankOrder).Append("\n");
            sb.Append("  Time: ").Append(Time).Append("\n");
            sb.Append("  Points: ").Append(Points).Append("\n");
            sb.Append("  LapTime: ").Append(LapTime).Append("\n");
            sb.Append("  LapTimeOfficial: ").Append(LapTimeOfficial).Append("\n");
            sb.Append("  Diff: ").Append(Diff).Append("\n");
            sb.Append("  Move: ").Append(Move).Append("\n");
            sb.Append("  MoveOfficial: ").Append(MoveOfficial).Append("\n");
            sb.Append("  IsPhoto: ").Append(IsPhoto).Append("\n");
            sb.Append("  IsUnconfirmed: ").Append(IsUnconfirmed).Append("\n");
            sb.Append("  MemberId: ").Append(MemberId).Append("\n");
            // List<T>.ToString returns the type name, so this line shows the list's type rather
            // than its members.
            sb.Append("  RaceMembers: ").Append(RaceMembers).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // Yields no results, so data-annotation validation accepts the object as it stands.
            // The rank requirement is enforced only by the converter.
            yield break;
        }
    }
}
