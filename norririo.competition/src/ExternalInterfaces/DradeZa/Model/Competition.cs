using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model 
{
    /// <summary>
    /// A Competition 
    /// </summary>
    public class Competition : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Competition" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        public Competition(Option<string> id = default, Option<bool?> isCurrent = default, Option<string> lastUpdateTime = default, Option<int?> order = default, Option<string> startDate = default, Option<string> endDate = default, Option<string> location = default)
        {
            // Default arguments leave every option unset, so a Competition built with no arguments
            // serializes to an empty object through an Option-aware converter.
            IdOption = id;
            IsCurrentOption = isCurrent;
            LastUpdateTimeOption = lastUpdateTime;
            OrderOption = order;
            StartDateOption = startDate;
            EndDateOption = endDate;
            LocationOption = location;
        }
        
        /// <summary>
        /// Used to track the state of Id
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> IdOption { get; private set; }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonPropertyName("id")]
        public string Id { get { return this.IdOption; } set { this.IdOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of IsCurrent
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsCurrentOption { get; private set; }

        /// <summary>
        /// True if this Competition object represent the current competition being accessed. This is useful for example to help archive files being sent out
        /// </summary>
        /// <value>True if this Competition object represent the current competition being accessed. This is useful for example to help archive files being sent out</value>
        [JsonPropertyName("isCurrent")]
        public bool? IsCurrent { get { return this.IsCurrentOption; } set { this.IsCurrentOption = new Option<bool?>(value); } }

        /// <summary>
        /// Used to track the state of LastUpdateTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LastUpdateTimeOption { get; private set; }

        /// <summary>
        /// The time in Zulu of the last update
        /// </summary>
        /// <value>The time in Zulu of the last update</value>
        [JsonPropertyName("lastUpdateTime")]
        public string LastUpdateTime { get { return this.LastUpdateTimeOption; } set { this.LastUpdateTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Order
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> OrderOption { get; private set; }

        /// <summary>
        /// A number-key value that lets you determine in what amongst the multiple competitions this is. This can be a 1-based value (First, then second, then third, etc), or a time based value (Epoch, or YYYYMMDD)
        /// </summary>
        /// <value>A number-key value that lets you determine in what amongst the multiple competitions this is. This can be a 1-based value (First, then second, then third, etc), or a time based value (Epoch, or YYYYMMDD)</value>
        [JsonPropertyName("order")]
        public int? Order { get { return this.OrderOption; } set { this.OrderOption = new Option<int?>(value); } }

        /// <summary>
        /// Used to track the state of StartDate
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StartDateOption { get; private set; }

        /// <summary>
        /// Start date, in local time
        /// </summary>
        /// <value>Start date, in local time</value>
        [JsonPropertyName("startDate")]
        public string StartDate { get { return this.StartDateOption; } set { this.StartDateOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of EndDate
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> EndDateOption { get; private set; }

        /// <summary>
        /// End date, in local time
        /// </summary>
        /// <value>End date, in local time</value>
        [JsonPropertyName("endDate")]
        public string EndDate { get { return this.EndDateOption; } set { this.EndDateOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Location
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LocationOption { get; private set; }

        /// <summary>
        /// Location
        /// </summary>
        /// <value>Location</value>
        [JsonPropertyName("location")]
        public string Location { get { return this.LocationOption; } set { this.LocationOption = new Option<string>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Competition {\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("  IsCurrent: ").Append(IsCurrent).Append("\n");
            sb.Append("  LastUpdateTime: ").Append(LastUpdateTime).Append("\n");
            // A null nullable value appends nothing, so unset fields show as an empty value after
            // the label.
            sb.Append("  Order: ").Append(Order).Append("\n");
            sb.Append("  StartDate: ").Append(StartDate).Append("\n");
            sb.Append("  EndDate: ").Append(EndDate).Append("\n");
            sb.Append("  Location: ").Append(Location).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
#pragma warning disable 1591
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
#pragma warning restore 1591
        {
            // No rules are checked here; validation always succeeds, and it does not compare start
            // and end dates.
            yield break;
        }
    }
}
