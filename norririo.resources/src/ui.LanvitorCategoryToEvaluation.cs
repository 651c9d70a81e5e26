/*
 * Exposes localized user-interface texts as static read-only string properties. Each property
 * fetches one entry from the shared ResourceManager under a fixed key, using the shared
 * resourceCulture. In every getter shown, the key literal is identical to the property name, so
 * the property and the raw key string reach the same entry. Nothing is cached in these getters:
 * each read runs a fresh lookup, so a change to resourceCulture between two reads shows up in the
 * second one. The getters take no arguments, depend on no call order and share no state other than
 * ResourceManager and resourceCulture.
 */
namespace norririo.resources {
    public partial class ui {
        
        /// <summary>
        /// The key is a string literal, not derived from the property name. Renaming this property
        /// leaves the lookup unchanged, while renaming the resource entry requires editing the
        /// literal as well; the two are kept equal by hand throughout this class.
        /// </summary>
        public static string LanvitorCompetitionCategory_NonStadia_WorldAthleticsCrossCountryTourSilberWACatB {
            get {
                // Silber is part of the key as written, and every tour level key here uses that
                // same spelling. A key assembled from a level name has to use it unchanged to find
                // an entry.
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WorldAthleticsCrossCountryTourSilberWACatB", resourceCulture);
            }
        }
        
        /// <summary>
        /// In the NonStadia race walking group each level ends in a fixed WACat letter: Gold with
        /// A, Silber with B and Bronze with C. The letter follows from the level, and both appear
        /// in the key.
        /// </summary>
        public static string LanvitorCompetitionCategory_NonStadia_WorldAthleticsRaceWalkingTourBronzeWACatC {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WorldAthleticsRaceWalkingTourBronzeWACatC", resourceCulture);
            }
        }
        
