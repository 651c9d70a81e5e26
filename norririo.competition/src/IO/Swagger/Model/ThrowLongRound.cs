/*
 * A plain data model that holds one round or attempt record as 28 nullable properties. Every
 * property starts as null unless the optional constructor argument sets it. The class gives value
 * semantics over all 28 properties: two debug text forms (ToString and indented JSON through
 * Newtonsoft), field-by-field Equals, and a GetHashCode built from the same fields. Measurements,
 * wind, speeds, ranks and record flags are kept as strings, so comparison and hashing treat them
 * as text, not numbers. The best-round, round and display-order values are the only integers. A
 * new property must be added by hand to the constructor, ToString, Equals and GetHashCode, and
 * given a DataMember attribute.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model {
    /// <summary>
    /// With DataContract on the class, both DataContractSerializer and Newtonsoft serialize only
    /// members marked DataMember and use the Name given there as the key. So the JSON keys are
    /// camelCase even though the properties are PascalCase. EmitDefaultValue=false on every member
    /// drops null properties from the output instead of writing them as null.
    /// </summary>
    [DataContract]
    public class ThrowLongRound : IEquatable<ThrowLongRound>, IValidatableObject {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThrowLongRound" /> class.
        /// </summary>
        /// <param name="round">Round.</param>
        /// <param name="attempt">Attempt.</param>
        /// <param name="attemptImperial">AttemptImperial.</param>
        /// <param name="windSpeed">WindSpeed.</param>
        /// <param name="windyNoRecord">WindyNoRecord.</param>
        /// <param name="footBeforeBoard">FootBeforeBoard.</param>
        /// <param name="hop">Hop.</param>
        /// <param name="step">Step.</param>
        /// <param name="jump">Jump.</param>
        /// <param name="runwaySpeed">RunwaySpeed.</param>
        /// <param name="relatedRankings">RelatedRankings.</param>
        /// <param name="rankAfterRound">RankAfterRound.</param>
        /// <param name="tieRankAfterRound">TieRankAfterRound.</param>
        /// <param name="displayOrderAfterRound">DisplayOrderAfterRound.</param>
        /// <param name="resultBeforeAttempt">ResultBeforeAttempt.</param>
        /// <param name="resultAfterAttempt">ResultAfterAttempt.</param>
        /// <param name="rankBeforeAttempt">RankBeforeAttempt.</param>
        /// <param name="tieRankBeforeAttempt">TieRankBeforeAttempt.</param>
        /// <param name="rankAfterAttempt">RankAfterAttempt.</param>
        /// <param name="tieRankAfterAttempt">TieRankAfterAttempt.</param>
        /// <param name="recordFlagsAttempt">RecordFlagsAttempt.</param>
        /// <param name="recordFlagsRound">RecordFlagsRound.</param>
        /// <param name="recordFlagsAfterAttempt">RecordFlagsAfterAttempt.</param>
        /// <param name="recordFlagsBeforeAttempt">RecordFlagsBeforeAttempt.</param>
        /// <param name="bestRoundBeforeAttempt">BestRoundBeforeAttempt.</param>
        /// <param name="bestRoundAfterAttempt">BestRoundAfterAttempt.</param>
        /// <param name="bestRoundBeforeAttemptLegalWind">BestRoundBeforeAttemptLegalWind.</param>
        /// <param name="bestRoundAfterAttemptLegalWind">BestRoundAfterAttemptLegalWind.</param>
        public ThrowLongRound(int? round = null, string attempt = null, string attemptImperial = null, string windSpeed = null, bool? windyNoRecord = null, string footBeforeBoard = null, string hop = null, string step = null, string jump = null, string runwaySpeed = null, CombinedResultRelatedRankings relatedRankings = null, string rankAfterRound = null, bool? tieRankAfterRound = null, int? displayOrderAfterRound = null, string resultBeforeAttempt = null, string resultAfterAttempt = null, string rankBeforeAttempt = null, bool? tieRankBeforeAttempt = null, string rankAfterAttempt = null, bool? tieRankAfterAttempt = null, string recordFlagsAttempt = null, string recordFlagsRound = null, string recordFlagsAfterAttempt = null, string recordFlagsBeforeAttempt = null, int? bestRoundBeforeAttempt = null, int? bestRoundAfterAttempt = null, int? bestRoundBeforeAttemptLegalWind = null, int? bestRoundAfterAttemptLegalWind = null) {
            // Each argument is copied straight into its property without any check or
            // normalisation, so empty strings, negative numbers or inconsistent before/after
            // values are accepted as given. An argument left out stays null; a null property is
            // then skipped by JSON output and GetHashCode and shows as an empty value in ToString.
            this.Round = round;
            this.Attempt = attempt;
            // The imperial form is stored separately from Attempt, and nothing here converts or
            // cross-checks one against the other, so the two strings can disagree.
            this.AttemptImperial = attemptImperial;
            this.WindSpeed = windSpeed;
            this.WindyNoRecord = windyNoRecord;
            this.FootBeforeBoard = footBeforeBoard;
            this.Hop = hop;
            this.Step = step;
            this.Jump = jump;
            this.RunwaySpeed = runwaySpeed;
            // The caller's CombinedResultRelatedRankings instance itself is stored, not a copy.
            // Later changes made through the caller's reference show up here, and they also change
            // this object's equality and hash.
            this.RelatedRankings = relatedRankings;
            this.RankAfterRound = rankAfterRound;
            this.TieRankAfterRound = tieRankAfterRound;
            // Unlike the rank fields, which are strings, the display order is an int?, so it
            // compares and hashes as a number.
            this.DisplayOrderAfterRound = displayOrderAfterRound;
            this.ResultBeforeAttempt = resultBeforeAttempt;
            this.ResultAfterAttempt = resultAfterAttempt;
            this.RankBeforeAttempt = rankBeforeAttempt;
            this.TieRankBeforeAttempt = tieRankBeforeAttempt;
            this.RankAfterAttempt = rankAfterAttempt;
            this.TieRankAfterAttempt = tieRankAfterAttempt;
            this.RecordFlagsAttempt = recordFlagsAttempt;
            this.RecordFlagsRound = recordFlagsRound;
            this.RecordFlagsAfterAttempt = recordFlagsAfterAttempt;
            this.RecordFlagsBeforeAttempt = recordFlagsBeforeAttempt;
            // The four best-round values are int? and can hold any integer, including zero or
            // negatives; no range is enforced.
            this.BestRoundBeforeAttempt = bestRoundBeforeAttempt;
            this.BestRoundAfterAttempt = bestRoundAfterAttempt;
            this.BestRoundBeforeAttemptLegalWind = bestRoundBeforeAttemptLegalWind;
            this.BestRoundAfterAttemptLegalWind = bestRoundAfterAttemptLegalWind;
        }
        
        /// <summary>
        /// Gets or Sets Round
        /// </summary>
        [DataMember(Name="round", EmitDefaultValue=false)]
        public int? Round { get; set; }

        /// <summary>
        /// Gets or Sets Attempt
        /// </summary>
        [DataMember(Name="attempt", EmitDefaultValue=false)]
        public string Attempt { get; set; }

        /// <summary>
        /// Gets or Sets AttemptImperial
        /// </summary>
        [DataMember(Name="attemptImperial", EmitDefaultValue=false)]
        public string AttemptImperial { get; set; }

        /// <summary>
        /// Gets or Sets WindSpeed
        /// </summary>
        [DataMember(Name="windSpeed", EmitDefaultValue=false)]
        public string WindSpeed { get; set; }

        /// <summary>
        /// Gets or Sets WindyNoRecord
        /// </summary>
        [DataMember(Name="windyNoRecord", EmitDefaultValue=false)]
        public bool? WindyNoRecord { get; set; }

        /// <summary>
        /// Gets or Sets FootBeforeBoard
        /// </summary>
        [DataMember(Name="footBeforeBoard", EmitDefaultValue=false)]
        public string FootBeforeBoard { get; set; }

        /// <summary>
        /// Gets or Sets Hop
        /// </summary>
        [DataMember(Name="hop", EmitDefaultValue=false)]
        public string Hop { get; set; }

        /// <summary>
        /// Gets or Sets Step
        /// </summary>
        [DataMember(Name="step", EmitDefaultValue=false)]
        public string Step { get; set; }

        /// <summary>
        /// Gets or Sets Jump
        /// </summary>
        [DataMember(Name="jump", EmitDefaultValue=false)]
        public string Jump { get; set; }

        /// <summary>
        /// Gets or Sets RunwaySpeed
        /// </summary>
        [DataMember(Name="runwaySpeed", EmitDefaultValue=false)]
        public string RunwaySpeed { get; set; }

        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [DataMember(Name="relatedRankings", EmitDefaultValue=false)]
        public CombinedResultRelatedRankings RelatedRankings { get; set; }

        /// <summary>
        /// Gets or Sets RankAfterRound
        /// </summary>
        [DataMember(Name="rankAfterRound", EmitDefaultValue=false)]
        public string RankAfterRound { get; set; }

        /// <summary>
        /// Gets or Sets TieRankAfterRound
        /// </summary>
        [DataMember(Name="tieRankAfterRound", EmitDefaultValue=false)]
        public bool? TieRankAfterRound { get; set; }

        /// <summary>
        /// Gets or Sets DisplayOrderAfterRound
        /// </summary>
        [DataMember(Name="displayOrderAfterRound", EmitDefaultValue=false)]
        public int? DisplayOrderAfterRound { get; set; }

        /// <summary>
        /// Gets or Sets ResultBeforeAttempt
        /// </summary>
        [DataMember(Name="resultBeforeAttempt", EmitDefaultValue=false)]
        public string ResultBeforeAttempt { get; set; }

        /// <summary>
        /// Gets or Sets ResultAfterAttempt
        /// </summary>
        [DataMember(Name="resultAfterAttempt", EmitDefaultValue=false)]
        public string ResultAfterAttempt { get; set; }

        /// <summary>
        /// Gets or Sets RankBeforeAttempt
        /// </summary>
        [DataMember(Name="rankBeforeAttempt", EmitDefaultValue=false)]
        public string RankBeforeAttempt { get; set; }

        /// <summary>
        /// Gets or Sets TieRankBeforeAttempt
        /// </summary>
        [DataMember(Name="tieRankBeforeAttempt", EmitDefaultValue=false)]
        public bool? TieRankBeforeAttempt { get; set; }

        /// <summary>
        /// Gets or Sets RankAfterAttempt
        /// </summary>
        [DataMember(Name="rankAfterAttempt", EmitDefaultValue=false)]
        public string RankAfterAttempt { get; set; }

        /// <summary>
        /// Gets or Sets TieRankAfterAttempt
        /// </summary>
        [DataMember(Name="tieRankAfterAttempt", EmitDefaultValue=false)]
        public bool? TieRankAfterAttempt { get; set; }

        /// <summary>
        /// Gets or Sets RecordFlagsAttempt
        /// </summary>
        [DataMember(Name="recordFlagsAttempt", EmitDefaultValue=false)]
        public string RecordFlagsAttempt { get; set; }

        /// <summary>
        /// Gets or Sets RecordFlagsRound
        /// </summary>
        [DataMember(Name="recordFlagsRound", EmitDefaultValue=false)]
        public string RecordFlagsRound { get; set; }

        /// <summary>
        /// Gets or Sets RecordFlagsAfterAttempt
        /// </summary>
        [DataMember(Name="recordFlagsAfterAttempt", EmitDefaultValue=false)]
        public string RecordFlagsAfterAttempt { get; set; }

        /// <summary>
        /// Gets or Sets RecordFlagsBeforeAttempt
        /// </summary>
        [DataMember(Name="recordFlagsBeforeAttempt", EmitDefaultValue=false)]
        public string RecordFlagsBeforeAttempt { get; set; }

        /// <summary>
        /// Gets or Sets BestRoundBeforeAttempt
        /// </summary>
        [DataMember(Name="bestRoundBeforeAttempt", EmitDefaultValue=false)]
        public int? BestRoundBeforeAttempt { get; set; }

        /// <summary>
        /// Gets or Sets BestRoundAfterAttempt
        /// </summary>
        [DataMember(Name="bestRoundAfterAttempt", EmitDefaultValue=false)]
        public int? BestRoundAfterAttempt { get; set; }

        /// <summary>
        /// Gets or Sets BestRoundBeforeAttemptLegalWind
        /// </summary>
        [DataMember(Name="bestRoundBeforeAttemptLegalWind", EmitDefaultValue=false)]
        public int? BestRoundBeforeAttemptLegalWind { get; set; }

        /// <summary>
        /// Gets or Sets BestRoundAfterAttemptLegalWind
        /// </summary>
        [DataMember(Name="bestRoundAfterAttemptLegalWind", EmitDefaultValue=false)]
        public int? BestRoundAfterAttemptLegalWind { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString() {
            // Builds a multi-line debug dump with one "  Name: value" line per property, in
            // declaration order. StringBuilder.Append of a null string or an empty int? or bool?
            // appends nothing, so an unset field prints as its label followed directly by the
            // newline.
            var sb = new StringBuilder();
            sb.Append("class ThrowLongRound {\n");
            // A nullable int with a value prints through its normal ToString. For example, Round =
            // 3 gives the line "  Round: 3".
            sb.Append("  Round: ").Append(Round).Append("\n");
            sb.Append("  Attempt: ").Append(Attempt).Append("\n");
            sb.Append("  AttemptImperial: ").Append(AttemptImperial).Append("\n");
            sb.Append("  WindSpeed: ").Append(WindSpeed).Append("\n");
            // A set bool? prints as "True" or "False", and an unset one prints nothing. The text
            // alone therefore shows the difference between false and null.
            sb.Append("  WindyNoRecord: ").Append(WindyNoRecord).Append("\n");
            sb.Append("  FootBeforeBoard: ").Append(FootBeforeBoard).Append("\n");
            sb.Append("  Hop: ").Append(Hop).Append("\n");
            sb.Append("  Step: ").Append(Step).Append("\n");
            sb.Append("  Jump: ").Append(Jump).Append("\n");
            sb.Append("  RunwaySpeed: ").Append(RunwaySpeed).Append("\n");
            // RelatedRankings is written with whatever its own ToString returns. Any line breaks
            // in that text are inserted as they are, with no extra indentation, so the nesting is
            // not visually marked.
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
            // The closing brace is followed by a newline, so the result always ends in "\n". Even
            // an instance with every property null produces 30 lines: the header, 28 labels and
            // the brace.
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson() {
            // Newtonsoft applies the DataContract names and skips nulls. An instance whose
            // properties are all null therefore serializes to an empty JSON object, and set fields
            // appear under keys such as "round" or "bestRoundAfterAttempt". Indented formatting
            // adds line breaks and spaces, so the output is meant for reading, not for compact
            // transport. The method is virtual, so a derived model can replace the output.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input) {
            // The as cast yields null for a null argument or an object of any other type. The
            // typed overload then returns false, so comparing with a string or a boxed number
            // never throws. An instance of a class derived from ThrowLongRound passes the cast and
            // is compared on these 28 properties only.
            return this.Equals(input as ThrowLongRound);
        }

        /// <summary>
        /// Returns true if ThrowLongRound instances are equal
        /// </summary>
        /// <param name="input">Instance of ThrowLongRound to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ThrowLongRound input) {
            // Rejecting null first keeps the property comparisons below from dereferencing a null
            // input. By contrast, a.Equals(null) is false while a == null still means reference
            // comparison, because no == operator is defined here.
            if (input == null)
                return false;

            // Two instances are equal only if every one of the 28 properties matches. The && chain
            // stops at the first pair that differs. For each pair, the == test is true when both
            // sides are null or equal; otherwise the left side must be non-null and its Equals
            // must accept the right side. A null on just one side therefore always fails, so null
            // and "" differ. Strings compare ordinally and case-sensitively: "16.85" and "16.850"
            // are unequal, and so are "+1.2" and "1.2". The nullable ints and bools compare by
            // value, and RelatedRankings relies on its own Equals.
            return 
                (
                    this.Round == input.Round ||
                    (this.Round != null &&
                    this.Round.Equals(input.Round))
                ) && 
                (
                    this.Attempt == input.Attempt ||
                    (this.Attempt != null &&
                    this.Attempt.Equals(input.Attempt))
                ) && 
                (
                    this.AttemptImperial == input.AttemptImperial ||
                    (this.AttemptImperial != null &&
                    this.AttemptImperial.Equals(input.AttemptImperial))
                ) && 
                (
                    this.WindSpeed == input.WindSpeed ||
                    (this.WindSpeed != null &&
                    this.WindSpeed.Equals(input.WindSpeed))
                ) && 
                (
                    this.WindyNoRecord == input.WindyNoRecord ||
                    (this.WindyNoRecord != null &&
                    this.WindyNoRecord.Equals(input.WindyNoRecord))
                ) && 
                (
                    this.FootBeforeBoard == input.FootBeforeBoard ||
                    (this.FootBeforeBoard != null &&
                    this.FootBeforeBoard.Equals(input.FootBeforeBoard))
                ) && 
                (
                    this.Hop == input.Hop ||
                    (this.Hop != null &&
                    this.Hop.Equals(input.Hop))
                ) && 
                (
                    this.Step == input.Step ||
                    (this.Step != null &&
                    this.Step.Equals(input.Step))
                ) && 
                (
                    this.Jump == input.Jump ||
                    (this.Jump != null &&
                    this.Jump.Equals(input.Jump))
                ) && 
                (
                    this.RunwaySpeed == input.RunwaySpeed ||
                    (this.RunwaySpeed != null &&
                    this.RunwaySpeed.Equals(input.RunwaySpeed))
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
                    this.ResultBeforeAttempt == input.ResultBeforeAttempt ||
                    (this.ResultBeforeAttempt != null &&
                    this.ResultBeforeAttempt.Equals(input.ResultBeforeAttempt))
                ) && 
                (
                    this.ResultAfterAttempt == input.ResultAfterAttempt ||
                    (this.ResultAfterAttempt != null &&
                    this.ResultAfterAttempt.Equals(input.ResultAfterAttempt))
                ) && 
                (
                    this.RankBeforeAttempt == input.RankBeforeAttempt ||
                    (this.RankBeforeAttempt != null &&
                    this.RankBeforeAttempt.Equals(input.RankBeforeAttempt))
                ) && 
                (
                    this.TieRankBeforeAttempt == input.TieRankBeforeAttempt ||
                    (this.TieRankBeforeAttempt != null &&
                    this.TieRankBeforeAttempt.Equals(input.TieRankBeforeAttempt))
                ) && 
                (
                    this.RankAfterAttempt == input.RankAfterAttempt ||
                    (this.RankAfterAttempt != null &&
                    this.RankAfterAttempt.Equals(input.RankAfterAttempt))
                ) && 
                (
                    this.TieRankAfterAttempt == input.TieRankAfterAttempt ||
                    (this.TieRankAfterAttempt != null &&
                    this.TieRankAfterAttempt.Equals(input.TieRankAfterAttempt))
                ) && 
                (
                    this.RecordFlagsAttempt == input.RecordFlagsAttempt ||
                    (this.RecordFlagsAttempt != null &&
                    this.RecordFlagsAttempt.Equals(input.RecordFlagsAttempt))
                ) && 
                (
                    this.RecordFlagsRound == input.RecordFlagsRound ||
                    (this.RecordFlagsRound != null &&
                    this.RecordFlagsRound.Equals(input.RecordFlagsRound))
                ) && 
                (
                    this.RecordFlagsAfterAttempt == input.RecordFlagsAfterAttempt ||
                    (this.RecordFlagsAfterAttempt != null &&
                    this.RecordFlagsAfterAttempt.Equals(input.RecordFlagsAfterAttempt))
                ) && 
                (
                    this.RecordFlagsBeforeAttempt == input.RecordFlagsBeforeAttempt ||
                    (this.RecordFlagsBeforeAttempt != null &&
                    this.RecordFlagsBeforeAttempt.Equals(input.RecordFlagsBeforeAttempt))
                ) && 
                (
                    this.BestRoundBeforeAttempt == input.BestRoundBeforeAttempt ||
                    (this.BestRoundBeforeAttempt != null &&
                    this.BestRoundBeforeAttempt.Equals(input.BestRoundBeforeAttempt))
                ) && 
                (
                    this.BestRoundAfterAttempt == input.BestRoundAfterAttempt ||
                    (this.BestRoundAfterAttempt != null &&
                    this.BestRoundAfterAttempt.Equals(input.BestRoundAfterAttempt))
                ) && 
                (
                    this.BestRoundBeforeAttemptLegalWind == input.BestRoundBeforeAttemptLegalWind ||
                    (this.BestRoundBeforeAttemptLegalWind != null &&
                    this.BestRoundBeforeAttemptLegalWind.Equals(input.BestRoundBeforeAttemptLegalWind))
                ) && 
                (
                    this.BestRoundAfterAttemptLegalWind == input.BestRoundAfterAttemptLegalWind ||
                    (this.BestRoundAfterAttemptLegalWind != null &&
                    this.BestRoundAfterAttemptLegalWind.Equals(input.BestRoundAfterAttemptLegalWind))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() {
            // GetHashCode reads the same 28 properties that Equals compares. Instances that Equals
            // treats as equal therefore produce the same hash, provided RelatedRankings hashes
            // consistently with its own Equals.
            unchecked // Overflow is fine, just wrap
            {
                // The seed 41 and the multiplier 59 mix the fields in a fixed order, so the same
                // values in different properties usually give different hashes. With every
                // property null, nothing is folded in and the result is exactly 41.
                int hashCode = 41;
                // A null property is skipped rather than folded in as zero. For example, an
                // instance with only Round = 3 hashes to 41 * 59 + 3 = 2422, because
                // int.GetHashCode returns the value itself.
                if (this.Round != null)
                    hashCode = hashCode * 59 + this.Round.GetHashCode();
                // String hashes are computed from the characters, so two separate strings with the
                // same text add the same amount. Within one process, equal Attempt values cannot
                // make equal objects hash differently.
                if (this.Attempt != null)
                    hashCode = hashCode * 59 + this.Attempt.GetHashCode();
                if (this.AttemptImperial != null)
                    hashCode = hashCode * 59 + this.AttemptImperial.GetHashCode();
                if (this.WindSpeed != null)
                    hashCode = hashCode * 59 + this.WindSpeed.GetHashCode();
                // A bool? holding true adds 1 and one holding false adds 0. The hash therefore
                // changes for true but not for false, while Equals still tells false apart from
                // null.
                if (this.WindyNoRecord != null)
                    hashCode = hashCode * 59 + this.WindyNoRecord.GetHashCode();
                if (this.FootBeforeBoard != null)
                    hashCode = hashCode * 59 + this.FootBeforeBoard.GetHashCode();
                if (this.Hop != null)
                    hashCode = hashCode * 59 + this.Hop.GetHashCode();
                if (this.Step != null)
                    hashCode = hashCode * 59 + this.Step.GetHashCode();
                if (this.Jump != null)
                    hashCode = hashCode * 59 + this.Jump.GetHashCode();
                if (this.RunwaySpeed != null)
                    hashCode = hashCode * 59 + this.RunwaySpeed.GetHashCode();
                // The nested rankings object adds its own hash code. Changing that object after
                // this instance is used as a dictionary key or set member moves it to another
                // bucket.
                if (this.RelatedRankings != null)
                    hashCode = hashCode * 59 + this.RelatedRankings.GetHashCode();
                if (this.RankAfterRound != null)
                    hashCode = hashCode * 59 + this.RankAfterRound.GetHashCode();
                // Every property has a public setter. Any property change after the instance is
                // stored in a hash-based collection changes this value, and lookups for that entry
                // then fail until it is removed and added again.
                if (this.TieRankAfterRound != null)
                    hashCode = hashCode * 59 + this.TieRankAfterRound.GetHashCode();
                if (this.DisplayOrderAfterRound != null)
                    hashCode = hashCode * 59 + this.DisplayOrderAfterRound.GetHashCode();
                if (this.ResultBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.ResultBeforeAttempt.GetHashCode();
                if (this.ResultAfterAttempt != null)
                    hashCode = hashCode * 59 + this.ResultAfterAttempt.GetHashCode();
                if (this.RankBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.RankBeforeAttempt.GetHashCode();
                if (this.TieRankBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.TieRankBeforeAttempt.GetHashCode();
                if (this.RankAfterAttempt != null)
                    hashCode = hashCode * 59 + this.RankAfterAttempt.GetHashCode();
                if (this.TieRankAfterAttempt != null)
                    hashCode = hashCode * 59 + this.TieRankAfterAttempt.GetHashCode();
                if (this.RecordFlagsAttempt != null)
                    hashCode = hashCode * 59 + this.RecordFlagsAttempt.GetHashCode();
                if (this.RecordFlagsRound != null)
                    hashCode = hashCode * 59 + this.RecordFlagsRound.GetHashCode();
                if (this.RecordFlagsAfterAttempt != null)
                    hashCode = hashCode * 59 + this.RecordFlagsAfterAttempt.GetHashCode();
                if (this.RecordFlagsBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.RecordFlagsBeforeAttempt.GetHashCode();
                if (this.BestRoundBeforeAttempt != null)
                    hashCode = hashCode * 59 + this.BestRoundBeforeAttempt.GetHashCode();
                if (this.BestRoundAfterAttempt != null)
                    hashCode = hashCode * 59 + this.BestRoundAfterAttempt.GetHashCode();
                if (this.BestRoundBeforeAttemptLegalWind != null)
                    hashCode = hashCode * 59 + this.BestRoundBeforeAttemptLegalWind.GetHashCode();
                // After many non-null fields, the repeated multiply by 59 exceeds the int range.
                // The unchecked block lets it wrap to a negative or smaller number instead of
                // throwing.
                if (this.BestRoundAfterAttemptLegalWind != null)
                    hashCode = hashCode * 59 + this.BestRoundAfterAttemptLegalWind.GetHashCode();
                // The result depends on which fields are non-null and on their order. It is stable
                // only while no property changes.
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext) {
            // Validate is implemented explicitly, so it is reached only through the
            // IValidatableObject interface, for example by Validator.TryValidateObject. The method
            // yields no results, so every instance passes this check whatever its property values
            // are, including all-null.
            yield break;
        }
    }
}
