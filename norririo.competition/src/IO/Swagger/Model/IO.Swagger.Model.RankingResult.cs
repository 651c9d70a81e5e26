/*
 * Holds a single ranking entry as a serializable data object: participant and organization
 * identifiers, bib and class strings, guide participant ids, rank fields, a medal, result and mark
 * strings, a move count, and two string-keyed dictionaries. The constructor fills all eighteen
 * properties. ToJson writes indented JSON through Newtonsoft.Json under the DataMember names, and
 * ToString gives a labelled text dump. Equals and GetHashCode cover the same properties in the
 * same order. Lists and dictionaries are compared and hashed through their contents in enumeration
 * order, which keeps the two consistent.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model {
    /// <summary>
    /// With DataContract on the class, only DataMember properties are serialized, under their Name
    /// values. EmitDefaultValue=false drops null references and the two enum properties when they
    /// hold their default. The nullable ints and bools are dropped only when null, so a RankOrder
    /// of 0 or a RankIsEqual of false still appears in the JSON.
    /// </summary>
    [DataContract]
    public class RankingResult : IEquatable<RankingResult>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RankingResult" /> class.
        /// </summary>
        /// <param name="participantId">ParticipantId.</param>
        /// <param name="participantType">ParticipantType (required).</param>
        /// <param name="organizationId">OrganizationId.</param>
        /// <param name="bib">Bib.</param>
        /// <param name="sportClass">SportClass.</param>
        /// <param name="guideParticipantIds">GuideParticipantIds.</param>
        /// <param name="rank">Rank.</param>
        /// <param name="rankIsEqual">RankIsEqual.</param>
        /// <param name="rankOrder">RankOrder.</param>
        /// <param name="otherRankOrder">OtherRankOrder.</param>
        /// <param name="medal">Medal.</param>
        /// <param name="result">Result.</param>
        /// <param name="irm">Irm.</param>
        /// <param name="diff">Diff.</param>
        /// <param name="qualificationMark">QualificationMark.</param>
        /// <param name="potentialQualificationMark">PotentialQualificationMark.</param>
        /// <param name="move">Move.</param>
        /// <param name="details">Details.</param>
        public RankingResult(string participantId = null, ParticipantType participantType = default(ParticipantType), string organizationId = null, string bib = null, string sportClass = null, List<string> guideParticipantIds = null, string rank = null, bool? rankIsEqual = null, int? rankOrder = null, Dictionary<string, int?> otherRankOrder = null, MedalType medal = default(MedalType), string result = null, string irm = null, string diff = null, string qualificationMark = null, string potentialQualificationMark = null, int? move = null, Dictionary<string, string> details = null)
        {
            // Arguments are stored as given, without checks. ParticipantType is documented as
            // required yet defaults to the enum's default value, which EmitDefaultValue=false then
            // leaves out of the JSON.
            this.ParticipantId = participantId;
            this.ParticipantType = participantType;
            this.OrganizationId = organizationId;
            this.Bib = bib;
            this.SportClass = sportClass;
            // The list and both dictionaries are kept by reference, not copied, so later changes
            // by the caller also change this object's Equals and GetHashCode results.
            this.GuideParticipantIds = guideParticipantIds;
            this.Rank = rank;
            this.RankIsEqual = rankIsEqual;
            this.RankOrder = rankOrder;
            // OtherRankOrder maps strings to nullable ints, so an entry may be present with a null
            // value; both Equals and GetHashCode handle such entries without throwing.
            this.OtherRankOrder = otherRankOrder;
            this.Medal = medal;
            this.Result = result;
            this.Irm = irm;
            this.Diff = diff;
            this.QualificationMark = qualificationMark;
            this.PotentialQualificationMark = potentialQualificationMark;
            this.Move = move;
            this.Details = details;
        }
        
        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>
        [DataMember(Name="participantId", EmitDefaultValue=false)]
        public string ParticipantId { get; set; }

        /// <summary>
        /// Gets or Sets ParticipantType
        /// </summary>
        [DataMember(Name="participantType", EmitDefaultValue=false)]
        public ParticipantType ParticipantType { get; set; }

        /// <summary>
        /// Gets or Sets OrganizationId
        /// </summary>
        [DataMember(Name="organizationId", EmitDefaultValue=false)]
        public string OrganizationId { get; set; }

        /// <summary>
        /// Gets or Sets Bib
        /// </summary>
        [DataMember(Name="bib", EmitDefaultValue=false)]
        public string Bib { get; set; }

        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>
        [DataMember(Name="sportClass", EmitDefaultValue=false)]
        public string SportClass { get; set; }

        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>
        [DataMember(Name="guideParticipantIds", EmitDefaultValue=false)]
        public List<string> GuideParticipantIds { get; set; }

        /// <summary>
        /// Gets or Sets Rank
        /// </summary>
        [DataMember(Name="rank", EmitDefaultValue=false)]
        public string Rank { get; set; }

        /// <summary>
        /// Gets or Sets RankIsEqual
        /// </summary>
        [DataMember(Name="rankIsEqual", EmitDefaultValue=false)]
        public bool? RankIsEqual { get; set; }

        /// <summary>
        /// Gets or Sets RankOrder
        /// </summary>
        [DataMember(Name="rankOrder", EmitDefaultValue=false)]
        public int? RankOrder { get; set; }

        /// <summary>
        /// Gets or Sets OtherRankOrder
        /// </summary>
        [DataMember(Name="otherRankOrder", EmitDefaultValue=false)]
        public Dictionary<string, int?> OtherRankOrder { get; set; }

        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [DataMember(Name="medal", EmitDefaultValue=false)]
        public MedalType Medal { get; set; }

        /// <summary>
        /// Gets or Sets Result
        /// </summary>
        [DataMember(Name="result", EmitDefaultValue=false)]
        public string Result { get; set; }

        /// <summary>
        /// Gets or Sets Irm
        /// </summary>
        [DataMember(Name="irm", EmitDefaultValue=false)]
        public string Irm { get; set; }

        /// <summary>
        /// Gets or Sets Diff
        /// </summary>
        [DataMember(Name="diff", EmitDefaultValue=false)]
        public string Diff { get; set; }

        /// <summary>
        /// Gets or Sets QualificationMark
        /// </summary>
        [DataMember(Name="qualificationMark", EmitDefaultValue=false)]
        public string QualificationMark { get; set; }

        /// <summary>
        /// Gets or Sets PotentialQualificationMark
        /// </summary>
        [DataMember(Name="potentialQualificationMark", EmitDefaultValue=false)]
        public string PotentialQualificationMark { get; set; }

        /// <summary>
        /// Gets or Sets Move
        /// </summary>
        [DataMember(Name="move", EmitDefaultValue=false)]
        public int? Move { get; set; }

        /// <summary>
        /// Gets or Sets Details
        /// </summary>
        [DataMember(Name="details", EmitDefaultValue=false)]
        public Dictionary<string, string> Details { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // One labelled line is written per property. Null values leave the label empty, and
            // nullable values print their number or flag when set. The list and dictionaries go
            // through their own ToString rather than being written element by element.
            var sb = new StringBuilder();
            sb.Append("class RankingResult {\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  ParticipantType: ").Append(ParticipantType).Append("\n");
            sb.Append("  OrganizationId: ").Append(OrganizationId).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  Rank: ").Append(Rank).Append("\n");
            sb.Append("  RankIsEqual: ").Append(RankIsEqual).Append("\n");
            sb.Append("  RankOrder: ").Append(RankOrder).Append("\n");
            sb.Append("  OtherRankOrder: ").Append(OtherRankOrder).Append("\n");
            sb.Append("  Medal: ").Append(Medal).Append("\n");
            sb.Append("  Result: ").Append(Result).Append("\n");
            sb.Append("  Irm: ").Append(Irm).Append("\n");
            sb.Append("  Diff: ").Append(Diff).Append("\n");
            sb.Append("  QualificationMark: ").Append(QualificationMark).Append("\n");
            sb.Append("  PotentialQualificationMark: ").Append(PotentialQualificationMark).Append("\n");
            sb.Append("  Move: ").Append(Move).Append("\n");
            sb.Append("  Details: ").Append(Details).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Indented formatting adds layout only; members and names follow the DataContract
            // attributes, and the dictionaries become JSON objects keyed by their string keys.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null argument, or an object of another type, becomes null through as, and the
            // typed overload answers that with false.
            return this.Equals(input as RankingResult);
        }

        /// <summary>
        /// Returns true if RankingResult instances are equal
        /// </summary>
        /// <param name="input">Instance of RankingResult to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RankingResult input)
        {
            // Returning false for null here also guards the reads of input's properties below.
            if (input == null)
                return false;

            // Each clause passes when == holds, including both sides null, or when this side is
            // non-null and its Equals accepts the other. For the strings, enums and nullable ints
            // and bools, == already compares values, so a RankOrder of 3 against 3 passes at once,
            // while null against 3 fails both branches. The collections need both sides non-null
            // and use SequenceEqual. For the dictionaries this compares key-value pairs in the
            // order each dictionary enumerates them, so the same entries enumerated in a different
            // order do not count as equal.
            return 
                (
                    this.ParticipantId == input.ParticipantId ||
                    (this.ParticipantId != null &&
                    this.ParticipantId.Equals(input.ParticipantId))
                ) && 
                (
                    this.ParticipantType == input.ParticipantType ||
                    this.ParticipantType.Equals(input.ParticipantType)
                ) && 
                (
                    this.OrganizationId == input.OrganizationId ||
                    (this.OrganizationId != null &&
                    this.OrganizationId.Equals(input.OrganizationId))
                ) && 
                (
                    this.Bib == input.Bib ||
                    (this.Bib != null &&
                    this.Bib.Equals(input.Bib))
                ) && 
                (
                    this.SportClass == input.SportClass ||
                    (this.SportClass != null &&
                    this.SportClass.Equals(input.SportClass))
                ) && 
                (
                    this.GuideParticipantIds == input.GuideParticipantIds ||
                    this.GuideParticipantIds != null &&
                    input.GuideParticipantIds != null &&
                    this.GuideParticipantIds.SequenceEqual(input.GuideParticipantIds)
                ) && 
                (
                    this.Rank == input.Rank ||
                    (this.Rank != null &&
                    this.Rank.Equals(input.Rank))
                ) && 
                (
                    this.RankIsEqual == input.RankIsEqual ||
                    (this.RankIsEqual != null &&
                    this.RankIsEqual.Equals(input.RankIsEqual))
                ) && 
                (
                    this.RankOrder == input.RankOrder ||
                    (this.RankOrder != null &&
                    this.RankOrder.Equals(input.RankOrder))
                ) && 
                (
                    this.OtherRankOrder == input.OtherRankOrder ||
                    this.OtherRankOrder != null &&
                    input.OtherRankOrder != null &&
                    this.OtherRankOrder.SequenceEqual(input.OtherRankOrder)
                ) && 
                (
                    this.Medal == input.Medal ||
                    this.Medal.Equals(input.Medal)
                ) && 
                (
                    this.Result == input.Result ||
                    (this.Result != null &&
                    this.Result.Equals(input.Result))
                ) && 
                (
                    this.Irm == input.Irm ||
                    (this.Irm != null &&
                    this.Irm.Equals(input.Irm))
                ) && 
                (
                    this.Diff == input.Diff ||
                    (this.Diff != null &&
                    this.Diff.Equals(input.Diff))
                ) && 
                (
                    this.QualificationMark == input.QualificationMark ||
                    (this.QualificationMark != null &&
                    this.QualificationMark.Equals(input.QualificationMark))
                ) && 
                (
                    this.PotentialQualificationMark == input.PotentialQualificationMark ||
                    (this.PotentialQualificationMark != null &&
                    this.PotentialQualificationMark.Equals(input.PotentialQualificationMark))
                ) && 
                (
                    this.Move == input.Move ||
                    (this.Move != null &&
                    this.Move.Equals(input.Move))
                ) && 
                (
                    this.Details == input.Details ||
                    this.Details != null &&
                    input.Details != null &&
                    this.Details.SequenceEqual(input.Details)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Every present property is folded in as hashCode * 59 + its hash, starting from 41.
            // With eighteen properties the value passes int.MaxValue after about five steps, so
            // unchecked is what lets it wrap instead of throwing under a checked build.
            unchecked // Overflow is fine, just wrap
            {
                int hashCode = 41;
                // Null properties are skipped rather than counted as zero. With a null
                // ParticipantId, the ParticipantType step starts from 41 and gives 2419 plus the
                // enum's hash.
                if (this.ParticipantId != null)
                    hashCode = hashCode * 59 + this.ParticipantId.GetHashCode();
                // ParticipantType and Medal are enums, so they are always folded in, as Equals
                // always compares them.
                hashCode = hashCode * 59 + this.ParticipantType.GetHashCode();
                if (this.OrganizationId != null)
                    hashCode = hashCode * 59 + this.OrganizationId.GetHashCode();
                if (this.Bib != null)
                    hashCode = hashCode * 59 + this.Bib.GetHashCode();
                if (this.SportClass != null)
                    hashCode = hashCode * 59 + this.SportClass.GetHashCode();
                // This fold starts from 0 rather than 41, and null elements add 0. An empty list
                // therefore still multiplies the running value by 59, while a null list leaves it
                // alone: with 2419 beforehand, an empty list gives 142721 and a null list keeps
                // 2419.
                if (this.GuideParticipantIds != null)
                    hashCode = hashCode * 59 + this.GuideParticipantIds.Aggregate(0, (h, s) => h * 59 + (s == null ? 0 : s.GetHashCode()));
                if (this.Rank != null)
                    hashCode = hashCode * 59 + this.Rank.GetHashCode();
                // The != null tests on the nullable properties check HasValue, and Nullable's
                // GetHashCode returns the hash of the held value.
                if (this.RankIsEqual != null)
                    hashCode = hashCode * 59 + this.RankIsEqual.GetHashCode();
                if (this.RankOrder != null)
                    hashCode = hashCode * 59 + this.RankOrder.GetHashCode();
                // Each pair folds in its key and then its value, in enumeration order, matching
                // the pairwise SequenceEqual in Equals. A Nullable with no value hashes to 0, so
                // null entries do not throw, and Dictionary keys cannot be null. For one pair with
                // key hash k and value 5, the fold gives (0 * 59 + k) * 59 + 5 = 59k + 5.
                if (this.OtherRankOrder != null)
                    hashCode = hashCode * 59 + this.OtherRankOrder.Aggregate(0, (h, p) => (h * 59 + p.Key.GetHashCode()) * 59 + p.Value.GetHashCode());
                // Medal is folded in unconditionally, like ParticipantType above.
                hashCode = hashCode * 59 + this.Medal.GetHashCode();
                if (this.Result != null)
                    hashCode = hashCode * 59 + this.Result.GetHashCode();
                if (this.Irm != null)
                    hashCode = hashCode * 59 + this.Irm.GetHashCode();
                if (this.Diff != null)
                    hashCode = hashCode * 59 + this.Diff.GetHashCode();
                if (this.QualificationMark != null)
                    hashCode = hashCode * 59 + this.QualificationMark.GetHashCode();
                if (this.PotentialQualificationMark != null)
                    hashCode = hashCode * 59 + this.PotentialQualificationMark.GetHashCode();
                if (this.Move != null)
                    hashCode = hashCode * 59 + this.Move.GetHashCode();
                // Details uses the same pair scheme as OtherRankOrder, but its values are strings,
                // so a null value is mapped to 0 explicitly instead of calling GetHashCode on it.
                if (this.Details != null)
                    hashCode = hashCode * 59 + this.Details.Aggregate(0, (h, p) => (h * 59 + p.Key.GetHashCode()) * 59 + (p.Value == null ? 0 : p.Value.GetHashCode()));
                // All inputs are settable, so changing a property while the object sits in a
                // HashSet or serves as a Dictionary key strands it under its old hash.
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // The iterator yields nothing, so IValidatableObject validation finds no errors for
            // this type, whatever the property values, including a default ParticipantType.
            yield break;
        }
    }
}
