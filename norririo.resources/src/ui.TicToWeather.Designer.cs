namespace norririo.resources {
    public partial class ui {
        
        public static string tic_close_caption {
            get {
                return ResourceManager.GetString("tic_close_caption", resourceCulture);
            }
        }
        
        public static string tic_close_text {
            get {
                return ResourceManager.GetString("tic_close_text", resourceCulture);
            }
        }
        
        public static string tic_current_run {
            get {
                return ResourceManager.GetString("tic_current_run", resourceCulture);
            }
        }
        
        public static string tic_display {
            get {
                return ResourceManager.GetString("tic_display", resourceCulture);
            }
        }
        
        public static string tic_display_resultlist {
            get {
                return ResourceManager.GetString("tic_display_resultlist", resourceCulture);
            }
        }
        
        public static string tic_display_secondaryTime {
            get {
                return ResourceManager.GetString("tic_display_secondaryTime", resourceCulture);
            }
        }
        
        public static string tic_display_startlist {
            get {
                return ResourceManager.GetString("tic_display_startlist", resourceCulture);
            }
        }
        
        public static string tic_display_timing {
            get {
                return ResourceManager.GetString("tic_display_timing", resourceCulture);
            }
        }
        
        public static string tic_edit_run {
            get {
                return ResourceManager.GetString("tic_edit_run", resourceCulture);
            }
        }
        
        public static string tic_live_disabled {
            get {
                return ResourceManager.GetString("tic_live_disabled", resourceCulture);
            }
        }
        
        public static string tic_live_disabled_tooltip {
            get {
                return ResourceManager.GetString("tic_live_disabled_tooltip", resourceCulture);
            }
        }
        
        public static string tic_live_enabled {
            get {
                return ResourceManager.GetString("tic_live_enabled", resourceCulture);
            }
        }
        
        public static string tic_live_enabled_tooltip {
            get {
                return ResourceManager.GetString("tic_live_enabled_tooltip", resourceCulture);
            }
        }
        
        public static string tic_live_timing {
            get {
                return ResourceManager.GetString("tic_live_timing", resourceCulture);
            }
        }
        
        public static string tic_liveReaction_disabled_tooltip {
            get {
                return ResourceManager.GetString("tic_liveReaction_disabled_tooltip", resourceCulture);
            }
        }
        
        public static string tic_liveReaction_enabled_tooltip {
            get {
                return ResourceManager.GetString("tic_liveReaction_enabled_tooltip", resourceCulture);
            }
        }
        
        public static string tic_match_bib {
            get {
                return ResourceManager.GetString("tic_match_bib", resourceCulture);
            }
        }
        
        public static string tic_match_lane {
            get {
                return ResourceManager.GetString("tic_match_lane", resourceCulture);
            }
        }
        
        public static string tic_next_inter {
            get {
                return ResourceManager.GetString("tic_next_inter", resourceCulture);
            }
        }
        
        public static string tic_refresh_tooltip {
            get {
                return ResourceManager.GetString("tic_refresh_tooltip", resourceCulture);
            }
        }
        
        public static string tic_reset {
            get {
                return ResourceManager.GetString("tic_reset", resourceCulture);
            }
        }
        
        public static string tiebreaker {
            get {
                return ResourceManager.GetString("tiebreaker", resourceCulture);
            }
        }
        
        public static string time {
            get {
                return ResourceManager.GetString("time", resourceCulture);
            }
        }
        
        public static string time_since_last_data_colon {
            get {
                return ResourceManager.GetString("time_since_last_data_colon", resourceCulture);
            }
        }
        
        public static string timedheat {
            get {
                return ResourceManager.GetString("timedheat", resourceCulture);
            }
        }
        
        public static string times_in_minutes {
            get {
                return ResourceManager.GetString("times_in_minutes", resourceCulture);
            }
        }
        
        public static string timeslip {
            get {
                return ResourceManager.GetString("timeslip", resourceCulture);
            }
        }
        
        public static string timeslot {
            get {
                return ResourceManager.GetString("timeslot", resourceCulture);
            }
        }
        
        public static string timeslot_short {
            get {
                return ResourceManager.GetString("timeslot_short", resourceCulture);
            }
        }
        
        public static string timeslots {
            get {
                return ResourceManager.GetString("timeslots", resourceCulture);
            }
        }
        
        public static string timestops {
            get {
                return ResourceManager.GetString("timestops", resourceCulture);
            }
        }
        
        public static string timezone {
            get {
                return ResourceManager.GetString("timezone", resourceCulture);
            }
        }
        
        public static string timing_device {
            get {
                return ResourceManager.GetString("timing_device", resourceCulture);
            }
        }
        
        public static string timingclient_tab_close_caption {
            get {
                return ResourceManager.GetString("timingclient_tab_close_caption", resourceCulture);
            }
        }
        
        public static string timingclient_tab_close_text {
            get {
                return ResourceManager.GetString("timingclient_tab_close_text", resourceCulture);
            }
        }
        
        public static string TimingDevice_Manual {
            get {
                return ResourceManager.GetString("TimingDevice_Manual", resourceCulture);
            }
        }
        
        public static string TimingDevice_None {
            get {
                return ResourceManager.GetString("TimingDevice_None", resourceCulture);
            }
        }
        
        public static string TimingDevice_Photofinish {
            get {
                return ResourceManager.GetString("TimingDevice_Photofinish", resourceCulture);
            }
        }
        
        public static string TimingDevice_Semiautomatic {
            get {
                return ResourceManager.GetString("TimingDevice_Semiautomatic", resourceCulture);
            }
        }
        
        public static string TimingDevice_Videotimer {
            get {
                return ResourceManager.GetString("TimingDevice_Videotimer", resourceCulture);
            }
        }
        
        public static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
        
        public static string title_case_lastnames {
            get {
                return ResourceManager.GetString("title_case_lastnames", resourceCulture);
            }
        }
        
        public static string title_main {
            get {
                return ResourceManager.GetString("title_main", resourceCulture);
            }
        }
        
        public static string title_secondary {
            get {
                return ResourceManager.GetString("title_secondary", resourceCulture);
            }
        }
        
        public static string to {
            get {
                return ResourceManager.GetString("to", resourceCulture);
            }
        }
        
        public static string Tolerance_Minutes {
            get {
                return ResourceManager.GetString("Tolerance_Minutes", resourceCulture);
            }
        }
        
        public static string toolbox {
            get {
                return ResourceManager.GetString("toolbox", resourceCulture);
            }
        }
        
        public static string toolbox_athlete_names {
            get {
                return ResourceManager.GetString("toolbox_athlete_names", resourceCulture);
            }
        }
        
        public static string toolbox_clubs_competitors {
            get {
                return ResourceManager.GetString("toolbox_clubs_competitors", resourceCulture);
            }
        }
        
        public static string toolbox_dupes_bibs {
            get {
                return ResourceManager.GetString("toolbox_dupes_bibs", resourceCulture);
            }
        }
        
        public static string toolbox_open_text {
            get {
                return ResourceManager.GetString("toolbox_open_text", resourceCulture);
            }
        }
        
        public static string toolbox_open_title {
            get {
                return ResourceManager.GetString("toolbox_open_title", resourceCulture);
            }
        }
        
        public static string toolbox_records {
            get {
                return ResourceManager.GetString("toolbox_records", resourceCulture);
            }
        }
        
        public static string toolbox_sb_pb {
            get {
                return ResourceManager.GetString("toolbox_sb_pb", resourceCulture);
            }
        }
        
        public static string toolbox_special {
            get {
                return ResourceManager.GetString("toolbox_special", resourceCulture);
            }
        }
        
        public static string toomuchq_check_dialog_question {
            get {
                return ResourceManager.GetString("toomuchq_check_dialog_question", resourceCulture);
            }
        }
        
        public static string total_ {
            get {
                return ResourceManager.GetString("total_", resourceCulture);
            }
        }
        
        public static string town {
            get {
                return ResourceManager.GetString("town", resourceCulture);
            }
        }
        
        public static string transfercompetitions {
            get {
                return ResourceManager.GetString("transfercompetitions", resourceCulture);
            }
        }
        
        public static string transition {
            get {
                return ResourceManager.GetString("transition", resourceCulture);
            }
        }
        
        public static string transmit {
            get {
                return ResourceManager.GetString("transmit", resourceCulture);
            }
        }
        
        public static string transmit_endurance_results {
            get {
                return ResourceManager.GetString("transmit_endurance_results", resourceCulture);
            }
        }
        
        public static string transmit_fotofinish {
            get {
                return ResourceManager.GetString("transmit_fotofinish", resourceCulture);
            }
        }
        
        public static string transmit_fotofinish_tooltip {
            get {
                return ResourceManager.GetString("transmit_fotofinish_tooltip", resourceCulture);
            }
        }
        
        public static string transmit_livedistance {
            get {
                return ResourceManager.GetString("transmit_livedistance", resourceCulture);
            }
        }
        
        public static string transmit_livetime {
            get {
                return ResourceManager.GetString("transmit_livetime", resourceCulture);
            }
        }
        
        public static string transmit_livewind {
            get {
                return ResourceManager.GetString("transmit_livewind", resourceCulture);
            }
        }
        
        public static string transmit_ractiontimes {
            get {
                return ResourceManager.GetString("transmit_ractiontimes", resourceCulture);
            }
        }
        
        public static string transmit_ractiontimes_tooltip {
            get {
                return ResourceManager.GetString("transmit_ractiontimes_tooltip", resourceCulture);
            }
        }
        
        public static string transmit_results {
            get {
                return ResourceManager.GetString("transmit_results", resourceCulture);
            }
        }
        
        public static string transmit_starttime {
            get {
                return ResourceManager.GetString("transmit_starttime", resourceCulture);
            }
        }
        
        public static string transmit_times {
            get {
                return ResourceManager.GetString("transmit_times", resourceCulture);
            }
        }
        
        public static string transponder {
            get {
                return ResourceManager.GetString("transponder", resourceCulture);
            }
        }
        
        public static string transponder_colon {
            get {
                return ResourceManager.GetString("transponder_colon", resourceCulture);
            }
        }
        
        public static string transponder_is_required {
            get {
                return ResourceManager.GetString("transponder_is_required", resourceCulture);
            }
        }
        
        public static string tries {
            get {
                return ResourceManager.GetString("tries", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance_Meter11 {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance_Meter11", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance_Meter13 {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance_Meter13", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance_Meter5 {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance_Meter5", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance_Meter5_Duplicate_1_ {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance_Meter5_Duplicate[1]", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance_Meter7 {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance_Meter7", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance_Meter9 {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance_Meter9", resourceCulture);
            }
        }
        
        public static string TripleJumpBoardDistance_Unknown {
            get {
                return ResourceManager.GetString("TripleJumpBoardDistance_Unknown", resourceCulture);
            }
        }
        
        public static string try_height {
            get {
                return ResourceManager.GetString("try_height", resourceCulture);
            }
        }
        
        public static string try_short {
            get {
                return ResourceManager.GetString("try_short", resourceCulture);
            }
        }
        
        public static string type {
            get {
                return ResourceManager.GetString("type", resourceCulture);
            }
        }
        
        public static string typevalue {
            get {
                return ResourceManager.GetString("typevalue", resourceCulture);
            }
        }
        
        public static string ubs_kids_cup {
            get {
                return ResourceManager.GetString("ubs_kids_cup", resourceCulture);
            }
        }
        
        public static string ucfile_new_title {
            get {
                return ResourceManager.GetString("ucfile_new_title", resourceCulture);
            }
        }
        
        public static string ucfile_open_title {
            get {
                return ResourceManager.GetString("ucfile_open_title", resourceCulture);
            }
        }
        
        public static string ucfile_templates_butaddcategory {
            get {
                return ResourceManager.GetString("ucfile_templates_butaddcategory", resourceCulture);
            }
        }
        
        public static string ucfile_templates_msgdeletecategory {
            get {
                return ResourceManager.GetString("ucfile_templates_msgdeletecategory", resourceCulture);
            }
        }
        
        public static string ucfile_templates_msgdeletetemplates {
            get {
                return ResourceManager.GetString("ucfile_templates_msgdeletetemplates", resourceCulture);
            }
        }
        
        public static string UiLanguage_Dutch {
            get {
                return ResourceManager.GetString("UiLanguage_Dutch", resourceCulture);
            }
        }
        
        public static string UiLanguage_English {
            get {
                return ResourceManager.GetString("UiLanguage_English", resourceCulture);
            }
        }
        
        public static string UiLanguage_French {
            get {
                return ResourceManager.GetString("UiLanguage_French", resourceCulture);
            }
        }
        
        public static string UiLanguage_German {
            get {
                return ResourceManager.GetString("UiLanguage_German", resourceCulture);
            }
        }
        
        public static string UiLanguage_Italian {
            get {
                return ResourceManager.GetString("UiLanguage_Italian", resourceCulture);
            }
        }
        
        public static string UiLanguage_Norwegian {
            get {
                return ResourceManager.GetString("UiLanguage_Norwegian", resourceCulture);
            }
        }
        
        public static string UiLanguage_Russian {
            get {
                return ResourceManager.GetString("UiLanguage_Russian", resourceCulture);
            }
        }
        
        public static string UiLanguage_Slovenian {
            get {
                return ResourceManager.GetString("UiLanguage_Slovenian", resourceCulture);
            }
        }
        
        public static string UiLanguage_Swedish {
            get {
                return ResourceManager.GetString("UiLanguage_Swedish", resourceCulture);
            }
        }
        
        public static string UiLanguage_SwissGerman {
            get {
                return ResourceManager.GetString("UiLanguage_SwissGerman", resourceCulture);
            }
        }
        
        public static string ukc_export_xml {
            get {
                return ResourceManager.GetString("ukc_export_xml", resourceCulture);
            }
        }
        
        public static string ukc_finisher_export {
            get {
                return ResourceManager.GetString("ukc_finisher_export", resourceCulture);
            }
        }
        
        public static string ukc_import_xml {
            get {
                return ResourceManager.GetString("ukc_import_xml", resourceCulture);
            }
        }
        
        public static string ukc_upload_error_log {
            get {
                return ResourceManager.GetString("ukc_upload_error_log", resourceCulture);
            }
        }
        
        public static string ukc_upload_success {
            get {
                return ResourceManager.GetString("ukc_upload_success", resourceCulture);
            }
        }
        
        public static string unable_close_future_competition {
            get {
                return ResourceManager.GetString("unable_close_future_competition", resourceCulture);
            }
        }
        
        public static string unable_connect {
            get {
                return ResourceManager.GetString("unable_connect", resourceCulture);
            }
        }
        
        public static string unable_delete_last_competition {
            get {
                return ResourceManager.GetString("unable_delete_last_competition", resourceCulture);
            }
        }
        
        public static string unable_parse_ip {
            get {
                return ResourceManager.GetString("unable_parse_ip", resourceCulture);
            }
        }
        
        public static string Unable_to_parse_Athletex_to_DB {
            get {
                return ResourceManager.GetString("Unable_to_parse_Athletex_to_DB", resourceCulture);
            }
        }
        
        public static string uncalibrated_notapplicable {
            get {
                return ResourceManager.GetString("uncalibrated_notapplicable", resourceCulture);
            }
        }
        
        public static string undecided_entries_count {
            get {
                return ResourceManager.GetString("undecided_entries_count", resourceCulture);
            }
        }
        
        public static string undecided_entries_found {
            get {
                return ResourceManager.GetString("undecided_entries_found", resourceCulture);
            }
        }
        
        public static string under_extreme_value {
            get {
                return ResourceManager.GetString("under_extreme_value", resourceCulture);
            }
        }
        
        public static string underline {
            get {
                return ResourceManager.GetString("underline", resourceCulture);
            }
        }
        
        public static string undo_all_competitor_payments {
            get {
                return ResourceManager.GetString("undo_all_competitor_payments", resourceCulture);
            }
        }
        
        public static string undo_payment {
            get {
                return ResourceManager.GetString("undo_payment", resourceCulture);
            }
        }
        
        public static string unhighlight {
            get {
                return ResourceManager.GetString("unhighlight", resourceCulture);
            }
        }
        
        public static string unlicensed_capsed {
            get {
                return ResourceManager.GetString("unlicensed_capsed", resourceCulture);
            }
        }
        
        public static string unlicensed_nepen {
            get {
                return ResourceManager.GetString("unlicensed_nepen", resourceCulture);
            }
        }
        
        public static string until_colon {
            get {
                return ResourceManager.GetString("until_colon", resourceCulture);
            }
        }
        
        public static string upcoming {
            get {
                return ResourceManager.GetString("upcoming", resourceCulture);
            }
        }
        
        public static string update_all_entry_evs_caption {
            get {
                return ResourceManager.GetString("update_all_entry_evs_caption", resourceCulture);
            }
        }
        
        public static string update_all_entry_evs_text {
            get {
                return ResourceManager.GetString("update_all_entry_evs_text", resourceCulture);
            }
        }
        
        public static string update_all_entry_values_finished {
            get {
                return ResourceManager.GetString("update_all_entry_values_finished", resourceCulture);
            }
        }
        
        public static string update_basedata {
            get {
                return ResourceManager.GetString("update_basedata", resourceCulture);
            }
        }
        
        public static string update_now {
            get {
                return ResourceManager.GetString("update_now", resourceCulture);
            }
        }
        
        public static string update_sb_pb {
            get {
                return ResourceManager.GetString("update_sb_pb", resourceCulture);
            }
        }
        
        public static string update_sb_pb_button {
            get {
                return ResourceManager.GetString("update_sb_pb_button", resourceCulture);
            }
        }
        
        public static string updater_download_finished_restart {
            get {
                return ResourceManager.GetString("updater_download_finished_restart", resourceCulture);
            }
        }
        
        public static string updater_new_base {
            get {
                return ResourceManager.GetString("updater_new_base", resourceCulture);
            }
        }
        
        public static string updater_new_version {
            get {
                return ResourceManager.GetString("updater_new_version", resourceCulture);
            }
        }
        
        public static string updater_version_is_latest {
            get {
                return ResourceManager.GetString("updater_version_is_latest", resourceCulture);
            }
        }
        
        public static string updating_norririo {
            get {
                return ResourceManager.GetString("updating_norririo", resourceCulture);
            }
        }
        
        public static string upload {
            get {
                return ResourceManager.GetString("upload", resourceCulture);
            }
        }
        
        public static string upload_finished {
            get {
                return ResourceManager.GetString("upload_finished", resourceCulture);
            }
        }
        
        public static string upload_link {
            get {
                return ResourceManager.GetString("upload_link", resourceCulture);
            }
        }
        
        public static string upload_stat_portal {
            get {
                return ResourceManager.GetString("upload_stat_portal", resourceCulture);
            }
        }
        
        public static string uploaderemail {
            get {
                return ResourceManager.GetString("uploaderemail", resourceCulture);
            }
        }
        
        public static string uploading_file {
            get {
                return ResourceManager.GetString("uploading_file", resourceCulture);
            }
        }
        
        public static string usbConnection {
            get {
                return ResourceManager.GetString("usbConnection", resourceCulture);
            }
        }
        
        public static string use {
            get {
                return ResourceManager.GetString("use", resourceCulture);
            }
        }
        
        public static string use_category {
            get {
                return ResourceManager.GetString("use_category", resourceCulture);
            }
        }
        
        public static string use_class {
            get {
                return ResourceManager.GetString("use_class", resourceCulture);
            }
        }
        
        public static string use_class_rank {
            get {
                return ResourceManager.GetString("use_class_rank", resourceCulture);
            }
        }
        
        public static string use_daytime {
            get {
                return ResourceManager.GetString("use_daytime", resourceCulture);
            }
        }
        
        public static string use_digiregmandeadline {
            get {
                return ResourceManager.GetString("use_digiregmandeadline", resourceCulture);
            }
        }
        
        public static string use_false_start {
            get {
                return ResourceManager.GetString("use_false_start", resourceCulture);
            }
        }
        
        public static string use_fresh_seasonbest {
            get {
                return ResourceManager.GetString("use_fresh_seasonbest", resourceCulture);
            }
        }
        
        public static string use_fullbirthdate_if_available {
            get {
                return ResourceManager.GetString("use_fullbirthdate_if_available", resourceCulture);
            }
        }
        
        public static string use_handtime {
            get {
                return ResourceManager.GetString("use_handtime", resourceCulture);
            }
        }
        
        public static string use_intermediate_times {
            get {
                return ResourceManager.GetString("use_intermediate_times", resourceCulture);
            }
        }
        
        public static string use_lap_hideregcardstate {
            get {
                return ResourceManager.GetString("use_lap_hideregcardstate", resourceCulture);
            }
        }
        
        public static string use_lap_showcallroomtimes {
            get {
                return ResourceManager.GetString("use_lap_showcallroomtimes", resourceCulture);
            }
        }
        
        public static string use_lap_timetablemode {
            get {
                return ResourceManager.GetString("use_lap_timetablemode", resourceCulture);
            }
        }
        
        public static string use_masterfactors {
            get {
                return ResourceManager.GetString("use_masterfactors", resourceCulture);
            }
        }
        
        public static string use_mastersfactors {
            get {
                return ResourceManager.GetString("use_mastersfactors", resourceCulture);
            }
        }
        
        public static string use_official_timestamping {
            get {
                return ResourceManager.GetString("use_official_timestamping", resourceCulture);
            }
        }
        
        public static string use_parent_for_rankingpoints_max {
            get {
                return ResourceManager.GetString("use_parent_for_rankingpoints_max", resourceCulture);
            }
        }
        
        public static string use_pos_printer {
            get {
                return ResourceManager.GetString("use_pos_printer", resourceCulture);
            }
        }
        
        public static string use_printing_lastname_uppercase {
            get {
                return ResourceManager.GetString("use_printing_lastname_uppercase", resourceCulture);
            }
        }
        
        public static string use_region_instead_of_nation {
            get {
                return ResourceManager.GetString("use_region_instead_of_nation", resourceCulture);
            }
        }
        
        public static string use_relay_scratch {
            get {
                return ResourceManager.GetString("use_relay_scratch", resourceCulture);
            }
        }
        
        public static string use_selected_competitor {
            get {
                return ResourceManager.GetString("use_selected_competitor", resourceCulture);
            }
        }
        
        public static string use_show_all_breakable_records {
            get {
                return ResourceManager.GetString("use_show_all_breakable_records", resourceCulture);
            }
        }
        
        public static string use_show_protest_state {
            get {
                return ResourceManager.GetString("use_show_protest_state", resourceCulture);
            }
        }
        
        public static string use_team_instead_of_club {
            get {
                return ResourceManager.GetString("use_team_instead_of_club", resourceCulture);
            }
        }
        
        public static string use_thousandth {
            get {
                return ResourceManager.GetString("use_thousandth", resourceCulture);
            }
        }
        
        public static string use_transponder {
            get {
                return ResourceManager.GetString("use_transponder", resourceCulture);
            }
        }
        
        public static string use_waitinglist_state {
            get {
                return ResourceManager.GetString("use_waitinglist_state", resourceCulture);
            }
        }
        
        public static string use_wind {
            get {
                return ResourceManager.GetString("use_wind", resourceCulture);
            }
        }
        
        public static string useCamEntry {
            get {
                return ResourceManager.GetString("useCamEntry", resourceCulture);
            }
        }
        
        public static string useCsvStartList {
            get {
                return ResourceManager.GetString("useCsvStartList", resourceCulture);
            }
        }
        
        public static string useIdInName {
            get {
                return ResourceManager.GetString("useIdInName", resourceCulture);
            }
        }
        
        public static string useLegacySerial {
            get {
                return ResourceManager.GetString("useLegacySerial", resourceCulture);
            }
        }
        
        public static string useLiveWind {
            get {
                return ResourceManager.GetString("useLiveWind", resourceCulture);
            }
        }
        
        public static string username {
            get {
                return ResourceManager.GetString("username", resourceCulture);
            }
        }
        
        public static string username_colon {
            get {
                return ResourceManager.GetString("username_colon", resourceCulture);
            }
        }
        
        public static string useUnicodeExport {
            get {
                return ResourceManager.GetString("useUnicodeExport", resourceCulture);
            }
        }
        
        public static string useUsb {
            get {
                return ResourceManager.GetString("useUsb", resourceCulture);
            }
        }
        
        public static string valid_until_colon {
            get {
                return ResourceManager.GetString("valid_until_colon", resourceCulture);
            }
        }
        
        public static string value {
            get {
                return ResourceManager.GetString("value", resourceCulture);
            }
        }
        
        public static string value_limit {
            get {
                return ResourceManager.GetString("value_limit", resourceCulture);
            }
        }
        
        public static string value_must_be_numeric {
            get {
                return ResourceManager.GetString("value_must_be_numeric", resourceCulture);
            }
        }
        
        public static string values {
            get {
                return ResourceManager.GetString("values", resourceCulture);
            }
        }
        
        public static string ValueSelection_EntryValue {
            get {
                return ResourceManager.GetString("ValueSelection_EntryValue", resourceCulture);
            }
        }
        
        public static string ValueSelection_EntryValueWithoutInfo {
            get {
                return ResourceManager.GetString("ValueSelection_EntryValueWithoutInfo", resourceCulture);
            }
        }
        
        public static string ValueSelection_EntryValueWithoutQualification {
            get {
                return ResourceManager.GetString("ValueSelection_EntryValueWithoutQualification", resourceCulture);
            }
        }
        
        public static string ValueSelection_None {
            get {
                return ResourceManager.GetString("ValueSelection_None", resourceCulture);
            }
        }
        
        public static string ValueSelection_PreRoundOnly {
            get {
                return ResourceManager.GetString("ValueSelection_PreRoundOnly", resourceCulture);
            }
        }
        
        public static string ValueSelection_SBandPB {
            get {
                return ResourceManager.GetString("ValueSelection_SBandPB", resourceCulture);
            }
        }
        
        public static string ValueSelection_SBandPBAndPreRound {
            get {
                return ResourceManager.GetString("ValueSelection_SBandPBAndPreRound", resourceCulture);
            }
        }
        
        public static string ValueSelection_SBandPBWithRanking {
            get {
                return ResourceManager.GetString("ValueSelection_SBandPBWithRanking", resourceCulture);
            }
        }
        
        public static string ValueSelection_SBandPBWithRankingAndPreRound {
            get {
                return ResourceManager.GetString("ValueSelection_SBandPBWithRankingAndPreRound", resourceCulture);
            }
        }
        
        public static string ValueSelection_SwissAthleticsChampionshipOrder {
            get {
                return ResourceManager.GetString("ValueSelection_SwissAthleticsChampionshipOrder", resourceCulture);
            }
        }
        
        public static string vendor {
            get {
                return ResourceManager.GetString("vendor", resourceCulture);
            }
        }
        
        public static string venue {
            get {
                return ResourceManager.GetString("venue", resourceCulture);
            }
        }
        
        public static string verilynx_outputpath {
            get {
                return ResourceManager.GetString("verilynx_outputpath", resourceCulture);
            }
        }
        
        public static string version_check_client_server_mismatch {
            get {
                return ResourceManager.GetString("version_check_client_server_mismatch", resourceCulture);
            }
        }
        
        public static string version_check_update_client_server_caption {
            get {
                return ResourceManager.GetString("version_check_update_client_server_caption", resourceCulture);
            }
        }
        
        public static string version_check_update_client_server_text {
            get {
                return ResourceManager.GetString("version_check_update_client_server_text", resourceCulture);
            }
        }
        
        public static string version_colon {
            get {
                return ResourceManager.GetString("version_colon", resourceCulture);
            }
        }
        
        public static string video_source {
            get {
                return ResourceManager.GetString("video_source", resourceCulture);
            }
        }
        
        public static string view_log {
            get {
                return ResourceManager.GetString("view_log", resourceCulture);
            }
        }
        
        public static string vnc_viewer_start_error_caption {
            get {
                return ResourceManager.GetString("vnc_viewer_start_error_caption", resourceCulture);
            }
        }
        
        public static string vnc_viewer_start_error_text {
            get {
                return ResourceManager.GetString("vnc_viewer_start_error_text", resourceCulture);
            }
        }
        
        public static string volta_licensing_information {
            get {
                return ResourceManager.GetString("volta_licensing_information", resourceCulture);
            }
        }
        
        public static string wa_competition_id {
            get {
                return ResourceManager.GetString("wa_competition_id", resourceCulture);
            }
        }
        
        public static string wa_competition_search {
            get {
                return ResourceManager.GetString("wa_competition_search", resourceCulture);
            }
        }
        
        public static string wa_pre_round_result {
            get {
                return ResourceManager.GetString("wa_pre_round_result", resourceCulture);
            }
        }
        
        public static string wa_search_fullyear {
            get {
                return ResourceManager.GetString("wa_search_fullyear", resourceCulture);
            }
        }
        
        public static string wa_venue_id {
            get {
                return ResourceManager.GetString("wa_venue_id", resourceCulture);
            }
        }
        
        public static string waitinglist_status {
            get {
                return ResourceManager.GetString("waitinglist_status", resourceCulture);
            }
        }
        
        public static string WaitinglistErrorTooltip {
            get {
                return ResourceManager.GetString("WaitinglistErrorTooltip", resourceCulture);
            }
        }
        
        public static string WaitinglistWarningTooltip {
            get {
                return ResourceManager.GetString("WaitinglistWarningTooltip", resourceCulture);
            }
        }
        
        public static string warning_short {
            get {
                return ResourceManager.GetString("warning_short", resourceCulture);
            }
        }
        
        public static string warnings {
            get {
                return ResourceManager.GetString("warnings", resourceCulture);
            }
        }
        
        public static string watermark {
            get {
                return ResourceManager.GetString("watermark", resourceCulture);
            }
        }
        
        public static string watermark_absolute_short {
            get {
                return ResourceManager.GetString("watermark_absolute_short", resourceCulture);
            }
        }
        
        public static string watermark_category_short {
            get {
                return ResourceManager.GetString("watermark_category_short", resourceCulture);
            }
        }
        
        public static string watermark_code_short {
            get {
                return ResourceManager.GetString("watermark_code_short", resourceCulture);
            }
        }
        
        public static string watermark_colon {
            get {
                return ResourceManager.GetString("watermark_colon", resourceCulture);
            }
        }
        
        public static string watermark_discipline_short {
            get {
                return ResourceManager.GetString("watermark_discipline_short", resourceCulture);
            }
        }
        
        public static string watermark_from_short {
            get {
                return ResourceManager.GetString("watermark_from_short", resourceCulture);
            }
        }
        
        public static string watermark_height_short {
            get {
                return ResourceManager.GetString("watermark_height_short", resourceCulture);
            }
        }
        
        public static string watermark_members {
            get {
                return ResourceManager.GetString("watermark_members", resourceCulture);
            }
        }
        
        public static string watermark_name {
            get {
                return ResourceManager.GetString("watermark_name", resourceCulture);
            }
        }
        
        public static string watermark_name_short {
            get {
                return ResourceManager.GetString("watermark_name_short", resourceCulture);
            }
        }
        
        public static string watermark_percentage_short {
            get {
                return ResourceManager.GetString("watermark_percentage_short", resourceCulture);
            }
        }
        
        public static string watermark_reduction_entry_count_short {
            get {
                return ResourceManager.GetString("watermark_reduction_entry_count_short", resourceCulture);
            }
        }
        
        public static string watermark_time {
            get {
                return ResourceManager.GetString("watermark_time", resourceCulture);
            }
        }
        
        public static string watermark_to_short {
            get {
                return ResourceManager.GetString("watermark_to_short", resourceCulture);
            }
        }
        
        public static string watermark_value_short {
            get {
                return ResourceManager.GetString("watermark_value_short", resourceCulture);
            }
        }
        
        public static string watermark_weight_short {
            get {
                return ResourceManager.GetString("watermark_weight_short", resourceCulture);
            }
        }
        
        public static string weather {
            get {
                return ResourceManager.GetString("weather", resourceCulture);
            }
        }
        
        public static string weather_atmospressure {
            get {
                return ResourceManager.GetString("weather_atmospressure", resourceCulture);
            }
        }
        
        public static string weather_conditions {
            get {
                return ResourceManager.GetString("weather_conditions", resourceCulture);
            }
        }
    }
}