        /// <summary>
        /// Entries are ordered alphabetically by key rather than by level, so Gold sits between
        /// Bronze and Silber; the order of the properties has no effect on lookups.
        /// </summary>
        public static string LanvitorCompetitionCategory_NonStadia_WorldAthleticsRaceWalkingTourGoldWACatA {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WorldAthleticsRaceWalkingTourGoldWACatA", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the Silber level appears for NonStadia cross country in this file, whereas race
        /// walking has all three levels. A category with another cross country level finds no
        /// accessor among these properties.
        /// </summary>
        public static string LanvitorCompetitionCategory_NonStadia_WorldAthleticsRaceWalkingTourSilberWACatB {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WorldAthleticsRaceWalkingTourSilberWACatB", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LanvitorCompetitionCategory_Stadia_* and LanvitorCompetitionCategory_NonStadia_* keys come in
        /// a fixed name pattern. Code that builds a key from a category name only finds a text if
        /// the name matches one of these entries character for character.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_Bezirksmeisterschaften {
            get {
                // The culture argument is read at the moment of the call, so texts fetched before
                // and after a change of resourceCulture can differ even though the key is the
                // same.
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_Bezirksmeisterschaften", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Bezirks, Kreis and Landes prefixes each have a meisterschaften key and an
        /// offeneVeranstaltungen key. The two forms are separate entries, so switching between them
        /// changes the key, not just a suffix in the displayed text.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_BezirksoffeneVeranstaltungen {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_BezirksoffeneVeranstaltungen", resourceCulture);
            }
        }
        
        /// <summary>
        /// DeutscheMeisterschaften stands alone with no offeneVeranstaltungen counterpart in this
        /// group, unlike the Bezirks, Kreis and Landes prefixes.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_DeutscheMeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_DeutscheMeisterschaften", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both InternationaleVeranstaltung and NationaleVeranstaltung end in WACatF, so the suffix
        /// does not single out one entry. Code mapping a category to a text needs the full name,
        /// not the WACat letter alone.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_InternationaleVeranstaltungWACatF {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_InternationaleVeranstaltungWACatF", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_Kreismeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_Kreismeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_KreisoffeneVeranstaltungen {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_KreisoffeneVeranstaltungen", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key contains the non-ASCII letter ä in both the property name and the literal. A key
        /// built from text where ä was replaced, for example by ae, will not match, and the source
        /// encoding has to preserve the character.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_Länderkämpfe {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_Länderkämpfe", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_Landesmeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_Landesmeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_LandesoffeneVeranstaltungen {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_LandesoffeneVeranstaltungen", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_NationaleVeranstaltungWACatF {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_NationaleVeranstaltungWACatF", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key mixes English wording into an otherwise German group. The lookup only compares
        /// the key string, so the language of the key has no bearing on which culture's text comes
        /// back.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_ProposedNationalPermitMeetingsWACatE {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_ProposedNationalPermitMeetingsWACatE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Regionalmeisterschaften has no offene counterpart here, so it follows the single-entry
        /// shape of DeutscheMeisterschaften rather than the paired shape of Bezirks, Kreis and
        /// Landes.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_Regionalmeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_Regionalmeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_StadionnaheLeichtathletischeErlebnisveranstaltungen {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_StadionnaheLeichtathletischeErlebnisveranstaltungen", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit 3 and the lowercase oder sit inside this key, and it is matched exactly as
        /// written. Normalizing case or stripping digits while building a key would miss it.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_Veranstaltungen3LVoderLVNachbarland {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_Veranstaltungen3LVoderLVNachbarland", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_VereinsoffeneVeranstaltungen {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_VereinsoffeneVeranstaltungen", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like Länderkämpfe, this key carries ä, so the same exact-character rule applies: a
        /// transliterated form of the name finds no entry.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_Vergleichskämpfe {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_Vergleichskämpfe", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two Diamond League keys put the WACat code right after Stadia_ and before the event
        /// name, while the tour keys end with it. Code that appends a WACat suffix to a base name
        /// cannot produce these two keys.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_WACatDFDiamondLeagueFinale {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WACatDFDiamondLeagueFinale", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WACatGWDiamondLeague {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WACatGWDiamondLeague", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WACatOW key follows the same code-first layout as the two Diamond League keys, so it
        /// belongs with them when keys are matched by shape.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_WACatOWOlympischeSpieleWeltmeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WACatOWOlympischeSpieleWeltmeisterschaften", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Combined, Continental and Indoor tour keys repeat the pairing seen for race walking:
        /// Gold with A, Silber with B, Bronze with C. For example, Combined plus Bronze gives
        /// WorldAthleticsCombinedTourBronzeWACatC, the key this getter reads.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsCombinedTourBronzeWACatC {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsCombinedTourBronzeWACatC", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsCombinedTourGoldWACatA {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsCombinedTourGoldWACatA", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsCombinedTourSilberWACatB {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsCombinedTourSilberWACatB", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourBronzeWACatC {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourBronzeWACatC", resourceCulture);
            }
        }
        
        /// <summary>
        /// In this file, Challenger exists only under Continental and is paired with D, a fourth
        /// level beyond Gold, Silber and Bronze. No other tour has a Challenger accessor here.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourChallengerWACatD {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourChallengerWACatD", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourGoldWACatA {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourGoldWACatA", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourSilberWACatB {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsContinentalTourSilberWACatB", resourceCulture);
            }
        }
        
        /// <summary>
        /// Indoor appears only with the Stadia_ prefix in this file. The Stadia_ or NonStadia_ part
        /// of a key therefore cannot be swapped freely for every tour.
        /// </summary>
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsIndoorTourBronzeWACatC {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsIndoorTourBronzeWACatC", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsIndoorTourGoldWACatA {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsIndoorTourGoldWACatA", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_Stadia_WorldAthleticsIndoorTourSilberWACatB {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_Stadia_WorldAthleticsIndoorTourSilberWACatB", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here on the keys are general interface texts. Their names mix lower snake case and
        /// PascalCase, and because each literal is passed unchanged, the casing written here is
        /// exactly the casing used for the lookup.
        /// </summary>
        public static string do_draw {
            get {
                return ResourceManager.GetString("do_draw", resourceCulture);
            }
        }
        
        public static string done {
            get {
                return ResourceManager.GetString("done", resourceCulture);
            }
        }
        
        public static string doublelane {
            get {
                return ResourceManager.GetString("doublelane", resourceCulture);
            }
        }
        
        /// <summary>
        /// download and the keys prefixed download_ are independent entries, and none is composed
        /// from the plain download text. Rewording one leaves the others unchanged in every
        /// culture.
        /// </summary>
        public static string download {
            get {
                return ResourceManager.GetString("download", resourceCulture);
            }
        }
        
        public static string download_competition {
            get {
                return ResourceManager.GetString("download_competition", resourceCulture);
            }
        }
        
        public static string download_coredata {
            get {
                return ResourceManager.GetString("download_coredata", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter returns only a label text and performs no download or network access; its
        /// sole work is the resource lookup.
        /// </summary>
        public static string download_database_from_server {
            get {
                return ResourceManager.GetString("download_database_from_server", resourceCulture);
            }
        }
        
        public static string download_international_records {
            get {
                return ResourceManager.GetString("download_international_records", resourceCulture);
            }
        }
        
        public static string download_palmares_online {
            get {
                return ResourceManager.GetString("download_palmares_online", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry is distinct from the plain download texts. Deciding when a download counts as
        /// returning zero items is up to the caller, since the getter has no input to judge it by.
        /// </summary>
        public static string download_success_zero_returned {
            get {
                return ResourceManager.GetString("download_success_zero_returned", resourceCulture);
            }
        }
        
        /// <summary>
        /// dq_rule_short, dq_rule_short_missing and dq_rule_short_missing_tooltip are three
        /// separate keys. No tooltip key exists for dq_rule_short itself among these properties.
        /// </summary>
        public static string dq_rule_short {
            get {
                return ResourceManager.GetString("dq_rule_short", resourceCulture);
            }
        }
        
        public static string dq_rule_short_missing {
            get {
                return ResourceManager.GetString("dq_rule_short_missing", resourceCulture);
            }
        }
        
        public static string dq_rule_short_missing_tooltip {
            get {
                return ResourceManager.GetString("dq_rule_short_missing_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// drag_dayswitch, drag_here, drop_here and drop_startlist are separate entries, so
        /// drag-and-drop labels can be worded differently per culture without code changes.
        /// </summary>
        public static string drag_dayswitch {
            get {
                return ResourceManager.GetString("drag_dayswitch", resourceCulture);
            }
        }
        
        public static string drag_here {
            get {
                return ResourceManager.GetString("drag_here", resourceCulture);
            }
        }
        
        /// <summary>
        /// draw_value is a separate key from do_draw above, and neither is derived from the other;
        /// a caller needing both makes two lookups.
        /// </summary>
        public static string draw_value {
            get {
                return ResourceManager.GetString("draw_value", resourceCulture);
            }
        }
        
        public static string drop_here {
            get {
                return ResourceManager.GetString("drop_here", resourceCulture);
            }
        }
        
        public static string drop_startlist {
            get {
                return ResourceManager.GetString("drop_startlist", resourceCulture);
            }
        }
        
        public static string dropping {
            get {
                return ResourceManager.GetString("dropping", resourceCulture);
            }
        }
        
        /// <summary>
        /// The dropstartlist_ keys have no underscore between drop and startlist, unlike
        /// drop_startlist above. The two spellings are different keys and have to be kept distinct.
        /// </summary>
        public static string dropstartlist_split_classes {
            get {
                return ResourceManager.GetString("dropstartlist_split_classes", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter takes no arguments. If this text is meant to include a count, the caller has
        /// to insert it into the returned string after the lookup, for instance with string.Format.
        /// </summary>
        public static string dropstartlist_take_n {
            get {
                return ResourceManager.GetString("dropstartlist_take_n", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _caption and _text entries are looked up separately. A caller showing both runs two
        /// lookups, each with the culture in effect at its own call.
        /// </summary>
        public static string duplicate_competitor_caption {
            get {
                return ResourceManager.GetString("duplicate_competitor_caption", resourceCulture);
            }
        }
        
        public static string duplicate_competitor_text_bibs {
            get {
                return ResourceManager.GetString("duplicate_competitor_text_bibs", resourceCulture);
            }
        }
        
        /// <summary>
        /// duration is distinct from estimated_duration further down; the two are independent
        /// entries even though one name contains the other.
        /// </summary>
        public static string duration {
            get {
                return ResourceManager.GetString("duration", resourceCulture);
            }
        }
        
        /// <summary>
        /// The dutch_ prefix is part of the key string only. The lookup still uses resourceCulture,
        /// so the language of the text follows the culture, not the key name.
        /// </summary>
        public static string dutch_clubcompetition_team {
            get {
                return ResourceManager.GetString("dutch_clubcompetition_team", resourceCulture);
            }
        }
        
        /// <summary>
        /// The dvd_upload_error_ group holds six outcomes in this file: canceled, dateinvalid,
        /// generalerror, idnotfound, nointernet and notapproved. Code mapping an upload result to a
        /// text has only these keys to pick from here.
        /// </summary>
        public static string dvd_upload_error_canceled {
            get {
                return ResourceManager.GetString("dvd_upload_error_canceled", resourceCulture);
            }
        }
        
        public static string dvd_upload_error_dateinvalid {
            get {
                return ResourceManager.GetString("dvd_upload_error_dateinvalid", resourceCulture);
            }
        }
        
        /// <summary>
        /// generalerror sits beside the specific outcomes. Picking it over a specific key is the
        /// caller's choice, as the getter has no view of the error.
        /// </summary>
        public static string dvd_upload_error_generalerror {
            get {
                return ResourceManager.GetString("dvd_upload_error_generalerror", resourceCulture);
            }
        }
        
        public static string dvd_upload_error_idnotfound {
            get {
                return ResourceManager.GetString("dvd_upload_error_idnotfound", resourceCulture);
            }
        }
        
        public static string dvd_upload_error_nointernet {
            get {
                return ResourceManager.GetString("dvd_upload_error_nointernet", resourceCulture);
            }
        }
        
        public static string dvd_upload_error_notapproved {
            get {
                return ResourceManager.GetString("dvd_upload_error_notapproved", resourceCulture);
            }
        }
        
        /// <summary>
        /// edit and the edit_ keys are unrelated lookups; edit_entry, edit_heights, edit_results
        /// and edit_startlist do not reuse the plain edit text.
        /// </summary>
        public static string edit {
            get {
                return ResourceManager.GetString("edit", resourceCulture);
            }
        }
        
        public static string edit_entry {
            get {
                return ResourceManager.GetString("edit_entry", resourceCulture);
            }
        }
        
        public static string edit_heights {
            get {
                return ResourceManager.GetString("edit_heights", resourceCulture);
            }
        }
        
        public static string edit_results {
            get {
                return ResourceManager.GetString("edit_results", resourceCulture);
            }
        }
        
        public static string edit_startlist {
            get {
                return ResourceManager.GetString("edit_startlist", resourceCulture);
            }
        }
        
        /// <summary>
        /// The calibration prompt is split into a _caption entry and a _text entry, read by two
        /// separate getters. Translations have to keep the two entries consistent with each other.
        /// </summary>
        public static string edm_ask_before_calibrate_caption {
            get {
                return ResourceManager.GetString("edm_ask_before_calibrate_caption", resourceCulture);
            }
        }
        
        public static string edm_ask_before_calibrate_text {
            get {
                return ResourceManager.GetString("edm_ask_before_calibrate_text", resourceCulture);
            }
        }
        
        /// <summary>
        /// edm_calibration_error and edm_calibration_too_old are independent texts; which one
        /// applies is decided by the caller.
        /// </summary>
        public static string edm_calibration_error {
            get {
                return ResourceManager.GetString("edm_calibration_error", resourceCulture);
            }
        }
        
        public static string edm_calibration_too_old {
            get {
                return ResourceManager.GetString("edm_calibration_too_old", resourceCulture);
            }
        }
        
        public static string edm_control_measurement {
            get {
                return ResourceManager.GetString("edm_control_measurement", resourceCulture);
            }
        }
        
        public static string edm_is_calibrated {
            get {
                return ResourceManager.GetString("edm_is_calibrated", resourceCulture);
            }
        }
        
        /// <summary>
        /// Left and right calibration have mirror keys, edm_left_calibration_missing and
        /// edm_right_calibration_missing. Changing the wording of one side does not change the
        /// other.
        /// </summary>
        public static string edm_left_calibration_missing {
            get {
                return ResourceManager.GetString("edm_left_calibration_missing", resourceCulture);
            }
        }
        
        public static string edm_log {
            get {
                return ResourceManager.GetString("edm_log", resourceCulture);
            }
        }
        
        /// <summary>
        /// edm_long and edm_log differ by one letter but are separate keys. The literal must be
        /// copied exactly, since a near-miss key reaches a different entry or none.
        /// </summary>
        public static string edm_long {
            get {
                return ResourceManager.GetString("edm_long", resourceCulture);
            }
        }
        
        public static string edm_mode {
            get {
                return ResourceManager.GetString("edm_mode", resourceCulture);
            }
        }
        
        public static string edm_next_calibrate {
            get {
                return ResourceManager.GetString("edm_next_calibrate", resourceCulture);
            }
        }
        
        public static string edm_right_calibration_missing {
            get {
                return ResourceManager.GetString("edm_right_calibration_missing", resourceCulture);
            }
        }
        
        /// <summary>
        /// The edmDistanceStatus_ keys start in lowercase, unlike prefixed groups such as
        /// EntryState_. A key composed at run time from a prefix would have to reproduce that
        /// lowercase first letter to match.
        /// </summary>
        public static string edmDistanceStatus_calibrate_error {
            get {
                return ResourceManager.GetString("edmDistanceStatus_calibrate_error", resourceCulture);
            }
        }
        
        /// <summary>
        /// The edmDistanceStatus_ group in this file has six members: calibrate_error,
        /// calibrate_left, calibrate_right, calibrate_test, not_calibrated and
        /// not_calibrated_start_calibration.
        /// </summary>
        public static string edmDistanceStatus_calibrate_left {
            get {
                return ResourceManager.GetString("edmDistanceStatus_calibrate_left", resourceCulture);
            }
        }
        
        public static string edmDistanceStatus_calibrate_right {
            get {
                return ResourceManager.GetString("edmDistanceStatus_calibrate_right", resourceCulture);
            }
        }
        
        public static string edmDistanceStatus_calibrate_test {
            get {
                return ResourceManager.GetString("edmDistanceStatus_calibrate_test", resourceCulture);
            }
        }
        
        public static string edmDistanceStatus_not_calibrated {
            get {
                return ResourceManager.GetString("edmDistanceStatus_not_calibrated", resourceCulture);
            }
        }
        
        /// <summary>
        /// not_calibrated_start_calibration is its own key, not the not_calibrated text with
        /// something appended by code, so both must be translated separately.
        /// </summary>
        public static string edmDistanceStatus_not_calibrated_start_calibration {
            get {
                return ResourceManager.GetString("edmDistanceStatus_not_calibrated_start_calibration", resourceCulture);
            }
        }
        
        /// <summary>
        /// element_align and elements share a prefix but are unrelated entries; changing one has no
        /// effect on the other.
        /// </summary>
        public static string element_align {
            get {
                return ResourceManager.GetString("element_align", resourceCulture);
            }
        }
        
        public static string elements {
            get {
                return ResourceManager.GetString("elements", resourceCulture);
            }
        }
        
        public static string email {
            get {
                return ResourceManager.GetString("email", resourceCulture);
            }
        }
        
        public static string enable {
            get {
                return ResourceManager.GetString("enable", resourceCulture);
            }
        }
        
        public static string enable_all_classes_multievent {
            get {
                return ResourceManager.GetString("enable_all_classes_multievent", resourceCulture);
            }
        }
        
        /// <summary>
        /// EnableAutoConfirmWhenOK is PascalCase with no underscore, unlike enable and
        /// enable_all_classes_multievent nearby. All three are matched by their exact strings.
        /// </summary>
        public static string EnableAutoConfirmWhenOK {
            get {
                return ResourceManager.GetString("EnableAutoConfirmWhenOK", resourceCulture);
            }
        }
        
        /// <summary>
        /// end_colon is a separate entry from any plain end text, so here the punctuation is part
        /// of the stored text rather than added by the getter. The same holds for entries_colon,
        /// entry_deadline_colon and error_colon below.
        /// </summary>
        public static string end_colon {
            get {
                return ResourceManager.GetString("end_colon", resourceCulture);
            }
        }
        
        /// <summary>
        /// end_height, end_time and end_weather are independent labels with no shared base text.
        /// </summary>
        public static string end_height {
            get {
                return ResourceManager.GetString("end_height", resourceCulture);
            }
        }
        
        public static string end_time {
            get {
                return ResourceManager.GetString("end_time", resourceCulture);
            }
        }
        
        public static string end_weather {
            get {
                return ResourceManager.GetString("end_weather", resourceCulture);
            }
        }
        
        public static string endurance {
            get {
                return ResourceManager.GetString("endurance", resourceCulture);
            }
        }
        
        /// <summary>
        /// endurance and its endurance_ variants are separate keys. Endurance_Competition below
        /// differs in the case of its first letter and is a different key.
        /// </summary>
        public static string endurance_alternative_evaluations {
            get {
                return ResourceManager.GetString("endurance_alternative_evaluations", resourceCulture);
            }
        }
        
        /// <summary>
        /// The capital E makes this a different string from any lowercase endurance_ key. A lookup
        /// that folded case while building the key would not be equivalent to calling this
        /// property.
        /// </summary>
        public static string Endurance_Competition {
            get {
                return ResourceManager.GetString("Endurance_Competition", resourceCulture);
            }
        }
        
        public static string endurance_datacollection {
            get {
                return ResourceManager.GetString("endurance_datacollection", resourceCulture);
            }
        }
        
        public static string endurance_devices {
            get {
                return ResourceManager.GetString("endurance_devices", resourceCulture);
            }
        }
        
        public static string endurance_execution {
            get {
                return ResourceManager.GetString("endurance_execution", resourceCulture);
            }
        }
        
        public static string endurance_manufacturer {
            get {
                return ResourceManager.GetString("endurance_manufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        /// Singular endurance_team_evaluation and plural endurance_team_evaluations are separate
        /// entries. Code choosing between them has to pick the property, because the getter does
        /// not pluralize.
        /// </summary>
        public static string endurance_team_evaluation {
            get {
                return ResourceManager.GetString("endurance_team_evaluation", resourceCulture);
            }
        }
        
        public static string endurance_team_evaluations {
            get {
                return ResourceManager.GetString("endurance_team_evaluations", resourceCulture);
            }
        }
        
        public static string endurance_timing_device {
            get {
                return ResourceManager.GetString("endurance_timing_device", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EnduranceMeasurementDevice_ group in this file has six members: Handtime, Other,
        /// Photocell, Photofinish, Transponder and Unknown. Other and Unknown are distinct entries,
        /// so a fallback case has to choose one explicitly.
        /// </summary>
        public static string EnduranceMeasurementDevice_Handtime {
            get {
                return ResourceManager.GetString("EnduranceMeasurementDevice_Handtime", resourceCulture);
            }
        }
        
        public static string EnduranceMeasurementDevice_Other {
            get {
                return ResourceManager.GetString("EnduranceMeasurementDevice_Other", resourceCulture);
            }
        }
        
        public static string EnduranceMeasurementDevice_Photocell {
            get {
                return ResourceManager.GetString("EnduranceMeasurementDevice_Photocell", resourceCulture);
            }
        }
        
        public static string EnduranceMeasurementDevice_Photofinish {
            get {
                return ResourceManager.GetString("EnduranceMeasurementDevice_Photofinish", resourceCulture);
            }
        }
        
        public static string EnduranceMeasurementDevice_Transponder {
            get {
                return ResourceManager.GetString("EnduranceMeasurementDevice_Transponder", resourceCulture);
            }
        }
        
        public static string EnduranceMeasurementDevice_Unknown {
            get {
                return ResourceManager.GetString("EnduranceMeasurementDevice_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        /// The enter_ keys are prompt texts only; each getter returns a string and collects no
        /// input itself.
        /// </summary>
        public static string enter_clientname {
            get {
                return ResourceManager.GetString("enter_clientname", resourceCulture);
            }
        }
        
        public static string enter_comment {
            get {
                return ResourceManager.GetString("enter_comment", resourceCulture);
            }
        }
        
        public static string enter_external_competition_id {
            get {
                return ResourceManager.GetString("enter_external_competition_id", resourceCulture);
            }
        }
        
        public static string enter_extra_data {
            get {
                return ResourceManager.GetString("enter_extra_data", resourceCulture);
            }
        }
        
        public static string enter_filename {
            get {
                return ResourceManager.GetString("enter_filename", resourceCulture);
            }
        }
        
        public static string enter_height {
            get {
                return ResourceManager.GetString("enter_height", resourceCulture);
            }
        }
        
        public static string enter_ip {
            get {
                return ResourceManager.GetString("enter_ip", resourceCulture);
            }
        }
        
        public static string enter_new_competition_id {
            get {
                return ResourceManager.GetString("enter_new_competition_id", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter returns only the prompt wording; it neither reads nor holds any password
        /// value.
        /// </summary>
        public static string enter_recorddb_password {
            get {
                return ResourceManager.GetString("enter_recorddb_password", resourceCulture);
            }
        }
        
        public static string enter_servername {
            get {
                return ResourceManager.GetString("enter_servername", resourceCulture);
            }
        }
        
        public static string enter_starttime {
            get {
                return ResourceManager.GetString("enter_starttime", resourceCulture);
            }
        }
        
        public static string enter_values_here {
            get {
                return ResourceManager.GetString("enter_values_here", resourceCulture);
            }
        }
        
        public static string enter_weight {
            get {
                return ResourceManager.GetString("enter_weight", resourceCulture);
            }
        }
        
        /// <summary>
        /// entries, entries_colon and entry are distinct keys, so the singular, plural and colon
        /// forms are translated independently.
        /// </summary>
        public static string entries {
            get {
                return ResourceManager.GetString("entries", resourceCulture);
            }
        }
        
        public static string entries_children_for_squad_exisiting {
            get {
                return ResourceManager.GetString("entries_children_for_squad_exisiting", resourceCulture);
            }
        }
        
        public static string entries_colon {
            get {
                return ResourceManager.GetString("entries_colon", resourceCulture);
            }
        }
        
        public static string entries_for_squad_exisiting {
            get {
                return ResourceManager.GetString("entries_for_squad_exisiting", resourceCulture);
            }
        }
        
        public static string entries_with_registration {
            get {
                return ResourceManager.GetString("entries_with_registration", resourceCulture);
            }
        }
        
        public static string entry {
            get {
                return ResourceManager.GetString("entry", resourceCulture);
            }
        }
        
        public static string entry_contact_information {
            get {
                return ResourceManager.GetString("entry_contact_information", resourceCulture);
            }
        }
        
        /// <summary>
        /// entry_deadline and entry_deadline_colon are two entries; the colon form is not built by
        /// appending a character to the first.
        /// </summary>
        public static string entry_deadline {
            get {
                return ResourceManager.GetString("entry_deadline", resourceCulture);
            }
        }
        
        public static string entry_deadline_colon {
            get {
                return ResourceManager.GetString("entry_deadline_colon", resourceCulture);
            }
        }
        
        public static string entry_details {
            get {
                return ResourceManager.GetString("entry_details", resourceCulture);
            }
        }
        
        public static string entry_selected {
            get {
                return ResourceManager.GetString("entry_selected", resourceCulture);
            }
        }
        
        /// <summary>
        /// entry_type_wo is a lower snake case key, separate from the EntryType_ group further
        /// down; the two naming styles do not share entries.
        /// </summary>
        public static string entry_type_wo {
            get {
                return ResourceManager.GetString("entry_type_wo", resourceCulture);
            }
        }
        
        public static string entry_value {
            get {
                return ResourceManager.GetString("entry_value", resourceCulture);
            }
        }
        
        /// <summary>
        /// The not_in_limit message is split into _caption and _text keys read by separate getters,
        /// as with the other caption and text pairs in this class.
        /// </summary>
        public static string entry_value_not_in_limit_caption {
            get {
                return ResourceManager.GetString("entry_value_not_in_limit_caption", resourceCulture);
            }
        }
        
        public static string entry_value_not_in_limit_text {
            get {
                return ResourceManager.GetString("entry_value_not_in_limit_text", resourceCulture);
            }
        }
        
        public static string entry_value_target {
            get {
                return ResourceManager.GetString("entry_value_target", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EntryAction_ group in this file has six members: CancelStart, ConfirmStart,
        /// LateSubmit, NewReceipt, NONE and RelayMembersChanged.
        /// </summary>
        public static string EntryAction_CancelStart {
            get {
                return ResourceManager.GetString("EntryAction_CancelStart", resourceCulture);
            }
        }
        
        public static string EntryAction_ConfirmStart {
            get {
                return ResourceManager.GetString("EntryAction_ConfirmStart", resourceCulture);
            }
        }
        
        public static string EntryAction_LateSubmit {
            get {
                return ResourceManager.GetString("EntryAction_LateSubmit", resourceCulture);
            }
        }
        
        public static string EntryAction_NewReceipt {
            get {
                return ResourceManager.GetString("EntryAction_NewReceipt", resourceCulture);
            }
        }
        
        /// <summary>
        /// NONE is upper case here, while EntryState_None and EntryWaitinglistStatus_None use mixed
        /// case. A key joined from a prefix and a member name has to copy each spelling exactly as
        /// it appears.
        /// </summary>
        public static string EntryAction_NONE {
            get {
                return ResourceManager.GetString("EntryAction_NONE", resourceCulture);
            }
        }
        
        public static string EntryAction_RelayMembersChanged {
            get {
                return ResourceManager.GetString("EntryAction_RelayMembersChanged", resourceCulture);
            }
        }
        
        /// <summary>
        /// entrydetails without an underscore and entry_details above are two different keys;
        /// either property may be used, but they read different entries.
        /// </summary>
        public static string entrydetails {
            get {
                return ResourceManager.GetString("entrydetails", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EntryEditor_ group has four members in this file: Online, RegistrationManager,
        /// NORRIRIO and Unknown. NORRIRIO is all upper case and is matched that way.
        /// </summary>
        public static string EntryEditor_Online {
            get {
                return ResourceManager.GetString("EntryEditor_Online", resourceCulture);
            }
        }
        
        public static string EntryEditor_RegistrationManager {
            get {
                return ResourceManager.GetString("EntryEditor_RegistrationManager", resourceCulture);
            }
        }
        
        public static string EntryEditor_NORRIRIO {
            get {
                return ResourceManager.GetString("EntryEditor_NORRIRIO", resourceCulture);
            }
        }
        
        public static string EntryEditor_Unknown {
            get {
                return ResourceManager.GetString("EntryEditor_Unknown", resourceCulture);
            }
        }
        
        public static string EntryExecutionInfo {
            get {
                return ResourceManager.GetString("EntryExecutionInfo", resourceCulture);
            }
        }
        
        public static string EntryFee {
            get {
                return ResourceManager.GetString("EntryFee", resourceCulture);
            }
        }
        
        public static string entryinfos {
            get {
                return ResourceManager.GetString("entryinfos", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is a full phrase joined by underscores and is matched whole, so shortening it in
        /// the resources breaks the link to this property.
        /// </summary>
        public static string EntryLog_not_empty_at_closing {
            get {
                return ResourceManager.GetString("EntryLog_not_empty_at_closing", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EntryState_ group here covers Can, Dnf, Dns, Dsq, Finished, None and Set, and _info
        /// variants exist only for Can, Dnf, Dns, Dsq and Set. For example, EntryState_ plus Dnf
        /// plus _info gives the key read by the EntryState_Dnf_info getter, while Finished plus
        /// _info has no accessor here.
        /// </summary>
        public static string EntryState_Can {
            get {
                return ResourceManager.GetString("EntryState_Can", resourceCulture);
            }
        }
        
        public static string EntryState_Can_info {
            get {
                return ResourceManager.GetString("EntryState_Can_info", resourceCulture);
            }
        }
        
        public static string EntryState_Dnf {
            get {
                return ResourceManager.GetString("EntryState_Dnf", resourceCulture);
            }
        }
        
        public static string EntryState_Dnf_info {
            get {
                return ResourceManager.GetString("EntryState_Dnf_info", resourceCulture);
            }
        }
        
        public static string EntryState_Dns {
            get {
                return ResourceManager.GetString("EntryState_Dns", resourceCulture);
            }
        }
        
        public static string EntryState_Dns_info {
            get {
                return ResourceManager.GetString("EntryState_Dns_info", resourceCulture);
            }
        }
        
        public static string EntryState_Dsq {
            get {
                return ResourceManager.GetString("EntryState_Dsq", resourceCulture);
            }
        }
        
        public static string EntryState_Dsq_info {
            get {
                return ResourceManager.GetString("EntryState_Dsq_info", resourceCulture);
            }
        }
        
        public static string EntryState_Finished {
            get {
                return ResourceManager.GetString("EntryState_Finished", resourceCulture);
            }
        }
        
        public static string EntryState_None {
            get {
                return ResourceManager.GetString("EntryState_None", resourceCulture);
            }
        }
        
        public static string EntryState_Set {
            get {
                return ResourceManager.GetString("EntryState_Set", resourceCulture);
            }
        }
        
        public static string EntryState_Set_info {
            get {
                return ResourceManager.GetString("EntryState_Set_info", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EntryType_ group has three members here, NO, OC and WE, all in upper case, and the
        /// lookup uses them exactly as written.
        /// </summary>
        public static string EntryType_NO {
            get {
                return ResourceManager.GetString("EntryType_NO", resourceCulture);
            }
        }
        
        public static string EntryType_OC {
            get {
                return ResourceManager.GetString("EntryType_OC", resourceCulture);
            }
        }
        
        public static string EntryType_WE {
            get {
                return ResourceManager.GetString("EntryType_WE", resourceCulture);
            }
        }
        
        /// <summary>
        /// entryvaluedate is written as one lowercase word, unlike entry_value above, and is a
        /// separate key.
        /// </summary>
        public static string entryvaluedate {
            get {
                return ResourceManager.GetString("entryvaluedate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EntryValueSelection_ group has three members in this file: Points,
        /// SingleEventEntryValue and SwissAthleticsChampionshipOrder.
        /// </summary>
        public static string EntryValueSelection_Points {
            get {
                return ResourceManager.GetString("EntryValueSelection_Points", resourceCulture);
            }
        }
        
        public static string EntryValueSelection_SingleEventEntryValue {
            get {
                return ResourceManager.GetString("EntryValueSelection_SingleEventEntryValue", resourceCulture);
            }
        }
        
        public static string EntryValueSelection_SwissAthleticsChampionshipOrder {
            get {
                return ResourceManager.GetString("EntryValueSelection_SwissAthleticsChampionshipOrder", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EntryWaitinglistStatus_ group covers Approved, Declined, None and Waitinglist. None
        /// here is mixed case, unlike EntryAction_NONE.
        /// </summary>
        public static string EntryWaitinglistStatus_Approved {
            get {
                return ResourceManager.GetString("EntryWaitinglistStatus_Approved", resourceCulture);
            }
        }
        
        public static string EntryWaitinglistStatus_Declined {
            get {
                return ResourceManager.GetString("EntryWaitinglistStatus_Declined", resourceCulture);
            }
        }
        
        public static string EntryWaitinglistStatus_None {
            get {
                return ResourceManager.GetString("EntryWaitinglistStatus_None", resourceCulture);
            }
        }
        
        public static string EntryWaitinglistStatus_Waitinglist {
            get {
                return ResourceManager.GetString("EntryWaitinglistStatus_Waitinglist", resourceCulture);
            }
        }
        
        public static string environment {
            get {
                return ResourceManager.GetString("environment", resourceCulture);
            }
        }
        
        /// <summary>
        /// error, error_colon and errors are separate entries; the singular, plural and colon forms
        /// are not derived from one another.
        /// </summary>
        public static string error {
            get {
                return ResourceManager.GetString("error", resourceCulture);
            }
        }
        
        public static string error_colon {
            get {
                return ResourceManager.GetString("error_colon", resourceCulture);
            }
        }

        /// <summary>
        /// The specific error_ keys, such as this one, do not include the error_colon text. A
        /// caller wanting a prefix combines the two strings itself.
        /// </summary>
        public static string error_loading_competitionlist {
            get {
                return ResourceManager.GetString("error_loading_competitionlist", resourceCulture);
            }
        }
        
        public static string error_on_ladv_export {
            get {
                return ResourceManager.GetString("error_on_ladv_export", resourceCulture);
            }
        }
        
        public static string error_on_server_send {
            get {
                return ResourceManager.GetString("error_on_server_send", resourceCulture);
            }
        }
        
        public static string errors {
            get {
                return ResourceManager.GetString("errors", resourceCulture);
            }
        }
        
        /// <summary>
        /// estimated and the estimated_ keys are independent entries, and estimated_duration is
        /// likewise unrelated to duration above.
        /// </summary>
        public static string estimated {
            get {
                return ResourceManager.GetString("estimated", resourceCulture);
            }
        }
        
        public static string estimated_duration {
            get {
                return ResourceManager.GetString("estimated_duration", resourceCulture);
            }
        }
        
        public static string estimated_members {
            get {
                return ResourceManager.GetString("estimated_members", resourceCulture);
            }
        }
        
        public static string estimated_time {
            get {
                return ResourceManager.GetString("estimated_time", resourceCulture);
            }
        }
        
        public static string estimated_try_duration {
            get {
                return ResourceManager.GetString("estimated_try_duration", resourceCulture);
            }
        }
        
        public static string ev {
            get {
                return ResourceManager.GetString("ev", resourceCulture);
            }
        }
        
        public static string evaluate_firstround {
            get {
                return ResourceManager.GetString("evaluate_firstround", resourceCulture);
            }
        }
        
        /// <summary>
        /// The evaluated_ short keys come in female, male, members and relays forms, each a
        /// separate entry. evaluated_members is the only long form here.
        /// </summary>
        public static string evaluated_female_members_short {
            get {
                return ResourceManager.GetString("evaluated_female_members_short", resourceCulture);
            }
        }
        
        public static string evaluated_male_members_short {
            get {
                return ResourceManager.GetString("evaluated_male_members_short", resourceCulture);
            }
        }
        
        public static string evaluated_members {
            get {
                return ResourceManager.GetString("evaluated_members", resourceCulture);
            }
        }
        
        public static string evaluated_members_short {
            get {
                return ResourceManager.GetString("evaluated_members_short", resourceCulture);
            }
        }
        
        public static string evaluated_relays_short {
            get {
                return ResourceManager.GetString("evaluated_relays_short", resourceCulture);
            }
        }
        
        /// <summary>
        /// evaluation_round, evaluation_short and evaluation_type use lower snake case, while
        /// EvaluationCalculation_ and EvaluationKeyType_ below use PascalCase; the two styles never
        /// share a key.
        /// </summary>
        public static string evaluation_round {
            get {
                return ResourceManager.GetString("evaluation_round", resourceCulture);
            }
        }
        
        public static string evaluation_short {
            get {
                return ResourceManager.GetString("evaluation_short", resourceCulture);
            }
        }
        
        public static string evaluation_type {
            get {
                return ResourceManager.GetString("evaluation_type", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EvaluationCalculation_ group has two members here, Rank and Time, each read
        /// independently.
        /// </summary>
        public static string EvaluationCalculation_Rank {
            get {
                return ResourceManager.GetString("EvaluationCalculation_Rank", resourceCulture);
            }
        }
        
        public static string EvaluationCalculation_Time {
            get {
                return ResourceManager.GetString("EvaluationCalculation_Time", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EvaluationKeyType_ group shown here has Area and Club. Like every getter in this
        /// class, each reads its entry fresh on every call.
        /// </summary>
        public static string EvaluationKeyType_Area {
            get {
                return ResourceManager.GetString("EvaluationKeyType_Area", resourceCulture);
            }
        }
        
        public static string EvaluationKeyType_Club {
            get {
                return ResourceManager.GetString("EvaluationKeyType_Club", resourceCulture);
            }
        }
    }
}
