using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Information about a round for a height event.
    /// </summary>
    [DataContract]
    public class HeightRound :  IEquatable<HeightRound>, IValidatableObject
    { 

        /// <summary>
        /// Initializes a new instance of the <see cref="HeightRound" /> class.
        /// </summary>
        /// <param name="round">round.</param>
        /// <param name="height">height.</param>
        /// <param name="attempts">attempts.</param>
        /// <param name="relatedRankings">relatedRankings.</param>
        /// <param name="rankAfterRound">Placing after round..</param>
        /// <param name="tieRankAfterRound">True, if the preceding result has the same value and therefore the resulting rank is the same..</param>
        /// <param name="displayOrderAfterRound">A proposal for a chronological order of all results after this round (including this associated result). Opposed to athlete resources, this is defined per result and not per athlete..</param>
        /// <param name="resultAfterRound">Result after this round with the following height..</param>
        /// <param name="rankBeforeAttempt">Rank before the determination in the next round..</param>
        /// <param name="tieRankBeforeAttempt">True, if the preceding result has the same value and therefore the resulting rank is the same..</param>
        /// <param name="rankAfterAttempt">Position after the attempt for the following height..</param>
        /// <param name="tieRankAfterAttempt">True, if the preceding result has the same value and therefore the resulting rank is the same..</param>
        /// <param name="recordFlagsRound">RecordId of the record broken after this round through this result..</param>
        /// <param name="recordFlagsBeforeAttempt">RecordIds of the records broken before the attempt for the following height..</param>
        /// <param name="recordFlagsAfterAttempt">RecordIds of the records broken after the attempt for the following height..</param>
        public HeightRound(int? round = null, string height = null, string attempts = null, CombinedResultRelatedRankings relatedRankings = null, string rankAfterRound = null, bool? tieRankAfterRound = null, int? displayOrderAfterRound = null, string resultAfterRound = null, List<string> rankBeforeAttempt = null, List<bool?> tieRankBeforeAttempt = null, List<string> rankAfterAttempt = null, List<bool?> tieRankAfterAttempt = null, string recordFlagsRound = null, List<string> recordFlagsBeforeAttempt = null, List<string> recordFlagsAfterAttempt = null)
        {
            // Every argument is optional. Round and display order are nullable ints and the tie
            // flags are nullable bools, so null means "not given" and stays distinct from 0 or
            // false. Height, attempts, ranks and results are kept as text exactly as passed. Lists
            // are stored as the caller's own instances, not copies.
            this.Round = round;
            this.Height = height;
            this.Attempts = attempts;
            this.RelatedRankings = relatedRankings;
            this.RankAfterRound = rankAfterRound;
            this.TieRankAfterRound = tieRankAfterRound;
            this.DisplayOrderAfterRound = displayOrderAfterRound;
            this.ResultAfterRound = resultAfterRound;
            this.RankBeforeAttempt = rankBeforeAttempt;
            this.TieRankBeforeAttempt = tieRankBeforeAttempt;
            this.RankAfterAttempt = rankAfterAttempt;
            this.TieRankAfterAttempt = tieRankAfterAttempt;
            this.RecordFlagsRound = recordFlagsRound;
            this.RecordFlagsBeforeAttempt = recordFlagsBeforeAttempt;
            this.RecordFlagsAfterAttempt = recordFlagsAfterAttempt;
        }
        
        /// <summary>
        /// Gets or Sets Round
        /// </summary>
        [DataMember(Name="round", EmitDefaultValue=false)]
        public int? Round { get; set; }

        /// <summary>
        /// Gets or Sets Height
        /// </summary>
        [DataMember(Name="height", EmitDefaultValue=false)]
        public string Height { get; set; }

        /// <summary>
        /// Gets or Sets Attempts
        /// </summary>
        [DataMember(Name="attempts", EmitDefaultValue=false)]
        public string Attempts { get; set; }

        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [DataMember(Name="relatedRankings", EmitDefaultValue=false)]
        public CombinedResultRelatedRankings RelatedRankings { get; set; }

        /// <summary>
        /// Placing after round.
        /// </summary>
        /// <value>Placing after round.</value>
        [DataMember(Name="rankAfterRound", EmitDefaultValue=false)]
        public string RankAfterRound { get; set; }

        /// <summary>
        /// True, if the preceding result has the same value and therefore the resulting rank is the same.
        /// </summary>
        /// <value>True, if the preceding result has the same value and therefore the resulting rank is the same.</value>
        [DataMember(Name="tieRankAfterRound", EmitDefaultValue=false)]
        public bool? TieRankAfterRound { get; set; }

        /// <summary>
        /// A proposal for a chronological order of all results after this round (including this associated result). Opposed to athlete resources, this is defined per result and not per athlete.
        /// </summary>
        /// <value>A proposal for a chronological order of all results after this round (including this associated result). Opposed to athlete resources, this is defined per result and not per athlete.</value>
        [DataMember(Name="displayOrderAfterRound", EmitDefaultValue=false)]
        public int? DisplayOrderAfterRound { get; set; }

        /// <summary>
        /// Result after this round with the following height.
        /// </summary>
        /// <value>Result after this round with the following height.</value>
        [DataMember(Name="resultAfterRound", EmitDefaultValue=false)]
        public string ResultAfterRound { get; set; }

        /// <summary>
        /// Rank before the determination in the next round.
        /// </summary>
        /// <value>Rank before the determination in the next round.</value>
        [DataMember(Name="rankBeforeAttempt", EmitDefaultValue=false)]
        public List<string> RankBeforeAttempt { get; set; }

        /// <summary>
        /// True, if the preceding result has the same value and therefore the resulting rank is the same.
        /// </summary>
        /// <value>True, if the preceding result has the same value and therefore the resulting rank is the same.</value>
        [DataMember(Name="tieRankBeforeAttempt", EmitDefaultValue=false)]
        public List<bool?> TieRankBeforeAttempt { get; set; }

        /// <summary>
        /// Position after the attempt for the following height.
        /// </summary>
        /// <value>Position after the attempt for the following height.</value>
        [DataMember(Name="rankAfterAttempt", EmitDefaultValue=false)]
        public List<string> RankAfterAttempt { get; set; }

        /// <summary>
        /// True, if the preceding result has the same value and therefore the resulting rank is the same.
        /// </summary>
        /// <value>True, if the preceding result has the same value and therefore the resulting rank is the same.</value>
        [DataMember(Name="tieRankAfterAttempt", EmitDefaultValue=false)]
        public List<bool?> TieRankAfterAttempt { get; set; }

        /// <summary>
        /// RecordId of the record broken after this round through this result.
        /// </summary>
        /// <value>RecordId of the record broken after this round through this result.</value>
        [DataMember(Name="recordFlagsRound", EmitDefaultValue=false)]
        public string RecordFlagsRound { get; set; }

        /// <summary>
        /// RecordIds of the records broken before the attempt for the following height.
        /// </summary>
        /// <value>RecordIds of the records broken before the attempt for the following height.</value>
        [DataMember(Name="recordFlagsBeforeAttempt", EmitDefaultValue=false)]
        public List<string> RecordFlagsBeforeAttempt { get; set; }

        /// <summary>
        /// RecordIds of the records broken after the attempt for the following height.
        /// </summary>
        /// <value>RecordIds of the records broken after the attempt for the following height.</value>
        [DataMember(Name="recordFlagsAfterAttempt", EmitDefaultValue=false)]
        public List<string> RecordFlagsAfterAttempt { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This text is for debugging. Nullable members without a value and null strings print
            // nothing after their label, bool? values print as True or False, and list members
            // print their type name rather than their entries.
            var sb = new StringBuilder();
            sb.Append("class HeightRound {\n");
            sb.Append("  Round: ").Append(Round).Append("\n");
            sb.Append("  Height: ").Append(Height).Append("\n");
            sb.Append("  Attempts: ").Append(Attempts).Append("\n");
            sb.Append("  RelatedRankings: ").Append(RelatedRankings).Append("\n");
            sb.Append("  RankAfterRound: ").Append(RankAfterRound).Append("\n");
            sb.Append("  TieRankAfterRound: ").Append(TieRankAfterRound).Append("\n");
            sb.Append("  DisplayOrderAfterRound: ").Append(DisplayOrderAfterRound).Append("\n");
            sb.Append("  ResultAfterRound: ").Append(ResultAfterRound).Append("\n");
            sb.Append("  RankBeforeAttempt: ").Append(RankBeforeAttempt).Append("\n");
            sb.Append("  TieRankBeforeAttempt: ").Append(TieRankBeforeAttempt).Append("\n");
            sb.Append("  RankAfterAttempt: ").Append(RankAfterAttempt).Append("\n");
            sb.Append("  TieRankAfterAttempt: ").Append(TieRankAfterAttempt).Append("\n");
            sb.Append("  RecordFlagsRound: ").Append(RecordFlagsRound).Append("\n");
            sb.Append("  RecordFlagsBeforeAttempt: ").Append(RecordFlagsBeforeAttempt).Append("\n");
            sb.Append("  RecordFlagsAfterAttempt: ").Append(RecordFlagsAfterAttempt).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft.Json writes only DataMember members under the names given there. With
            // EmitDefaultValue=false a member is left out when it equals its type's default. For
            // int? and bool? that default is null, so Round 0 and tie flag false are still
            // written, while an unset member is absent.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for anything that is not a HeightRound, which the typed
            // overload treats as unequal.
            return this.Equals(input as HeightRound);
        }

        /// <summary>
        /// Returns true if HeightRound instances are equal
        /// </summary>
        /// <param name="input">Instance of HeightRound to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(HeightRound input)
        {
            // A null argument is never equal. The same reference is not short-cut and still runs
            // the full member comparison below.
            if (input == null)
                return false;

            // Nullable members use lifted comparison: two nulls are equal, and null against a
            // value is unequal. So a TieRankAfterRound of null differs from false. Strings compare
            // ordinally as text, so Height "2.00" and "2.0" are unequal, and RankAfterRound "3"
            // and "03" are unequal too. Lists match only when both are null, or when they have the
            // same length and equal items in the same positions. That includes null entries inside
            // the List<bool?> members, and a null list never equals an empty one.
            return 
                (
                    this.Round == input.Round ||
                    (this.Round != null &&
                    this.Round.Equals(input.Round))
                ) && 
                (
                    this.Height == input.Height ||
                    (this.Height != null &&
                    this.Height.Equals(input.Height))
                ) && 
                (
                    this.Attempts == input.Attempts ||
                    (this.Attempts != null &&
                    this.Attempts.Equals(input.Attempts))
                ) && 
                (
                    this.RelatedRankings == input.RelatedRankings ||
                    (this.RelatedRankings != null &&
                    this.RelatedRankings.Equals(input.RelatedRankings))
                ) && 
                (
                    this.RankAfterRound == input.RankAfterRound ||
                    (this.RankAfterRound != null &&
                    this.RankAfterRound.Equals(input.RankAfterRound))
                ) && 
                (
                    this.TieRankAfterRound == input.TieRankAfterRound ||
                    (this.TieRankAfterRound != null &&
                    this.TieRankAfterRound.Equals(input.TieRankAfterRound))
                ) && 
                (
                    this.DisplayOrderAfterRound == input.DisplayOrderAfterRound ||
                    (this.DisplayOrderAfterRound != null &&
                    this.DisplayOrderAfterRound.Equals(input.DisplayOrderAfterRound))
                ) && 
                (
                    this.ResultAfterRound == input.ResultAfterRound ||
                    (this.ResultAfterRound != null &&
                    this.ResultAfterRound.Equals(input.ResultAfterRound))
                ) && 
                (
                    this.RankBeforeAttempt == input.RankBeforeAttempt ||
                    this.RankBeforeAttempt != null &&
                    input.RankBeforeAttempt != null &&
                    this.RankBeforeAttempt.SequenceEqual(input.RankBeforeAttempt)
                ) && 
                (
                    this.TieRankBeforeAttempt == input.TieRankBeforeAttempt ||
                    this.TieRankBeforeAttempt != null &&
                    input.TieRankBeforeAttempt != null &&
                    this.TieRankBeforeAttempt.SequenceEqual(input.TieRankBeforeAttempt)
                ) && 
                (
                    this.RankAfterAttempt == input.RankAfterAttempt ||
                    this.RankAfterAttempt != null &&
                    input.RankAfterAttempt != null &&
                    this.RankAfterAttempt.SequenceEqual(input.RankAfterAttempt)
                ) && 
                (
                    this.TieRankAfterAttempt == input.TieRankAfterAttempt ||
                    this.TieRankAfterAttempt != null &&
                    input.TieRankAfterAttempt != null &&
                    this.TieRankAfterAttempt.SequenceEqual(input.TieRankAfterAttempt)
                ) && 
                (
                    this.RecordFlagsRound == input.RecordFlagsRound ||
                    (this.RecordFlagsRound != null &&
                    this.RecordFlagsRound.Equals(input.RecordFlagsRound))
                ) && 
                (
                    this.RecordFlagsBeforeAttempt == input.RecordFlagsBeforeAttempt ||
                    this.RecordFlagsBeforeAttempt != null &&
                    input.RecordFlagsBeforeAttempt != null &&
                    this.RecordFlagsBeforeAttempt.SequenceEqual(input.RecordFlagsBeforeAttempt)
                ) && 
                (
                    this.RecordFlagsAfterAttempt == input.RecordFlagsAfterAttempt ||
                    this.RecordFlagsAfterAttempt != null &&
                    input.RecordFlagsAfterAttempt != null &&
                    this.RecordFlagsAfterAttempt.SequenceEqual(input.RecordFlagsAfterAttempt)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // Members are mixed in a fixed order with seed 41 and multiplier 59, and null
                // members are skipped. A nullable int hashes as its value, so a round with only
                // Round = 3 gives 41 * 59 + 3 = 2422. Setting TieRankAfterRound to false as well,
                // whose hash is 0, gives 2422 * 59 + 0 = 142898, so false still changes the result
                // while null does not.
                int hashCode = 41;
                if (this.Round != null)
                    hashCode = hashCode * 59 + this.Round.GetHashCode();
                if (this.Height != null)
                    hashCode = hashCode * 59 + this.Height.GetHashCode();
                if (this.Attempts != null)
                    hashCode = hashCode * 59 + this.Attempts.GetHashCode();
                if (this.RelatedRankings != null)
                    hashCode = hashCode * 59 + this.RelatedRankings.GetHashCode();
                if (this.RankAfterRound != null)
                    hashCode = hashCode * 59 + this.RankAfterRound.GetHashCode();
                if (this.TieRankAfterRound != null)
                    hashCode = hashCode * 59 + this.TieRankAfterRound.GetHashCode();
                if (this.DisplayOrderAfterRound != null)
                    hashCode = hashCode * 59 + this.DisplayOrderAfterRound.GetHashCode();
                if (this.ResultAfterRound != null)
                    hashCode = hashCode * 59 + this.ResultAfterRound.GetHashCode();
                if (this.RankBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.RankBeforeAttempt.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.TieRankBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.TieRankBeforeAttempt.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.RankAfterAttempt != null)
                    hashCode = hashCode * 59 + this.RankAfterAttempt.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.TieRankAfterAttempt != null)
                    hashCode = hashCode * 59 + this.TieRankAfterAttempt.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.RecordFlagsRound != null)
                    hashCode = hashCode * 59 + this.RecordFlagsRound.GetHashCode();
                if (this.RecordFlagsBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.RecordFlagsBeforeAttempt.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.RecordFlagsAfterAttempt != null)
                    hashCode = hashCode * 59 + this.RecordFlagsAfterAttempt.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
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
            // No rules are checked here: the sequence is always empty, so values such as a
            // negative Round or an unparsable Height produce no validation errors from this
            // object.
            yield break;
        }
    }

}
