/*
 * Holds nine optional string identifiers, from competition down to cup, each stored as an
 * Option<string> and exposed through a plain string property. The constructor fills all nine
 * options and leaves any omitted argument at its default. Each string setter replaces its option
 * with a new one built from the assigned value. For JSON, the Option members are ignored, and the
 * string properties carry the names Competition, Discipline and so on. ToString lists every
 * property on its own line, and validation reports no errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using FileParameter = norririo.competition.ExternalInterfaces.DradeZa.Client.FileParameter;
using OpenAPIDateConverter = norririo.competition.ExternalInterfaces.DradeZa.Client.OpenAPIDateConverter;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model {
    public class TournamentNodeRelatedId : IValidatableObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="TournamentNodeRelatedId" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        public TournamentNodeRelatedId(Option<string> competition = default, Option<string> discipline = default, Option<string> gender = default, Option<string> _event = default, Option<string> phase = default, Option<string> unit = default, Option<string> session = default, Option<string> season = default, Option<string> cup = default) {
            // The parameter _event feeds EventOption; the underscore is needed because event is a
            // C# keyword.
            CompetitionOption = competition;
            DisciplineOption = discipline;
            GenderOption = gender;
            EventOption = _event;
            PhaseOption = phase;
            UnitOption = unit;
            SessionOption = session;
            SeasonOption = season;
            CupOption = cup;
        }

        /// <summary>
        /// Hidden from JSON and from editor completion. Because the setter is private, only the
        /// constructor and the Competition setter change it, and the eight options below follow the
        /// same pattern.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CompetitionOption { get; private set; }
        [JsonPropertyName("Competition")]
        public string Competition { 
            // The getter relies on a conversion from Option<string> to string defined on Option,
            // so what an unset option reads as depends on that conversion.
            get{ return this.CompetitionOption;}
            // Assigning any value, null included, replaces the default option with a newly built
            // one.
            set{this.CompetitionOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DisciplineOption { get; private set; }
        [JsonPropertyName("Discipline")]
        public string Discipline { 
            get{ return this.DisciplineOption;}
            set{this.DisciplineOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> GenderOption { get; private set; }
        [JsonPropertyName("Gender")]
        public string Gender { 
            get{ return this.GenderOption;}
            set{this.GenderOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> EventOption { get; private set; }
        [JsonPropertyName("Event")]
        public string Event { 
            get{ return this.EventOption;}
            set{this.EventOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PhaseOption { get; private set; }
        [JsonPropertyName("Phase")]
        public string Phase { 
            get{ return this.PhaseOption;}
            set{this.PhaseOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> UnitOption { get; private set; }
        [JsonPropertyName("Unit")]
        public string Unit { 
            get{ return this.UnitOption;}
            set{this.UnitOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> SessionOption { get; private set; }
        [JsonPropertyName("Session")]
        public string Session { 
            get{ return this.SessionOption;}
            set{this.SessionOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> SeasonOption { get; private set; }
        [JsonPropertyName("Season")]
        public string Season { 
            get{ return this.SeasonOption;}
            set{this.SeasonOption = new(value);}
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CupOption { get; private set; }
        [JsonPropertyName("Cup")]
        public string Cup { 
            get{ return this.CupOption;}
            set{this.CupOption = new(value);}
        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString() {
            // A null property appends nothing after its label, so a null Competition shows as the
            // label and a newline.
            StringBuilder sb = new StringBuilder();
            sb.Append("class TournamentNodeRelatedId {\n");
            sb.Append("  Competition: ").Append(Competition).Append("\n");
            sb.Append("  Discipline: ").Append(Discipline).Append("\n");
            sb.Append("  Gender: ").Append(Gender).Append("\n");
            sb.Append("  Event: ").Append(Event).Append("\n");
            sb.Append("  Phase: ").Append(Phase).Append("\n");
            sb.Append("  Unit: ").Append(Unit).Append("\n");
            sb.Append("  Session: ").Append(Session).Append("\n");
            sb.Append("  Season: ").Append(Season).Append("\n");
            sb.Append("  Cup: ").Append(Cup).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext) {
            // Yields no results, so DataAnnotations validation of this object finds no errors from
            // this method. As an explicit interface implementation, it can be reached only through
            // IValidatableObject.
            yield break;
        }
    }
}
