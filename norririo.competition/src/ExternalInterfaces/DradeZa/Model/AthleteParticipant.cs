namespace norririo.competition.ExternalInterfaces.DradeZa.Model 
{
    using System = global::System;

    /// <summary>
    /// Participant representing a so-called “Athlete”.
    /// </summary>
    public class AthleteParticipant : System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// System.Text.Json binds constructor parameters to JSON properties by name, so each
        /// parameter name must keep matching its JsonPropertyName (birthDate to "birthDate", id to
        /// "id"); renaming one breaks binding. birthDate and bib come first because they have no
        /// default and hold plain strings rather than Option wrappers.
        /// </summary>
        [System.Text.Json.Serialization.JsonConstructor]
        public AthleteParticipant(string birthDate, string bib, Client.Option<string> id = default, Client.Option<System.Nullable<ParticipantStatus>> status = default, Client.Option<System.Nullable<bool>> isAlternate = default, Client.Option<string> genderId = default, Client.Option<string> organizationId = default, Client.Option<string> federationId = default, Client.Option<AthleteParticipantNames> names = default, Client.Option<string> shirtName = default, Client.Option<string> localLastName = default, Client.Option<string> clubName = default, Client.Option<System.Collections.Generic.List<EventRegistration>> entries = default, Client.Option<string> nationality = default, Client.Option<System.Nullable<int>> birthYear = default, Client.Option<System.Nullable<int>> height = default, Client.Option<System.Nullable<float>> weight = default, Client.Option<string> firstName = default, Client.Option<string> lastName = default, Client.Option<string> tvFamilyName = default, Client.Option<string> localFirstName = default, Client.Option<string> passportFirstName = default, Client.Option<string> passportLastName = default)
        {
            // BirthDate and Bib are stored directly, while every other field below goes through
            // its Option so it stays distinct from an explicit null.
            BirthDate = birthDate;
            Bib = bib;
            // An omitted optional argument stays at default(Client.Option<T>), which the Option
            // properties keep apart from one set through the public setter.
            IdOption = id;
            StatusOption = status;
            IsAlternateOption = isAlternate;
            GenderIdOption = genderId;
            OrganizationIdOption = organizationId;
            FederationIdOption = federationId;
            NamesOption = names;
            ShirtNameOption = shirtName;
            LocalLastNameOption = localLastName;
            ClubNameOption = clubName;
            EntriesOption = entries;
            NationalityOption = nationality;
            BirthYearOption = birthYear;
            HeightOption = height;
            WeightOption = weight;
            FirstNameOption = firstName;
            LastNameOption = lastName;
            TvFamilyNameOption = tvFamilyName;
            LocalFirstNameOption = localFirstName;
            PassportFirstNameOption = passportFirstName;
            PassportLastNameOption = passportLastName;
        }

        /// <summary>
        /// Parameterless constructor for callers that fill the object through setters; all Option
        /// fields keep their default until a setter runs.
        /// </summary>
        public AthleteParticipant()
        {
        }

        /// <summary>
        /// The Option holds the value together with whether it was set at all; JsonIgnore keeps it
        /// out of the JSON so only the plain Status property is serialized.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<System.Nullable<ParticipantStatus>> StatusOption { get; private set; }

        /// <summary>
        /// Status reads and writes through StatusOption; the plain property and its Option always
        /// refer to the same data.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        public System.Nullable<ParticipantStatus> Status
        {
            // The getter depends on an explicit conversion from Client.Option<T> to T; what that
            // yields for an unset Option depends on that conversion.
            get { return (System.Nullable<ParticipantStatus>)StatusOption; }
            // Any assignment, null included, replaces the Option with one built from the value, so
            // the field is then treated as set even when the value is null.
            set { StatusOption = new Client.Option<System.Nullable<ParticipantStatus>>(value); }
        }

        [System.Text.Json.Serialization.JsonPropertyName("birthDate")]
        public string BirthDate { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("bib")]
        public string Bib { get; set; }

        /// <summary>
        /// The same Option and plain-property pattern repeats for every optional field below; the
        /// Option setters are private, so outside code changes a field only through its plain
        /// property or the constructor.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> IdOption { get; private set; }

        /// <summary>
        /// ID of the participant in the related OVR (only Id if OVR version &gt;= 10.4). Examples: 1234567890ABCDEF-3923, 49033EF2E80405103A8A-003
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id
        {
            get { return (string)IdOption; }
            // Assigning null here still marks Id as given, unlike never assigning it.
            set { IdOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<System.Nullable<bool>> IsAlternateOption { get; private set; }

        /// <summary>
        /// Set to `true` if the belonging athlete is a swimming “Alternate”.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("isAlternate")]
        public System.Nullable<bool> IsAlternate
        {
            get { return (System.Nullable<bool>)IsAlternateOption; }
            // Null, true and false are three separate states here, and an unset Option is a
            // fourth.
            set { IsAlternateOption = new Client.Option<System.Nullable<bool>>(value); }
        }

        /// <summary>
        /// ID of the belonging gender.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> GenderIdOption { get; private set; }

        /// <summary>
        /// ID of the belonging gender.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("genderId")]
        public string GenderId
        {
            get { return (string)GenderIdOption; }
            set { GenderIdOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> OrganizationIdOption { get; private set; }

        /// <summary>
        /// ID of the belonging organization participant.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("organizationId")]
        public string OrganizationId
        {
            get { return (string)OrganizationIdOption; }
            set { OrganizationIdOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> FederationIdOption { get; private set; }

        /// <summary>
        /// ID of the belonging federation participant.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("federationId")]
        public string FederationId
        {
            get { return (string)FederationIdOption; }
            set { FederationIdOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<AthleteParticipantNames> NamesOption { get; private set; }

        [System.Text.Json.Serialization.JsonPropertyName("names")]
        public AthleteParticipantNames Names
        {
            // The cast returns the reference held in NamesOption, so changes made to the returned
            // object show through this property.
            get { return (AthleteParticipantNames)NamesOption; }
            set { NamesOption = new Client.Option<AthleteParticipantNames>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> ShirtNameOption { get; private set; }

        [System.Text.Json.Serialization.JsonPropertyName("shirtName")]
        public string ShirtName
        {
            get { return (string)ShirtNameOption; }
            // Any assignment, null included, records ShirtName as given.
            set { ShirtNameOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> LocalLastNameOption { get; private set; }

        /// <summary>
        /// Last name of the athlete in the local alphabet. If absent, refer to the last name in the field `names`.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("localLastName")]
        public string LocalLastName
        {
            get { return (string)LocalLastNameOption; }
            set { LocalLastNameOption = new Client.Option<string>(value); }
        }

        /// <summary>
        /// Name of the athlete’s club. Example: `Lancaster Corsairs`.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> ClubNameOption { get; private set; }

        /// <summary>
        /// Name of the athlete’s club. Example: `Lancaster Corsairs`.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("clubName")]
        public string ClubName
        {
            get { return (string)ClubNameOption; }
            set { ClubNameOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<System.Collections.Generic.List<EventRegistration>> EntriesOption { get; private set; }

        /// <summary>
        /// Array of the event registrations (only relevant in case of Athletics competitions).
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("entries")]
        public System.Collections.Generic.List<EventRegistration> Entries
        {
            get { return (System.Collections.Generic.List<EventRegistration>)EntriesOption; }
            // The list reference is stored as given, so a caller who later changes that list also
            // changes Entries.
            set { EntriesOption = new Client.Option<System.Collections.Generic.List<EventRegistration>>(value); }
        }

        /// <summary>
        /// Nationality of the athlete expressed in either:
        /// * IOC three letter code, **OR**
        /// * IOC three letter code in conjunction with a comma and a hyphen as separators, followed by a three-digit number. `SUI` and `SUI,-010` refer to the same IOC code part in Switzerland.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> NationalityOption { get; private set; }

        /// <summary>
        /// Nationality of the athlete expressed in either:
        /// * IOC three letter code, **OR**
        /// * IOC three letter code in conjunction with a comma and a hyphen as separators, followed by a three-digit number. `SUI` and `SUI,-010` refer to the same IOC code part in Switzerland.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("nationality")]
        public string Nationality
        {
            get { return (string)NationalityOption; }
            // The setter stores the text as given; neither the setter nor Validate checks it
            // against the formats listed in the summary.
            set { NationalityOption = new Client.Option<string>(value); }
        }

        /// <summary>
        /// Year of birth of the athlete. Example: `1988`.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<System.Nullable<int>> BirthYearOption { get; private set; }

        /// <summary>
        /// Year of birth of the athlete. Example: `1988`.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("birthYear")]
        public System.Nullable<int> BirthYear
        {
            get { return (System.Nullable<int>)BirthYearOption; }
            // The setter accepts any int, with no range check; Validate checks nothing either.
            set { BirthYearOption = new Client.Option<System.Nullable<int>>(value); }
        }

        /// <summary>
        /// Height of the athlete in cm.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<System.Nullable<int>> HeightOption { get; private set; }

        /// <summary>
        /// Height of the athlete in cm.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("height")]
        public System.Nullable<int> Height
        {
            get { return (System.Nullable<int>)HeightOption; }
            // Height is a whole number with no bounds applied in this class.
            set { HeightOption = new Client.Option<System.Nullable<int>>(value); }
        }

        /// <summary>
        /// Weight of the athlete in kg.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<System.Nullable<float>> WeightOption { get; private set; }

        /// <summary>
        /// Weight of the athlete in kg.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("weight")]
        public System.Nullable<float> Weight
        {
            get { return (System.Nullable<float>)WeightOption; }
            // Weight is a float, so a value such as 72.5 keeps its fraction; no bounds are
            // applied.
            set { WeightOption = new Client.Option<System.Nullable<float>>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> FirstNameOption { get; private set; }

        /// <summary>
        /// First name of the athlete, typically the personal name in the Latin alphabet. Preferred to be used in case of doubles. If absent, refer to the first name in the field `names`.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("firstName")]
        public string FirstName
        {
            get { return (string)FirstNameOption; }
            set { FirstNameOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> LastNameOption { get; private set; }

        /// <summary>
        /// Last name of the athlete in the Latin alphabet. Preferred to be used in case of doubles. If absent, refer to the last name in the field `names`.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("lastName")]
        public string LastName
        {
            get { return (string)LastNameOption; }
            set { LastNameOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> TvFamilyNameOption { get; private set; }

        /// <summary>
        /// First name of the athlete. In case of conflicting first names, the TV family name can be defined if needed to differentiate the athlete. TV family name is to be treated as a first name.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("tvFamilyName")]
        public string TvFamilyName
        {
            get { return (string)TvFamilyNameOption; }
            set { TvFamilyNameOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> LocalFirstNameOption { get; private set; }

        /// <summary>
        /// First name of the athlete in the local alphabet. If absent, refer to the first name in the field `names`.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("localFirstName")]
        public string LocalFirstName
        {
            get { return (string)LocalFirstNameOption; }
            set { LocalFirstNameOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> PassportFirstNameOption { get; private set; }

        /// <summary>
        /// First name of the athlete, typically the personal name on the documents varying from the content of tag `firstName`. To be used in situations in which the firstname contains non-alphabetical characters or combinations of nonalphabetical and alphabetical characters.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("passportFirstName")]
        public string PassportFirstName
        {
            get { return (string)PassportFirstNameOption; }
            set { PassportFirstNameOption = new Client.Option<string>(value); }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Client.Option<string> PassportLastNameOption { get; private set; }

        /// <summary>
        /// Last name of the athlete in the Latin alphabet, typically the personal name on the documents varying from the content of tag `lastName`. To be used in situations in which the lastname contains non-alphabetical characters or combinations of nonalphabetical and alphabetical characters.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("passportLastName")]
        public string PassportLastName
        {
            get { return (string)PassportLastNameOption; }
            set { PassportLastNameOption = new Client.Option<string>(value); }
        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Every field is written, null ones included, as "Name: " followed by an empty value.
            var sb = new System.Text.StringBuilder();
            sb.Append("class AthleteParticipant {\n");
            sb.Append("  BirthDate: ").Append(BirthDate).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            // Nullable values print empty when null and use their own ToString otherwise.
            sb.Append("  Status: ").Append(Status).Append("\n");
            sb.Append("  IsAlternate: ").Append(IsAlternate).Append("\n");
            sb.Append("  GenderId: ").Append(GenderId).Append("\n");
            sb.Append("  OrganizationId: ").Append(OrganizationId).Append("\n");
            sb.Append("  FederationId: ").Append(FederationId).Append("\n");
            // Names is a nested object, so this line shows that object's ToString output.
            sb.Append("  Names: ").Append(Names).Append("\n");
            sb.Append("  ShirtName: ").Append(ShirtName).Append("\n");
            sb.Append("  LocalLastName: ").Append(LocalLastName).Append("\n");
            sb.Append("  ClubName: ").Append(ClubName).Append("\n");
            // A List prints its type name rather than its items, since List<T> does not override
            // ToString.
            sb.Append("  Entries: ").Append(Entries).Append("\n");
            sb.Append("  Nationality: ").Append(Nationality).Append("\n");
            sb.Append("  BirthYear: ").Append(BirthYear).Append("\n");
            sb.Append("  Height: ").Append(Height).Append("\n");
            sb.Append("  Weight: ").Append(Weight).Append("\n");
            sb.Append("  FirstName: ").Append(FirstName).Append("\n");
            sb.Append("  LastName: ").Append(LastName).Append("\n");
            sb.Append("  TvFamilyName: ").Append(TvFamilyName).Append("\n");
            sb.Append("  LocalFirstName: ").Append(LocalFirstName).Append("\n");
            sb.Append("  PassportFirstName: ").Append(PassportFirstName).Append("\n");
            sb.Append("  PassportLastName: ").Append(PassportLastName).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>Validates the object.</summary>
        /// <returns>Validation results</returns>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // No rules are checked: any combination of fields, including a null BirthDate or Bib,
            // passes validation.
            yield break;
        }
    }
}
