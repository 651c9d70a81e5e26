/*
 * Holds one participant record that is exchanged as JSON: a required birth date string plus
 * twenty-one optional fields covering ids, status, alternate flag, physical measures, several name
 * variants and a list of event registrations. Each optional field is stored in a hidden Option
 * property. That property is ignored by JSON and can be changed only by the constructor or by the
 * matching public property. The public setter wraps the new value in a fresh Option, and the
 * getter converts the Option back to the plain type. The JSON names sit on the plain properties,
 * so serialization reads and writes through those conversions. ToString renders every field in
 * constructor parameter order, and Validate reports no results.
 */
using System;
using System.Text;
using System.Text.Json.Serialization;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.ComponentModel;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// All data concerning a participant taking part in various events.
    /// </summary>
    public class GuideParticipant : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GuideParticipant" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        public GuideParticipant(string birthDate, Option<string> id = default, Option<ParticipantStatus?> status = default, Option<bool?> isAlternate = default, Option<string> genderId = default, Option<string> organizationId = default, Option<string> federationId = default, Option<AthleteParticipantNames> names = default, Option<string> shirtName = default, Option<string> localLastName = default, Option<string> clubName = default, Option<List<EventRegistration>> entries = default, Option<string> nationality = default, Option<int?> birthYear = default, Option<int?> height = default, Option<float?> weight = default, Option<string> firstName = default, Option<string> lastName = default, Option<string> tvFamilyName = default, Option<string> localFirstName = default, Option<string> passportFirstName = default, Option<string> passportLastName = default)
        {
            // BirthDate is the only required argument and the only field kept as a plain string
            // without an Option wrapper. Because this constructor carries
            // JsonConstructorAttribute, System.Text.Json builds instances through it, and a
            // payload without birthDate passes whatever default the serializer supplies for a
            // missing string.
            this.BirthDate = birthDate;
            // Each optional parameter is stored exactly as received. An omitted argument becomes
            // default(Option<T>), and the Option property keeps that default until the public
            // setter replaces it. What the public getter then returns depends on how Option
            // converts its default.
            this.IdOption = id;
            // Status is nullable inside its Option, so a value can hold null for status as well as
            // a ParticipantStatus member. The same holds for IsAlternate, BirthYear, Height and
            // Weight below.
            this.StatusOption = status;
            this.IsAlternateOption = isAlternate;
            this.GenderIdOption = genderId;
            this.OrganizationIdOption = organizationId;
            this.FederationIdOption = federationId;
            // Names holds a nested AthleteParticipantNames object. It is stored alongside the flat
            // FirstName, LastName and passport or local name fields, and none of these are
            // reconciled with each other here.
            this.NamesOption = names;
            this.ShirtNameOption = shirtName;
            this.LocalLastNameOption = localLastName;
            this.ClubNameOption = clubName;
            // Entries holds a List of EventRegistration. The constructor passes the Option
            // straight through, and nothing here inspects the list, checks its count or rejects
            // duplicates.
            this.EntriesOption = entries;
            this.NationalityOption = nationality;
            // BirthYear is kept independently of the BirthDate string. Setting one never updates
            // the other, and no code here checks that they agree.
            this.BirthYearOption = birthYear;
            // Height is an int and Weight below is a float. Neither value is range-checked or
            // unit-converted here, so a negative or zero measure is stored as given.
            this.HeightOption = height;
            this.WeightOption = weight;
            // The name variants (first, last, TV family, local and passport names) are separate
            // optional fields. Any combination of them may be present or absent.
            this.FirstNameOption = firstName;
            this.LastNameOption = lastName;
            this.TvFamilyNameOption = tvFamilyName;
            this.LocalFirstNameOption = localFirstName;
            this.PassportFirstNameOption = passportFirstName;
            // This is the last assignment. Once it runs, every field has either the caller's value
            // or its default Option, and no other initialization follows.
            this.PassportLastNameOption = passportLastName;
        }

        /// <summary>
        /// Defines Status
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ParticipantStatus?> StatusOption { get; private set; }

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [JsonPropertyName("status")]
        public ParticipantStatus? Status { get { return this.StatusOption; } set { this.StatusOption = new Option<ParticipantStatus?>(value); }}

        /// <summary>
        /// Gets or Sets BirthDate
        /// </summary>
        [JsonPropertyName("birthDate")]
        public string BirthDate { get; set; }

        /// <summary>
        /// Defines Id
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> IdOption { get; private set; }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonPropertyName("id")]
        public string Id { get { return this.IdOption; } set { this.IdOption = new Option<string>(value); }}

        /// <summary>
        /// Defines IsAlternate
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsAlternateOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsAlternate
        /// </summary>
        [JsonPropertyName("isAlternate")]
        public bool? IsAlternate { get { return this.IsAlternateOption; } set { this.IsAlternateOption = new Option<bool?>(value); }}

        /// <summary>
        /// Defines GenderId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> GenderIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets GenderId
        /// </summary>
        [JsonPropertyName("genderId")]
        public string GenderId { get { return this.GenderIdOption; } set { this.GenderIdOption = new Option<string>(value); }}

        /// <summary>
        /// Defines OrganizationId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> OrganizationIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets OrganizationId
        /// </summary>
        [JsonPropertyName("organizationId")]
        public string OrganizationId { get { return this.OrganizationIdOption; } set { this.OrganizationIdOption = new Option<string>(value); }}

        /// <summary>
        /// Defines FederationId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> FederationIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets FederationId
        /// </summary>
        [JsonPropertyName("federationId")]
        public string FederationId { get { return this.FederationIdOption; } set { this.FederationIdOption = new Option<string>(value); }}

        /// <summary>
        /// Defines Names
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<AthleteParticipantNames> NamesOption { get; private set; }

        /// <summary>
        /// Gets or Sets Names
        /// </summary>
        [JsonPropertyName("names")]
        public AthleteParticipantNames Names { get { return this.NamesOption; } set { this.NamesOption = new Option<AthleteParticipantNames>(value); }}

        /// <summary>
        /// Defines ShirtName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ShirtNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets ShirtName
        /// </summary>
        [JsonPropertyName("shirtName")]
        public string ShirtName { get { return this.ShirtNameOption; } set { this.ShirtNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines LocalLastName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LocalLastNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets LocalLastName
        /// </summary>
        [JsonPropertyName("localLastName")]
        public string LocalLastName { get { return this.LocalLastNameOption; } set { this.LocalLastNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines ClubName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ClubNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets ClubName
        /// </summary>
        [JsonPropertyName("clubName")]
        public string ClubName { get { return this.ClubNameOption; } set { this.ClubNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines Entries
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<EventRegistration>> EntriesOption { get; private set; }

        /// <summary>
        /// Gets or Sets Entries
        /// </summary>
        [JsonPropertyName("entries")]
        public List<EventRegistration> Entries { get { return this.EntriesOption; } set { this.EntriesOption = new Option<List<EventRegistration>>(value); }}

        /// <summary>
        /// Defines Nationality
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> NationalityOption { get; private set; }

        /// <summary>
        /// Gets or Sets Nationality
        /// </summary>
        [JsonPropertyName("nationality")]
        public string Nationality { get { return this.NationalityOption; } set { this.NationalityOption = new Option<string>(value); }}

        /// <summary>
        /// Defines BirthYear
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> BirthYearOption { get; private set; }

        /// <summary>
        /// Gets or Sets BirthYear
        /// </summary>
        [JsonPropertyName("birthYear")]
        public int? BirthYear { get { return this.BirthYearOption; } set { this.BirthYearOption = new Option<int?>(value); }}

        /// <summary>
        /// Defines Height
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> HeightOption { get; private set; }

        /// <summary>
        /// Gets or Sets Height
        /// </summary>
        [JsonPropertyName("height")]
        public int? Height { get { return this.HeightOption; } set { this.HeightOption = new Option<int?>(value); }}

        /// <summary>
        /// Defines Weight
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<float?> WeightOption { get; private set; }

        /// <summary>
        /// Gets or Sets Weight
        /// </summary>
        [JsonPropertyName("weight")]
        public float? Weight { get { return this.WeightOption; } set { this.WeightOption = new Option<float?>(value); }}

        /// <summary>
        /// Defines FirstName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> FirstNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets FirstName
        /// </summary>
        [JsonPropertyName("firstName")]
        public string FirstName { get { return this.FirstNameOption; } set { this.FirstNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines LastName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LastNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets LastName
        /// </summary>
        [JsonPropertyName("lastName")]
        public string LastName { get { return this.LastNameOption; } set { this.LastNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines TvFamilyName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> TvFamilyNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets TvFamilyName
        /// </summary>
        [JsonPropertyName("tvFamilyName")]
        public string TvFamilyName { get { return this.TvFamilyNameOption; } set { this.TvFamilyNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines LocalFirstName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LocalFirstNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets LocalFirstName
        /// </summary>
        [JsonPropertyName("localFirstName")]
        public string LocalFirstName { get { return this.LocalFirstNameOption; } set { this.LocalFirstNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines PassportFirstName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PassportFirstNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets PassportFirstName
        /// </summary>
        [JsonPropertyName("passportFirstName")]
        public string PassportFirstName { get { return this.PassportFirstNameOption; } set { this.PassportFirstNameOption = new Option<string>(value); }}

        /// <summary>
        /// Defines PassportLastName
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PassportLastNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets PassportLastName
        /// </summary>
        [JsonPropertyName("passportLastName")]
        public string PassportLastName { get { return this.PassportLastNameOption; } set { this.PassportLastNameOption = new Option<string>(value); }}

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The output is built line by line with a two-space indent per field and newline
            // separators. The field order follows the constructor parameters, so BirthDate comes
            // first even though Status is declared first.
            var sb = new StringBuilder();
            sb.Append("class GuideParticipant {\n");
            // BirthDate is a plain string, so a null value appends nothing and the line reads as
            // the label followed by an empty value.
            sb.Append("  BirthDate: ").Append(this.BirthDate).Append("\n");
            // Each optional field is read through its public getter, so the text shows the value
            // that the Option converts to rather than the Option itself.
            sb.Append("  Id: ").Append(this.Id).Append("\n");
            // The nullable value types here (Status, IsAlternate, BirthYear, Height, Weight) go
            // through the object overload of Append. A null appends nothing, and an enum member
            // appends its name.
            sb.Append("  Status: ").Append(this.Status).Append("\n");
            sb.Append("  IsAlternate: ").Append(this.IsAlternate).Append("\n");
            sb.Append("  GenderId: ").Append(this.GenderId).Append("\n");
            sb.Append("  OrganizationId: ").Append(this.OrganizationId).Append("\n");
            sb.Append("  FederationId: ").Append(this.FederationId).Append("\n");
            // Names is appended through the object overload of Append, so the text comes from
            // whatever ToString the AthleteParticipantNames type provides.
            sb.Append("  Names: ").Append(this.Names).Append("\n");
            sb.Append("  ShirtName: ").Append(this.ShirtName).Append("\n");
            sb.Append("  LocalLastName: ").Append(this.LocalLastName).Append("\n");
            sb.Append("  ClubName: ").Append(this.ClubName).Append("\n");
            // Entries goes through List<T>.ToString, which gives the list's type name. This line
            // therefore shows no EventRegistration values and no count.
            sb.Append("  Entries: ").Append(this.Entries).Append("\n");
            sb.Append("  Nationality: ").Append(this.Nationality).Append("\n");
            sb.Append("  BirthYear: ").Append(this.BirthYear).Append("\n");
            sb.Append("  Height: ").Append(this.Height).Append("\n");
            // Weight is a float appended through the object overload. Its text follows the current
            // culture's number format, so the decimal separator can differ between machines.
            sb.Append("  Weight: ").Append(this.Weight).Append("\n");
            sb.Append("  FirstName: ").Append(this.FirstName).Append("\n");
            sb.Append("  LastName: ").Append(this.LastName).Append("\n");
            sb.Append("  TvFamilyName: ").Append(this.TvFamilyName).Append("\n");
            sb.Append("  LocalFirstName: ").Append(this.LocalFirstName).Append("\n");
            sb.Append("  PassportFirstName: ").Append(this.PassportFirstName).Append("\n");
            sb.Append("  PassportLastName: ").Append(this.PassportLastName).Append("\n");
            // The closing brace carries its own trailing newline, so the returned string always
            // ends with "}\n". The string has no nested indentation for Names or Entries.
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // The validator yields an empty sequence. Validation through IValidatableObject
            // therefore never reports a problem for this object, whether BirthDate is empty, other
            // fields are missing, or numeric fields are out of any range.
            yield break;
        }
    }
}
