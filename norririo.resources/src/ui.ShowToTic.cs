/*
 * Exposes a block of user-interface texts as read-only static string properties on the partial ui
 * class, each fetching its text by key at the moment it is read. Every getter passes a literal
 * key, spelled exactly like its own property name, together with resourceCulture to
 * ResourceManager.GetString and returns the result unchanged, with no caching, formatting or
 * fallback in this file. Because resourceCulture is read on each access, the same property can
 * return different text once that value changes. No property depends on another, so they can be
 * read in any order and any number of times.
 */
namespace norririo.resources {
    public partial class ui {
        
        /// <summary>
        /// The key literal "showExtendedView" is what links this property to its entry in the
        /// resource data. Renaming the property alone leaves the lookup intact, but editing the
        /// literal sends the lookup to a different entry, or to none.
        /// </summary>
        public static string showExtendedView {
            get {
                // The lookup runs again on every read, because nothing here stores the returned
                // string. Reading the property in a loop repeats the call each time and picks up
                // the culture as it is at that moment.
                return ResourceManager.GetString("showExtendedView", resourceCulture);
            }
        }
        
        /// <summary>
        /// Whatever the lookup yields for "showHighPrecisionDistance" is returned unchanged. If the
        /// entry is missing, this getter supplies no default text of its own, so callers receive
        /// the lookup's own result directly.
        /// </summary>
        public static string showHighPrecisionDistance {
            get {
                return ResourceManager.GetString("showHighPrecisionDistance", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps its underscores exactly as written in "sidepane_log_schedule". The lookup
        /// uses this literal, not a reworked form of the property name, so both spellings have to
        /// stay in step with the resource data.
        /// </summary>
        public static string sidepane_log_schedule {
            get {
                return ResourceManager.GetString("sidepane_log_schedule", resourceCulture);
            }
        }
        
        /// <summary>
        /// signature, signature_colon and signature_underline are three separate keys. Each text is
        /// translated and looked up on its own, so changing one entry leaves the other two as they
        /// were.
        /// </summary>
        public static string signature {
            get {
                return ResourceManager.GetString("signature", resourceCulture);
            }
        }
        
        public static string signature_colon {
            get {
                return ResourceManager.GetString("signature_colon", resourceCulture);
            }
        }
        
        public static string signature_underline {
            get {
                return ResourceManager.GetString("signature_underline", resourceCulture);
            }
        }
        
        /// <summary>
        /// The single_ keys are independent entries that share only a naming prefix: athlete
        /// number, bib, cup points, entries, event and performance number. Nothing here builds one
        /// from another, and adding a new single_ text needs both a property and a matching
        /// resource entry.
        /// </summary>
        public static string single_athlete_number {
            get {
                return ResourceManager.GetString("single_athlete_number", resourceCulture);
            }
        }
        
        public static string single_bib_colon {
            get {
                return ResourceManager.GetString("single_bib_colon", resourceCulture);
            }
        }
        
        public static string single_cup_points {
            get {
                return ResourceManager.GetString("single_cup_points", resourceCulture);
            }
        }
        
        public static string single_entries {
            get {
                return ResourceManager.GetString("single_entries", resourceCulture);
            }
        }
        
        public static string single_event {
            get {
                return ResourceManager.GetString("single_event", resourceCulture);
            }
        }
        
        public static string single_performance_number {
            get {
                return ResourceManager.GetString("single_performance_number", resourceCulture);
            }
        }
        
        /// <summary>
        /// size and size_colon are distinct keys. The colon form is not produced by appending a
        /// character to size, so each needs its own entry in every culture the resource data
        /// covers.
        /// </summary>
        public static string size {
            get {
                return ResourceManager.GetString("size", resourceCulture);
            }
        }
        
        public static string size_colon {
            get {
                return ResourceManager.GetString("size_colon", resourceCulture);
            }
        }
        
        /// <summary>
        /// Six SlipImportField_ keys follow: AbsoluteTime, Bib, NettoTime, None, RelativeTime and
        /// Transponder. Each is fetched by its full literal, and the shared prefix has no effect on
        /// the lookup.
        /// </summary>
        public static string SlipImportField_AbsoluteTime {
            get {
                return ResourceManager.GetString("SlipImportField_AbsoluteTime", resourceCulture);
            }
        }
        
        public static string SlipImportField_Bib {
            get {
                return ResourceManager.GetString("SlipImportField_Bib", resourceCulture);
            }
        }
        
        public static string SlipImportField_NettoTime {
            get {
                return ResourceManager.GetString("SlipImportField_NettoTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// SlipImportField_None is an ordinary text entry like its neighbours. The word None in the
        /// key does not make this getter return null or skip the lookup.
        /// </summary>
        public static string SlipImportField_None {
            get {
                return ResourceManager.GetString("SlipImportField_None", resourceCulture);
            }
        }
        
        public static string SlipImportField_RelativeTime {
            get {
                return ResourceManager.GetString("SlipImportField_RelativeTime", resourceCulture);
            }
        }
        
        public static string SlipImportField_Transponder {
            get {
                return ResourceManager.GetString("SlipImportField_Transponder", resourceCulture);
            }
        }
        
        /// <summary>
        /// slvmeetingsetmode, slvsetmode and spvsetmode are used as the literal keys they are
        /// written as. Any change to their spelling must be made in the resource data as well, or
        /// the lookup no longer finds them.
        /// </summary>
        public static string slvmeetingsetmode {
            get {
                return ResourceManager.GetString("slvmeetingsetmode", resourceCulture);
            }
        }
        
        public static string slvsetmode {
            get {
                return ResourceManager.GetString("slvsetmode", resourceCulture);
            }
        }
        
        /// <summary>
        /// sort_bib and sort_bib_short are separate entries, as are sort_yob and sort_yob_short
        /// further down. The short form is looked up by its own key, not cut down from the longer
        /// text.
        /// </summary>
        public static string sort_bib {
            get {
                return ResourceManager.GetString("sort_bib", resourceCulture);
            }
        }
        
        public static string sort_bib_short {
            get {
                return ResourceManager.GetString("sort_bib_short", resourceCulture);
            }
        }
        
        public static string sort_club {
            get {
                return ResourceManager.GetString("sort_club", resourceCulture);
            }
        }
        
        /// <summary>
        /// sort_colon is its own key and is not sort_ followed by some other entry, so it needs a
        /// translation of its own.
        /// </summary>
        public static string sort_colon {
            get {
                return ResourceManager.GetString("sort_colon", resourceCulture);
            }
        }
        
        public static string sort_name {
            get {
                return ResourceManager.GetString("sort_name", resourceCulture);
            }
        }
        
        public static string sort_region {
            get {
                return ResourceManager.GetString("sort_region", resourceCulture);
            }
        }
        
        public static string sort_town {
            get {
                return ResourceManager.GetString("sort_town", resourceCulture);
            }
        }
        
        public static string sort_yob {
            get {
                return ResourceManager.GetString("sort_yob", resourceCulture);
            }
        }
        
        /// <summary>
        /// sort_yob_short is fetched by its own key, so shortening the sort_yob text does not
        /// change this result.
        /// </summary>
        public static string sort_yob_short {
            get {
                return ResourceManager.GetString("sort_yob_short", resourceCulture);
            }
        }
        
        public static string spvsetmode {
            get {
                return ResourceManager.GetString("spvsetmode", resourceCulture);
            }
        }
        
        /// <summary>
        /// sortByNation is written in camel case, unlike the neighbouring sort_ keys with
        /// underscores. The literal must match that exact spelling for the lookup to find its
        /// entry.
        /// </summary>
        public static string sortByNation {
            get {
                return ResourceManager.GetString("sortByNation", resourceCulture);
            }
        }
        
        /// <summary>
        /// source_events and source_file are two independent keys that only share a prefix.
        /// </summary>
        public static string source_events {
            get {
                return ResourceManager.GetString("source_events", resourceCulture);
            }
        }
        
        public static string source_file {
            get {
                return ResourceManager.GetString("source_file", resourceCulture);
            }
        }
        
        public static string speakerComment {
            get {
                return ResourceManager.GetString("speakerComment", resourceCulture);
            }
        }
        
        /// <summary>
        /// spk is used exactly as written, both as the property name and as the key.
        /// </summary>
        public static string spk {
            get {
                return ResourceManager.GetString("spk", resourceCulture);
            }
        }
        
        /// <summary>
        /// split_cup_points, split_evaluated_members, split_events and split_merge are four
        /// independent entries. A change to one translation does not reach the others.
        /// </summary>
        public static string split_cup_points {
            get {
                return ResourceManager.GetString("split_cup_points", resourceCulture);
            }
        }
        
        public static string split_evaluated_members {
            get {
                return ResourceManager.GetString("split_evaluated_members", resourceCulture);
            }
        }
        
        public static string split_events {
            get {
                return ResourceManager.GetString("split_events", resourceCulture);
            }
        }
        
        public static string split_merge {
            get {
                return ResourceManager.GetString("split_merge", resourceCulture);
            }
        }
        
        /// <summary>
        /// sprint_lanes and sprintlanes are two different keys that differ only by the underscore.
        /// Each property reads its own entry, and neither stands in for the other when one is
        /// absent.
        /// </summary>
        public static string sprint_lanes {
            get {
                return ResourceManager.GetString("sprint_lanes", resourceCulture);
            }
        }
        
        public static string sprintlanes {
            get {
                return ResourceManager.GetString("sprintlanes", resourceCulture);
            }
        }
        
        /// <summary>
        /// squad, squad_colon and squad_short are separate keys, just as squads, squadentries and
        /// the squads_ keys below are. The plural squads is its own entry and is not derived from
        /// squad.
        /// </summary>
        public static string squad {
            get {
                return ResourceManager.GetString("squad", resourceCulture);
            }
        }
        
        public static string squad_colon {
            get {
                return ResourceManager.GetString("squad_colon", resourceCulture);
            }
        }
        
        /// <summary>
        /// squad_delete_has_entries, squad_enter_name and squad_number_or_range_watermark return
        /// only text. Any checking they describe has to be done by callers, because nothing in this
        /// getter inspects squads or entries.
        /// </summary>
        public static string squad_delete_has_entries {
            get {
                return ResourceManager.GetString("squad_delete_has_entries", resourceCulture);
            }
        }
        
        public static string squad_enter_name {
            get {
                return ResourceManager.GetString("squad_enter_name", resourceCulture);
            }
        }
        
        public static string squad_number_or_range_watermark {
            get {
                return ResourceManager.GetString("squad_number_or_range_watermark", resourceCulture);
            }
        }
        
        public static string squad_short {
            get {
                return ResourceManager.GetString("squad_short", resourceCulture);
            }
        }
        
        public static string squadentries {
            get {
                return ResourceManager.GetString("squadentries", resourceCulture);
            }
        }
        
        public static string squads {
            get {
                return ResourceManager.GetString("squads", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three squads_ keys, add_startlist_with_entries, already_exists and input_number, are
        /// fetched by their full literal names, each independent of the others.
        /// </summary>
        public static string squads_add_startlist_with_entries {
            get {
                return ResourceManager.GetString("squads_add_startlist_with_entries", resourceCulture);
            }
        }
        
        public static string squads_already_exists {
            get {
                return ResourceManager.GetString("squads_already_exists", resourceCulture);
            }
        }
        
        public static string squads_input_number {
            get {
                return ResourceManager.GetString("squads_input_number", resourceCulture);
            }
        }
        
        /// <summary>
        /// Stadium_Competition starts with a capital letter while stadium_location does not. Each
        /// literal is passed exactly as written, so keep the case of each key in step with the
        /// resource data.
        /// </summary>
        public static string Stadium_Competition {
            get {
                return ResourceManager.GetString("Stadium_Competition", resourceCulture);
            }
        }
        
        public static string stadium_location {
            get {
                return ResourceManager.GetString("stadium_location", resourceCulture);
            }
        }
        
        /// <summary>
        /// staff and its three staff_ variants, jury, office and workers, are four distinct keys
        /// with no link between them in this code.
        /// </summary>
        public static string staff {
            get {
                return ResourceManager.GetString("staff", resourceCulture);
            }
        }
        
        public static string staff_jury {
            get {
                return ResourceManager.GetString("staff_jury", resourceCulture);
            }
        }
        
        public static string staff_office {
            get {
                return ResourceManager.GetString("staff_office", resourceCulture);
            }
        }
        
        public static string staff_workers {
            get {
                return ResourceManager.GetString("staff_workers", resourceCulture);
            }
        }
        
        /// <summary>
        /// stand_alone and standard are unrelated keys even though their spelling is close, and
        /// each getter fetches only its own entry.
        /// </summary>
        public static string stand_alone {
            get {
                return ResourceManager.GetString("stand_alone", resourceCulture);
            }
        }
        
        public static string standard {
            get {
                return ResourceManager.GetString("standard", resourceCulture);
            }
        }
        
        /// <summary>
        /// The start_ group runs from start_allowance to start_weather. Each key is looked up
        /// separately, so a screen that shows several of these texts makes one call per property it
        /// reads.
        /// </summary>
        public static string start_allowance {
            get {
                return ResourceManager.GetString("start_allowance", resourceCulture);
            }
        }
        
        /// <summary>
        /// start_bib_is_not_valid yields text only. Whether a bib is valid is decided elsewhere,
        /// since this getter takes no input.
        /// </summary>
        public static string start_bib_is_not_valid {
            get {
                return ResourceManager.GetString("start_bib_is_not_valid", resourceCulture);
            }
        }
        
        public static string start_clock {
            get {
                return ResourceManager.GetString("start_clock", resourceCulture);
            }
        }
        
        public static string start_colon {
            get {
                return ResourceManager.GetString("start_colon", resourceCulture);
            }
        }
        
        public static string start_competition_creation {
            get {
                return ResourceManager.GetString("start_competition_creation", resourceCulture);
            }
        }
        
        public static string start_export {
            get {
                return ResourceManager.GetString("start_export", resourceCulture);
            }
        }
        
        public static string start_height {
            get {
                return ResourceManager.GetString("start_height", resourceCulture);
            }
        }
        
        public static string start_import {
            get {
                return ResourceManager.GetString("start_import", resourceCulture);
            }
        }
        
        public static string start_now {
            get {
                return ResourceManager.GetString("start_now", resourceCulture);
            }
        }
        
        public static string start_time {
            get {
                return ResourceManager.GetString("start_time", resourceCulture);
            }
        }
        
        /// <summary>
        /// start_update_download_notification is a plain text lookup. It starts no download and
        /// raises no notification.
        /// </summary>
        public static string start_update_download_notification {
            get {
                return ResourceManager.GetString("start_update_download_notification", resourceCulture);
            }
        }
        
        public static string start_weather {
            get {
                return ResourceManager.GetString("start_weather", resourceCulture);
            }
        }
        
        /// <summary>
        /// startlist and startlists are separate keys, and startlists is not formed by adding a
        /// letter to the startlist text.
        /// </summary>
        public static string startlist {
            get {
                return ResourceManager.GetString("startlist", resourceCulture);
            }
        }
        
        /// <summary>
        /// startlist_bib_not_found is a standalone message key with no caption partner among these
        /// properties.
        /// </summary>
        public static string startlist_bib_not_found {
            get {
                return ResourceManager.GetString("startlist_bib_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        /// The competitor_found caption and text are two lookups. A dialog that reads both makes
        /// two calls, each using resourceCulture as it stands at that read.
        /// </summary>
        public static string startlist_bib_submission_competitor_found_caption {
            get {
                return ResourceManager.GetString("startlist_bib_submission_competitor_found_caption", resourceCulture);
            }
        }
        
        public static string startlist_bib_submission_competitor_found_text {
            get {
                return ResourceManager.GetString("startlist_bib_submission_competitor_found_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// startlist_competitor_already_set and its in_other_squad and in_other_timeslot variants
        /// are three independent keys, so each variant needs its own translated entry.
        /// </summary>
        public static string startlist_competitor_already_set {
            get {
                return ResourceManager.GetString("startlist_competitor_already_set", resourceCulture);
            }
        }
        
        public static string startlist_competitor_already_set_in_other_squad {
            get {
                return ResourceManager.GetString("startlist_competitor_already_set_in_other_squad", resourceCulture);
            }
        }
        
        public static string startlist_competitor_already_set_in_other_timeslot {
            get {
                return ResourceManager.GetString("startlist_competitor_already_set_in_other_timeslot", resourceCulture);
            }
        }
        
        /// <summary>
        /// The in_other_squad and in_other_timeslot keys each come as a caption and a move text,
        /// four entries in all. None of them is composed from another.
        /// </summary>
        public static string startlist_competitor_in_other_squad_caption {
            get {
                return ResourceManager.GetString("startlist_competitor_in_other_squad_caption", resourceCulture);
            }
        }
        
        public static string startlist_competitor_in_other_squad_move {
            get {
                return ResourceManager.GetString("startlist_competitor_in_other_squad_move", resourceCulture);
            }
        }
        
        public static string startlist_competitor_in_other_timeslot_caption {
            get {
                return ResourceManager.GetString("startlist_competitor_in_other_timeslot_caption", resourceCulture);
            }
        }
        
        public static string startlist_competitor_in_other_timeslot_move {
            get {
                return ResourceManager.GetString("startlist_competitor_in_other_timeslot_move", resourceCulture);
            }
        }
        
        /// <summary>
        /// startlist_entry_edit, startlist_file and startlist_generator have parallels among the
        /// summary_ keys further down. The two sets share no entries, so editing one set's text
        /// does not touch the other.
        /// </summary>
        public static string startlist_entry_edit {
            get {
                return ResourceManager.GetString("startlist_entry_edit", resourceCulture);
            }
        }
        
        public static string startlist_file {
            get {
                return ResourceManager.GetString("startlist_file", resourceCulture);
            }
        }
        
        public static string startlist_generator {
            get {
                return ResourceManager.GetString("startlist_generator", resourceCulture);
            }
        }
        
        /// <summary>
        /// startlist_guidemissing, startlist_laneblocked, startlist_no_availableLanes and
        /// startlist_no_free_position are separate message keys. startlist_no_availableLanes mixes
        /// underscores and camel case, and its literal must keep that form.
        /// </summary>
        public static string startlist_guidemissing {
            get {
                return ResourceManager.GetString("startlist_guidemissing", resourceCulture);
            }
        }
        
        public static string startlist_laneblocked {
            get {
                return ResourceManager.GetString("startlist_laneblocked", resourceCulture);
            }
        }
        
        public static string startlist_no_availableLanes {
            get {
                return ResourceManager.GetString("startlist_no_availableLanes", resourceCulture);
            }
        }
        
        public static string startlist_no_free_position {
            get {
                return ResourceManager.GetString("startlist_no_free_position", resourceCulture);
            }
        }
        
        /// <summary>
        /// no_groups_found and no_heats_found each have a caption and text pair. A caption and text
        /// from different pairs can be read together without error, because nothing here ties a
        /// caption to its text.
        /// </summary>
        public static string startlist_no_groups_found_caption {
            get {
                return ResourceManager.GetString("startlist_no_groups_found_caption", resourceCulture);
            }
        }
        
        public static string startlist_no_groups_found_text {
            get {
                return ResourceManager.GetString("startlist_no_groups_found_text", resourceCulture);
            }
        }
        
        public static string startlist_no_heats_found_caption {
            get {
                return ResourceManager.GetString("startlist_no_heats_found_caption", resourceCulture);
            }
        }
        
        public static string startlist_no_heats_found_text {
            get {
                return ResourceManager.GetString("startlist_no_heats_found_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// startlist_sameclub_heat and startlist_sameclub_neighbour are two keys. They return text
        /// only, and any rule about clubs is applied elsewhere.
        /// </summary>
        public static string startlist_sameclub_heat {
            get {
                return ResourceManager.GetString("startlist_sameclub_heat", resourceCulture);
            }
        }
        
        public static string startlist_sameclub_neighbour {
            get {
                return ResourceManager.GetString("startlist_sameclub_neighbour", resourceCulture);
            }
        }
        
        /// <summary>
        /// set_all_events has a caption and text pair like the other startlist dialogs, and each
        /// half is fetched by its own literal.
        /// </summary>
        public static string startlist_set_all_events_caption {
            get {
                return ResourceManager.GetString("startlist_set_all_events_caption", resourceCulture);
            }
        }
        
        public static string startlist_set_all_events_text {
            get {
                return ResourceManager.GetString("startlist_set_all_events_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// startlist_upload and summary_upload are distinct entries.
        /// </summary>
        public static string startlist_upload {
            get {
                return ResourceManager.GetString("startlist_upload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four StartlistAutomaticTarget keys cover Running and Technical, each combined with
        /// AllTypesameRounds and OnlyThisRound. Every combination is a whole key of its own, with
        /// no parts joined at run time.
        /// </summary>
        public static string StartlistAutomaticTargetRunning_AllTypesameRounds {
            get {
                return ResourceManager.GetString("StartlistAutomaticTargetRunning_AllTypesameRounds", resourceCulture);
            }
        }
        
        public static string StartlistAutomaticTargetRunning_OnlyThisRound {
            get {
                return ResourceManager.GetString("StartlistAutomaticTargetRunning_OnlyThisRound", resourceCulture);
            }
        }
        
        public static string StartlistAutomaticTargetTechnical_AllTypesameRounds {
            get {
                return ResourceManager.GetString("StartlistAutomaticTargetTechnical_AllTypesameRounds", resourceCulture);
            }
        }
        
        public static string StartlistAutomaticTargetTechnical_OnlyThisRound {
            get {
                return ResourceManager.GetString("StartlistAutomaticTargetTechnical_OnlyThisRound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The startlistmode_exception keys for general, lanes and setmode supply message text.
        /// Reading them throws nothing of its own, and any exception the text goes with is created
        /// elsewhere.
        /// </summary>
        public static string startlistmode_exception_general {
            get {
                return ResourceManager.GetString("startlistmode_exception_general", resourceCulture);
            }
        }
        
        public static string startlistmode_exception_lanes {
            get {
                return ResourceManager.GetString("startlistmode_exception_lanes", resourceCulture);
            }
        }
        
        public static string startlistmode_exception_setmode {
            get {
                return ResourceManager.GetString("startlistmode_exception_setmode", resourceCulture);
            }
        }
        
        public static string startlists {
            get {
                return ResourceManager.GetString("startlists", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fourteen StartnumbersSortFields_ keys follow, from Class to Yob. Each property returns
        /// only its display text, and the field the text names is not read or sorted here.
        /// </summary>
        public static string StartnumbersSortFields_Class {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_Class", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_ClubName {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_ClubName", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_ClubSecondaryName {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_ClubSecondaryName", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_ClubTown {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_ClubTown", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_LocalizedShortGenderString {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_LocalizedShortGenderString", resourceCulture);
            }
        }
        
        /// <summary>
        /// StartnumbersSortFields_NameSeperated is spelled the same way in the property and in the
        /// literal. Changing the spelling in only one of the two places changes which entry the
        /// lookup reads.
        /// </summary>
        public static string StartnumbersSortFields_NameSeperated {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_NameSeperated", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_Nation {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_Nation", resourceCulture);
            }
        }
        
        /// <summary>
        /// StartnumbersSortFields_None is fetched like any other key, and the None in its name has
        /// no special meaning to this getter.
        /// </summary>
        public static string StartnumbersSortFields_None {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_None", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_NumericBib {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_NumericBib", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_Region {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_Region", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_TeamClassShort {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_TeamClassShort", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_TeamName {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_TeamName", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_TeamTeamEventShort {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_TeamTeamEventShort", resourceCulture);
            }
        }
        
        public static string StartnumbersSortFields_Yob {
            get {
                return ResourceManager.GetString("StartnumbersSortFields_Yob", resourceCulture);
            }
        }
        
        /// <summary>
        /// startpositions, starttime and start_time are three different keys, with or without the
        /// underscore. starttime does not fall back to start_time, nor the other way round.
        /// </summary>
        public static string startpositions {
            get {
                return ResourceManager.GetString("startpositions", resourceCulture);
            }
        }
        
        public static string starttime {
            get {
                return ResourceManager.GetString("starttime", resourceCulture);
            }
        }
        
        /// <summary>
        /// state and state_or_lv are separate entries, and state_or_lv is not built from state.
        /// </summary>
        public static string state {
            get {
                return ResourceManager.GetString("state", resourceCulture);
            }
        }
        
        public static string state_or_lv {
            get {
                return ResourceManager.GetString("state_or_lv", resourceCulture);
            }
        }
        
        /// <summary>
        /// statistica is used as written, and it is a key distinct from statistics_type and the
        /// StatisticsTypes_ keys.
        /// </summary>
        public static string statistica {
            get {
                return ResourceManager.GetString("statistica", resourceCulture);
            }
        }
        
        /// <summary>
        /// statistics_type and statistics_type_colon follow the same pattern as the other _colon
        /// pairs, with two independent lookups.
        /// </summary>
        public static string statistics_type {
            get {
                return ResourceManager.GetString("statistics_type", resourceCulture);
            }
        }
        
        public static string statistics_type_colon {
            get {
                return ResourceManager.GetString("statistics_type_colon", resourceCulture);
            }
        }
        
        /// <summary>
        /// StatisticsTypes_Competitors, StatisticsTypes_Events and StatisticsTypes_Starts are three
        /// keys written in Pascal case with an underscore, and each literal must be matched
        /// exactly.
        /// </summary>
        public static string StatisticsTypes_Competitors {
            get {
                return ResourceManager.GetString("StatisticsTypes_Competitors", resourceCulture);
            }
        }
        
        public static string StatisticsTypes_Events {
            get {
                return ResourceManager.GetString("StatisticsTypes_Events", resourceCulture);
            }
        }
        
        public static string StatisticsTypes_Starts {
            get {
                return ResourceManager.GetString("StatisticsTypes_Starts", resourceCulture);
            }
        }
        
        public static string status {
            get {
                return ResourceManager.GetString("status", resourceCulture);
            }
        }
        
        /// <summary>
        /// StopBits is a text lookup only. It sets no serial or other device setting, and its value
        /// is whatever string the resource entry holds.
        /// </summary>
        public static string StopBits {
            get {
                return ResourceManager.GetString("StopBits", resourceCulture);
            }
        }
        
        public static string stopwatch {
            get {
                return ResourceManager.GetString("stopwatch", resourceCulture);
            }
        }
        
        public static string street {
            get {
                return ResourceManager.GetString("street", resourceCulture);
            }
        }
        
        /// <summary>
        /// subevents, substitutes_members and subtype are separate keys that only happen to sit
        /// together in this block.
        /// </summary>
        public static string subevents {
            get {
                return ResourceManager.GetString("subevents", resourceCulture);
            }
        }
        
        public static string substitutes_members {
            get {
                return ResourceManager.GetString("substitutes_members", resourceCulture);
            }
        }
        
        public static string subtype {
            get {
                return ResourceManager.GetString("subtype", resourceCulture);
            }
        }
        
        /// <summary>
        /// sum, summary and the summary_ keys are all independent, and neither sum nor summary is a
        /// prefix the others are built from.
        /// </summary>
        public static string sum {
            get {
                return ResourceManager.GetString("sum", resourceCulture);
            }
        }
        
        public static string summary {
            get {
                return ResourceManager.GetString("summary", resourceCulture);
            }
        }
        
        /// <summary>
        /// summary_file, summary_generator and summary_upload mirror the startlist_ keys of the
        /// same suffixes but read different entries.
        /// </summary>
        public static string summary_file {
            get {
                return ResourceManager.GetString("summary_file", resourceCulture);
            }
        }
        
        public static string summary_generator {
            get {
                return ResourceManager.GetString("summary_generator", resourceCulture);
            }
        }
        
        public static string summary_upload {
            get {
                return ResourceManager.GetString("summary_upload", resourceCulture);
            }
        }
        
        /// <summary>
        /// swap_ranking_points_direction returns text only. No ranking points are changed by
        /// reading it.
        /// </summary>
        public static string swap_ranking_points_direction {
            get {
                return ResourceManager.GetString("swap_ranking_points_direction", resourceCulture);
            }
        }
        
        public static string swissathletics {
            get {
                return ResourceManager.GetString("swissathletics", resourceCulture);
            }
        }
        
        /// <summary>
        /// system_not_calibrated and system_ready are status texts that are both fetched on demand.
        /// Neither getter checks any system state.
        /// </summary>
        public static string system_not_calibrated {
            get {
                return ResourceManager.GetString("system_not_calibrated", resourceCulture);
            }
        }
        
        public static string system_ready {
            get {
                return ResourceManager.GetString("system_ready", resourceCulture);
            }
        }
        
        /// <summary>
        /// norririo_class, norririo_class_colon and norririo_classes are three keys, with the
        /// singular, colon and plural forms each stored separately.
        /// </summary>
        public static string norririo_class {
            get {
                return ResourceManager.GetString("norririo_class", resourceCulture);
            }
        }
        
        public static string norririo_class_colon {
            get {
                return ResourceManager.GetString("norririo_class_colon", resourceCulture);
            }
        }
        
        public static string norririo_classes {
            get {
                return ResourceManager.GetString("norririo_classes", resourceCulture);
            }
        }
        
        /// <summary>
        /// norririo_close, tdc_close and tec_close each have their own caption and text pair, and none
        /// of them falls back to another.
        /// </summary>
        public static string norririo_close_caption {
            get {
                return ResourceManager.GetString("norririo_close_caption", resourceCulture);
            }
        }
        
        public static string norririo_close_text {
            get {
                return ResourceManager.GetString("norririo_close_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The close_without_closing_competition caption and text are a different pair from
        /// norririo_close_caption and norririo_close_text, so callers choose between the two pairs
        /// by reading different properties.
        /// </summary>
        public static string norririo_close_without_closing_competition_caption {
            get {
                return ResourceManager.GetString("norririo_close_without_closing_competition_caption", resourceCulture);
            }
        }
        
        public static string norririo_close_without_closing_competition_text {
            get {
                return ResourceManager.GetString("norririo_close_without_closing_competition_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// norririo_critical_error and norririo_critical_error_database are two message keys, and
        /// reading either only returns text.
        /// </summary>
        public static string norririo_critical_error {
            get {
                return ResourceManager.GetString("norririo_critical_error", resourceCulture);
            }
        }
        
        public static string norririo_critical_error_database {
            get {
                return ResourceManager.GetString("norririo_critical_error_database", resourceCulture);
            }
        }
        
        /// <summary>
        /// norririo_event, its colon form, norririo_event_international and norririo_events are
        /// four independent entries.
        /// </summary>
        public static string norririo_event {
            get {
                return ResourceManager.GetString("norririo_event", resourceCulture);
            }
        }
        
        public static string norririo_event_colon {
            get {
                return ResourceManager.GetString("norririo_event_colon", resourceCulture);
            }
        }
        
        public static string norririo_event_international {
            get {
                return ResourceManager.GetString("norririo_event_international", resourceCulture);
            }
        }
        
        public static string norririo_events {
            get {
                return ResourceManager.GetString("norririo_events", resourceCulture);
            }
        }
        
        /// <summary>
        /// norririo_licensing, norririo_new, norririo_started_at and norririo_try are separate
        /// keys, and none of these getters performs the action its key names.
        /// </summary>
        public static string norririo_licensing {
            get {
                return ResourceManager.GetString("norririo_licensing", resourceCulture);
            }
        }
        
        public static string norririo_new {
            get {
                return ResourceManager.GetString("norririo_new", resourceCulture);
            }
        }
        
        public static string norririo_started_at {
            get {
                return ResourceManager.GetString("norririo_started_at", resourceCulture);
            }
        }
        
        public static string norririo_try {
            get {
                return ResourceManager.GetString("norririo_try", resourceCulture);
            }
        }
        
        /// <summary>
        /// take_over and target_event are unrelated entries that are looked up separately.
        /// </summary>
        public static string take_over {
            get {
                return ResourceManager.GetString("take_over", resourceCulture);
            }
        }
        
        public static string target_event {
            get {
                return ResourceManager.GetString("target_event", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nine tbcompetition_settings_ header keys follow: additional, admin, contact, event,
        /// sellelix, main, online, technical and times. Each property reads one header text by its
        /// full literal.
        /// </summary>
        public static string tbcompetition_settings_additional_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_additional_header", resourceCulture);
            }
        }
        
        public static string tbcompetition_settings_admin_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_admin_header", resourceCulture);
            }
        }
        
        public static string tbcompetition_settings_contact_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_contact_header", resourceCulture);
            }
        }
        
        public static string tbcompetition_settings_event_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_event_header", resourceCulture);
            }
        }
        
        /// <summary>
        /// tbcompetition_settings_sellelix_header is used exactly as spelled, both in the property
        /// name and in the key.
        /// </summary>
        public static string tbcompetition_settings_sellelix_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_sellelix_header", resourceCulture);
            }
        }
        
        public static string tbcompetition_settings_main_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_main_header", resourceCulture);
            }
        }
        
        public static string tbcompetition_settings_online_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_online_header", resourceCulture);
            }
        }
        
        public static string tbcompetition_settings_technical_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_technical_header", resourceCulture);
            }
        }
        
        public static string tbcompetition_settings_times_header {
            get {
                return ResourceManager.GetString("tbcompetition_settings_times_header", resourceCulture);
            }
        }
        
        public static string tdc_close_caption {
            get {
                return ResourceManager.GetString("tdc_close_caption", resourceCulture);
            }
        }
        
        public static string tdc_close_text {
            get {
                return ResourceManager.GetString("tdc_close_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// team, team_class, team_colon, team_event and team_events are separate keys, and the
        /// plural team_events is its own entry.
        /// </summary>
        public static string team {
            get {
                return ResourceManager.GetString("team", resourceCulture);
            }
        }
        
        public static string team_class {
            get {
                return ResourceManager.GetString("team_class", resourceCulture);
            }
        }
        
        public static string team_colon {
            get {
                return ResourceManager.GetString("team_colon", resourceCulture);
            }
        }
        
        /// <summary>
        /// Team_Competition starts with a capital letter, like Stadium_Competition, while team and
        /// its lowercase variants do not. The case written here is the case passed to the lookup.
        /// </summary>
        public static string Team_Competition {
            get {
                return ResourceManager.GetString("Team_Competition", resourceCulture);
            }
        }
        
        public static string team_event {
            get {
                return ResourceManager.GetString("team_event", resourceCulture);
            }
        }
        
        public static string team_events {
            get {
                return ResourceManager.GetString("team_events", resourceCulture);
            }
        }
        
        /// <summary>
        /// team_members_for and team_merge_successful are message keys, and reading them neither
        /// changes any team nor merges anything.
        /// </summary>
        public static string team_members_for {
            get {
                return ResourceManager.GetString("team_members_for", resourceCulture);
            }
        }
        
        public static string team_merge_successful {
            get {
                return ResourceManager.GetString("team_merge_successful", resourceCulture);
            }
        }
        
        /// <summary>
        /// The team_mixsplit_option header and infotext are two entries that a screen reads
        /// separately.
        /// </summary>
        public static string team_mixsplit_option_header {
            get {
                return ResourceManager.GetString("team_mixsplit_option_header", resourceCulture);
            }
        }
        
        public static string team_mixsplit_option_infotext {
            get {
                return ResourceManager.GetString("team_mixsplit_option_infotext", resourceCulture);
            }
        }
        
        /// <summary>
        /// teammembers_per_row is a label text only, and the per-row count it describes is not held
        /// or checked here.
        /// </summary>
        public static string teammembers_per_row {
            get {
                return ResourceManager.GetString("teammembers_per_row", resourceCulture);
            }
        }
        
        /// <summary>
        /// teamname, teamname_colon and teamname_is_required are three keys. The third is message
        /// text, so any check that a team name is present happens elsewhere.
        /// </summary>
        public static string teamname {
            get {
                return ResourceManager.GetString("teamname", resourceCulture);
            }
        }
        
        public static string teamname_colon {
            get {
                return ResourceManager.GetString("teamname_colon", resourceCulture);
            }
        }
        
        public static string teamname_is_required {
            get {
                return ResourceManager.GetString("teamname_is_required", resourceCulture);
            }
        }
        
        /// <summary>
        /// teamNumber_colon mixes camel case and an underscore, and the literal must keep that
        /// exact form.
        /// </summary>
        public static string teamNumber_colon {
            get {
                return ResourceManager.GetString("teamNumber_colon", resourceCulture);
            }
        }
        
        /// <summary>
        /// teams and teams_colon_num are two entries, and teams_colon_num is not teams with a colon
        /// added at run time.
        /// </summary>
        public static string teams {
            get {
                return ResourceManager.GetString("teams", resourceCulture);
            }
        }
        
        public static string teams_colon_num {
            get {
                return ResourceManager.GetString("teams_colon_num", resourceCulture);
            }
        }
        
        /// <summary>
        /// TeamTieBreakingMode_MostWins and TeamTieBreakingMode_None are two texts, and
        /// TeamTieBreakingMode_None is fetched like any other key.
        /// </summary>
        public static string TeamTieBreakingMode_MostWins {
            get {
                return ResourceManager.GetString("TeamTieBreakingMode_MostWins", resourceCulture);
            }
        }
        
        public static string TeamTieBreakingMode_None {
            get {
                return ResourceManager.GetString("TeamTieBreakingMode_None", resourceCulture);
            }
        }
        
        public static string tec_close_caption {
            get {
                return ResourceManager.GetString("tec_close_caption", resourceCulture);
            }
        }
        
        public static string tec_close_text {
            get {
                return ResourceManager.GetString("tec_close_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// tec_concentrationTime_tooltip is a tooltip text fetched by its mixed-case literal.
        /// </summary>
        public static string tec_concentrationTime_tooltip {
            get {
                return ResourceManager.GetString("tec_concentrationTime_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// tec_download_from_server is text only, and reading it contacts no server.
        /// </summary>
        public static string tec_download_from_server {
            get {
                return ResourceManager.GetString("tec_download_from_server", resourceCulture);
            }
        }
        
        /// <summary>
        /// tec_fallback_current and tec_fallback_next are two separate entries, and neither is used
        /// by this code in place of the other.
        /// </summary>
        public static string tec_fallback_current {
            get {
                return ResourceManager.GetString("tec_fallback_current", resourceCulture);
            }
        }
        
        public static string tec_fallback_next {
            get {
                return ResourceManager.GetString("tec_fallback_next", resourceCulture);
            }
        }
        
        /// <summary>
        /// tec_no_active_group returns message text, and any check for an active group is done
        /// elsewhere.
        /// </summary>
        public static string tec_no_active_group {
            get {
                return ResourceManager.GetString("tec_no_active_group", resourceCulture);
            }
        }
        
        /// <summary>
        /// Five tec_send_to_display_ keys end in Advertisement, EventData, Results, StartList and
        /// Winners. Their suffixes use Pascal case, and each literal must match the entry name
        /// exactly.
        /// </summary>
        public static string tec_send_to_display_Advertisement {
            get {
                return ResourceManager.GetString("tec_send_to_display_Advertisement", resourceCulture);
            }
        }
        
        public static string tec_send_to_display_EventData {
            get {
                return ResourceManager.GetString("tec_send_to_display_EventData", resourceCulture);
            }
        }
        
        public static string tec_send_to_display_Results {
            get {
                return ResourceManager.GetString("tec_send_to_display_Results", resourceCulture);
            }
        }
        
        public static string tec_send_to_display_StartList {
            get {
                return ResourceManager.GetString("tec_send_to_display_StartList", resourceCulture);
            }
        }
        
        public static string tec_send_to_display_Winners {
            get {
                return ResourceManager.GetString("tec_send_to_display_Winners", resourceCulture);
            }
        }
        
        /// <summary>
        /// tec_ShowAllEntries mixes a lowercase prefix with a Pascal-case suffix, and is looked up
        /// exactly as written.
        /// </summary>
        public static string tec_ShowAllEntries {
            get {
                return ResourceManager.GetString("tec_ShowAllEntries", resourceCulture);
            }
        }
        
        /// <summary>
        /// tech_colon and technical_delegate are distinct keys with different prefixes, so the tec_
        /// block does not cover them.
        /// </summary>
        public static string tech_colon {
            get {
                return ResourceManager.GetString("tech_colon", resourceCulture);
            }
        }
        
        public static string technical_delegate {
            get {
                return ResourceManager.GetString("technical_delegate", resourceCulture);
            }
        }
        
        /// <summary>
        /// tel, tel_fax, tel_mail and tel_short_colon are four independent entries, and none of
        /// them is built by joining tel with another text.
        /// </summary>
        public static string tel {
            get {
                return ResourceManager.GetString("tel", resourceCulture);
            }
        }
        
        public static string tel_fax {
            get {
                return ResourceManager.GetString("tel_fax", resourceCulture);
            }
        }
        
        public static string tel_mail {
            get {
                return ResourceManager.GetString("tel_mail", resourceCulture);
            }
        }
        
        public static string tel_short_colon {
            get {
                return ResourceManager.GetString("tel_short_colon", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template_delete_caption starts with a capital letter while template_deleted and the
        /// template_exists_ keys do not. The case of each literal has to be kept as written.
        /// </summary>
        public static string Template_delete_caption {
            get {
                return ResourceManager.GetString("Template_delete_caption", resourceCulture);
            }
        }
        
        public static string template_deleted {
            get {
                return ResourceManager.GetString("template_deleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// template_exists_override_prompt and template_exists_override_title are a prompt and
        /// title pair, read as two separate lookups.
        /// </summary>
        public static string template_exists_override_prompt {
            get {
                return ResourceManager.GetString("template_exists_override_prompt", resourceCulture);
            }
        }
        
        public static string template_exists_override_title {
            get {
                return ResourceManager.GetString("template_exists_override_title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three TemplateLoadMode_ options, OnlyStructure, WithCompetitors and WithEntries, each
        /// have a matching _Hint key, six entries in all. Each option and its hint are fetched
        /// separately and can be edited independently.
        /// </summary>
        public static string TemplateLoadMode_OnlyStructure {
            get {
                return ResourceManager.GetString("TemplateLoadMode_OnlyStructure", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _Hint suffix makes this a distinct key, so TemplateLoadMode_OnlyStructure_Hint does
        /// not return the option text with anything added to it.
        /// </summary>
        public static string TemplateLoadMode_OnlyStructure_Hint {
            get {
                return ResourceManager.GetString("TemplateLoadMode_OnlyStructure_Hint", resourceCulture);
            }
        }
        
        public static string TemplateLoadMode_WithCompetitors {
            get {
                return ResourceManager.GetString("TemplateLoadMode_WithCompetitors", resourceCulture);
            }
        }
        
        public static string TemplateLoadMode_WithCompetitors_Hint {
            get {
                return ResourceManager.GetString("TemplateLoadMode_WithCompetitors_Hint", resourceCulture);
            }
        }
        
        public static string TemplateLoadMode_WithEntries {
            get {
                return ResourceManager.GetString("TemplateLoadMode_WithEntries", resourceCulture);
            }
        }
        
        public static string TemplateLoadMode_WithEntries_Hint {
            get {
                return ResourceManager.GetString("TemplateLoadMode_WithEntries_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        /// templates is a plural key of its own and does not depend on any template_ entry.
        /// </summary>
        public static string templates {
            get {
                return ResourceManager.GetString("templates", resourceCulture);
            }
        }
        
        /// <summary>
        /// test and text are two different keys that differ by a single letter, and each getter
        /// reads only its own entry.
        /// </summary>
        public static string test {
            get {
                return ResourceManager.GetString("test", resourceCulture);
            }
        }
        
        public static string text {
            get {
                return ResourceManager.GetString("text", resourceCulture);
            }
        }
        
        /// <summary>
        /// text_align, text_background, text_colon and text_elements are independent, as is
        /// textstyle without the underscore.
        /// </summary>
        public static string text_align {
            get {
                return ResourceManager.GetString("text_align", resourceCulture);
            }
        }
        
        public static string text_background {
            get {
                return ResourceManager.GetString("text_background", resourceCulture);
            }
        }
        
        public static string text_colon {
            get {
                return ResourceManager.GetString("text_colon", resourceCulture);
            }
        }
        
        public static string text_elements {
            get {
                return ResourceManager.GetString("text_elements", resourceCulture);
            }
        }
        
        public static string textstyle {
            get {
                return ResourceManager.GetString("textstyle", resourceCulture);
            }
        }
        
        /// <summary>
        /// third_day and third_round are separate ordinal texts, and neither is formatted from a
        /// number here.
        /// </summary>
        public static string third_day {
            get {
                return ResourceManager.GetString("third_day", resourceCulture);
            }
        }
        
        public static string third_round {
            get {
                return ResourceManager.GetString("third_round", resourceCulture);
            }
        }
        
        /// <summary>
        /// throughpunch is used exactly as spelled.
        /// </summary>
        public static string throughpunch {
            get {
                return ResourceManager.GetString("throughpunch", resourceCulture);
            }
        }
        
        /// <summary>
        /// tic_auto_display and tic_auto_display_AutoSwitchTimeToResults are two keys, and the
        /// longer one is not built from the shorter one.
        /// </summary>
        public static string tic_auto_display {
            get {
                return ResourceManager.GetString("tic_auto_display", resourceCulture);
            }
        }
        
        public static string tic_auto_display_AutoSwitchTimeToResults {
            get {
                // As in every other getter, the key literal is the property's own name, and the
                // result is returned as the lookup gives it, with nothing cached.
                return ResourceManager.GetString("tic_auto_display_AutoSwitchTimeToResults", resourceCulture);
            }
        }
    }
}
