/*
 * Holds the program's shared reference data in static properties: event, class, points, record,
 * rule and nation tables, plus the base athlete, club, relay and team lists. LoadDefinitions fills
 * the culture-dependent tables from a folder named after the culture under the settings path. It
 * also fills two international tables from the "int-INT" folder. SaveDefinitions writes the
 * non-null tables back to the same file names. LoadAtlVer and SaveAtlVer handle the four base
 * lists separately, directly under the settings path and through NewtonsoftJsonSettings. Every
 * property is a public static setter, so any caller can replace a table between loads.
 */
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using NLog;
using norririo.competition.JsonData;
using norririo.competition.JsonData.BaseData;
using norririo.torrazo;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition {
    public static class StaticJsonStore {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        #region JsonStore Properties

        /// <summary>
        /// Filled only from the "int-INT" folder, whatever culture is requested, so they stay
        /// available beside the culture-specific JEvents and JGlobalClasses.
        /// </summary>
        public static JsonEvents International_JEvents { get; set; }
        public static JsonClasses International_JClasses { get; set; }

        public static JsonPointtables JPointtables { get; set; }

        /// <summary>
        /// Read from the settings root rather than a culture folder, so the same custom classes
        /// apply to every culture.
        /// </summary>
        public static JsonClasses JCustomClasses { get; set; }

        public static JsonClasses JGlobalClasses { get; set; }
        public static JsonIaafPoints JIaafPoints { get; set; }

        public static JsonEvents JEvents { get; set; }

        public static JsonRecords JRecords { get; set; }

        public static JsonIntermediateTimes JIntermediateTimes { get; set; }

        public static JsonEventsClasses JEventsClasses { get; set; }

        public static JsonEvaluationClasses JEvaluationClasses { get; set; }

        public static JsonEvaluationEvents JEvaluationEvents { get; set; }

        public static JsonMastersfactors JMastersfactors { get; set; }

        public static JsonNations JNations { get; set; }

        public static JsonCountries JCountries { get; set; }

        public static JsonPoints JPoints { get; set; }

        public static JsonDsqRules JDsqRules { get; set; }

        public static JsonRazas JRazas { get; set; }

        public static JsonWorldAthleticsScorePoints JWorldAthleticsScorePoints { get; set; }

        public static JsonDbsjScorePoints JDbsjScorePoints { get; set; }
        
        public static JsonRazas JYouthRazas { get; set; }
        
        public static JsonNationalParapoints JGermanParapoints { get; set; }
        
        public static JsonNationalParapoints JAustrianParapoints { get; set; }
        
        public static JsonNationalParapoints JSwissParapoints { get; set; }
        /// <summary>
        /// These four lists are not touched by LoadDefinitions or SaveDefinitions; only LoadAtlVer
        /// and SaveAtlVer read and write them.
        /// </summary>
        public static JsonBaseAthletes  JBaseAthletes { get; set; }
        public static JsonBaseClubs  JBaseClubs { get; set; }
        public static JsonBaseRelays  JBaseRelays { get; set; }
        public static JsonBaseTeams  JBaseTeams { get; set; }

        #endregion

        /// <summary>
        /// Holds the culture after the null or empty fallback, so a null Culture and "int-INT" both
        /// count as the same loaded culture.
        /// </summary>
        public static string LastLoadedCulture { get; private set; }

        /// <summary>
        /// Replaces every definition table with a fresh load, unless the effective culture equals
        /// LastLoadedCulture and force is false. Each table is a separate JsonSettings.Load call
        /// whose result is assigned straight to its property.
        /// </summary>
        public static void LoadDefinitions(string SettingsPath, string Culture, bool force = false) {
            const string normalizedCulture = "int-INT";

            // A null or empty Culture falls back to the international folder name.
            string culture = normalizedCulture;
            if (!string.IsNullOrEmpty(Culture)) {
                culture = Culture;
            }

            // Skipping here leaves all tables as they were, including any changes made in memory
            // since the last load; pass force to re-read them from disk.
            if (!force && culture == LastLoadedCulture) {
                Log.Debug($"LoadDefinitions: skipping reload, culture unchanged: {culture}");
                return;
            }

            // For example, SettingsPath "Settings" and Culture "de-DE" give the folder
            // "Settings/de-DE".
            string cdir = Path.Combine(SettingsPath, culture);

            JGlobalClasses = JsonSettings.Load<JsonClasses>(Path.Combine(cdir, "get_classes_culture.json"), false, true);
            JCustomClasses = JsonSettings.Load<JsonClasses>(Path.Combine(SettingsPath, "Classes_Custom.json"), false, false);
            JEvaluationClasses = JsonSettings.Load<JsonEvaluationClasses>(Path.Combine(cdir, "get_evaluationclasses_culture.json"), false, true);
            JEvaluationEvents = JsonSettings.Load<JsonEvaluationEvents>(Path.Combine(cdir, "get_evaluationevents_culture.json"), false, true);
            JEvents = JsonSettings.Load<JsonEvents>(Path.Combine(cdir, "get_events_culture.json"), false, true);
            JEventsClasses = JsonSettings.Load<JsonEventsClasses>(Path.Combine(cdir, "get_eventsclasses_culture.json"), false, true);
            JMastersfactors = JsonSettings.Load<JsonMastersfactors>(Path.Combine(cdir, "get_mastersfactors.json"), false, true);
            JNations = JsonSettings.Load<JsonNations>(Path.Combine(cdir, "get_nations.json"), false, true);
            JCountries = JsonSettings.Load<JsonCountries>(Path.Combine(cdir, "get_ioc_codes.json"), false, true);
            JPointtables = JsonSettings.Load<JsonPointtables>(Path.Combine(cdir, "get_pointtables.json"), false, true);
            JPoints = JsonSettings.Load<JsonPoints>(Path.Combine(cdir, "get_points.json"), false, true);
            JDsqRules = JsonSettings.Load<JsonDsqRules>(Path.Combine(cdir, "get_dsqrules.json"), false, true);
            JIntermediateTimes = JsonSettings.Load<JsonIntermediateTimes>(Path.Combine(cdir, "get_intermediate_times.json"), false, true);
            JRecords = JsonSettings.Load<JsonRecords>(Path.Combine(cdir, "get_records.json"), false, true);
            JIaafPoints = JsonSettings.Load<JsonIaafPoints>(Path.Combine(cdir, "get_IAAF_points.json"), false, true);
            JRazas = JsonSettings.Load<JsonRazas>(Path.Combine(cdir, "get_raza.json"), false, true);
            JYouthRazas = JsonSettings.Load<JsonRazas>(Path.Combine(cdir, "get_youth_raza.json"), false, true);
            JGermanParapoints = JsonSettings.Load<JsonNationalParapoints>(Path.Combine(cdir, "get_german_para.json"), false, true);
            JAustrianParapoints = JsonSettings.Load<JsonNationalParapoints>(Path.Combine(cdir, "get_austria_para.json"), false, true);
            JSwissParapoints = JsonSettings.Load<JsonNationalParapoints>(Path.Combine(cdir, "get_swiss_para.json"), false, true);
            JWorldAthleticsScorePoints = JsonSettings.Load<JsonWorldAthleticsScorePoints>(Path.Combine(cdir, "get_wascore.json"), false, true);
            JDbsjScorePoints = JsonSettings.Load<JsonDbsjScorePoints>(Path.Combine(cdir, "get_dbsj_score.json"), false, true);


            // When the culture is itself "int-INT", this is the same folder as cdir, and the two
            // international tables are read again by their own Load calls.
            string intdir = Path.Combine(SettingsPath, normalizedCulture);

            International_JEvents = JsonSettings.Load<JsonEvents>(Path.Combine(intdir, "get_events_culture.json"), false, true);
            International_JClasses = JsonSettings.Load<JsonClasses>(Path.Combine(intdir, "get_classes_culture.json"), false, true);

            SetupKiLaDefinitions(culture);

            // Set only after all loads have run, so if a load throws, the culture is not recorded
            // and the next call tries again.
            LastLoadedCulture = culture;
        }

        /// <summary>
        /// Uses the same culture fallback and folder layout as LoadDefinitions, so each table it
        /// writes goes to the file it was read from. Null tables are skipped instead of overwriting
        /// their file.
        /// </summary>
        public static void SaveDefinitions(string SettingsPath, string Culture) {
            const string normalizedCulture = "int-INT";
            string culture = normalizedCulture;
            if (!string.IsNullOrEmpty(Culture)) {
                culture = Culture;
            }

            string cdir = Path.Combine(SettingsPath, culture);

            if (JGlobalClasses != null) JGlobalClasses.Save(Path.Combine(cdir, "get_classes_culture.json"));
            if (JCustomClasses != null) JCustomClasses.Save(Path.Combine(SettingsPath, "Classes_Custom.json"));
            if (JEvaluationClasses != null) JEvaluationClasses.Save(Path.Combine(cdir, "get_evaluationclasses_culture.json"));
            if (JEvaluationEvents != null) JEvaluationEvents.Save(Path.Combine(cdir, "get_evaluationevents_culture.json"));
            if (JEvents != null) JEvents.Save(Path.Combine(cdir, "get_events_culture.json"));
            if (JEventsClasses != null) JEventsClasses.Save(Path.Combine(cdir, "get_eventsclasses_culture.json"));

            if (JMastersfactors != null) JMastersfactors.Save(Path.Combine(cdir, "get_mastersfactors.json"));
            if (JNations != null) JNations.Save(Path.Combine(cdir, "get_nations.json"));
            if (JCountries != null) JCountries.Save(Path.Combine(cdir, "get_ioc_codes.json"));
            if (JPointtables != null) JPointtables.Save(Path.Combine(cdir, "get_pointtables.json"));
            if (JPoints != null) JPoints.Save(Path.Combine(cdir, "get_points.json"));
            if (JDsqRules != null) JDsqRules.Save(Path.Combine(cdir, "get_dsqrules.json"));
            if (JIntermediateTimes != null) JIntermediateTimes.Save(Path.Combine(cdir, "get_intermediate_times.json"));
            if (JRecords != null) JRecords.Save(Path.Combine(cdir, "get_records.json"));
            if (JRazas != null) JRazas.Save(Path.Combine(cdir, "get_raza.json"));
            if (JYouthRazas != null) JYouthRazas.Save(Path.Combine(cdir, "get_youth_raza.json"));
            if (JGermanParapoints != null) JGermanParapoints.Save(Path.Combine(cdir, "get_german_para.json"));
            if (JIaafPoints != null) JIaafPoints.Save(Path.Combine(cdir, "get_IAAF_points.json"));
        }
        /// <summary>
        /// Writes each non-null base list to its file in the settings root.
        /// </summary>
        public static void SaveAtlVer(string SettingsPath) {
            if (JBaseAthletes != null) JBaseAthletes.Save(Path.Combine(SettingsPath, "base_athletes.json"));
                if (JBaseClubs != null) JBaseClubs.Save(Path.Combine(SettingsPath, "base_clubs.json"));
                if (JBaseRelays != null) JBaseRelays.Save(Path.Combine(SettingsPath, "base_relays.json"));
                if (JBaseTeams != null) JBaseTeams.Save(Path.Combine(SettingsPath, "base_teams.json"));
        }

        /// <summary>
        /// Loads the four base lists from the settings root. Any list whose Load returns null is
        /// replaced by a new empty instance, so after this call none of the four properties is
        /// null.
        /// </summary>
        public static void LoadAtlVer(string SettingsPath) {

            JBaseAthletes = NewtonsoftJsonSettings.Load<JsonBaseAthletes>(Path.Combine(SettingsPath, "base_athletes.json"));
            if (JBaseAthletes == null)
            {
                JBaseAthletes = new JsonBaseAthletes();
            }

            JBaseClubs = NewtonsoftJsonSettings.Load<JsonBaseClubs>(Path.Combine(SettingsPath, "base_clubs.json"));
            if (JBaseClubs == null)
            {
                JBaseClubs = new JsonBaseClubs();
            }

            JBaseRelays = NewtonsoftJsonSettings.Load<JsonBaseRelays>(Path.Combine(SettingsPath, "base_relays.json"));
            if (JBaseRelays == null)
            {
                JBaseRelays = new JsonBaseRelays();
            }

            JBaseTeams = NewtonsoftJsonSettings.Load<JsonBaseTeams>(Path.Combine(SettingsPath, "base_teams.json"));
            if (JBaseTeams == null)
            {
                JBaseTeams = new JsonBaseTeams();
            }
        }
        #region Setup Definitions

        public static void SetupKiLaDefinitions(string Culture) {
        }

        #endregion
    }
}
