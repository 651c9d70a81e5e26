namespace norririo.resources {
    public partial class ui {
        
        public static string copy_pb_to_ev_title {
            get {
                return ResourceManager.GetString("copy_pb_to_ev_title", resourceCulture);
            }
        }
        
        public static string copy_records_only_exitisting_classes {
            get {
                return ResourceManager.GetString("copy_records_only_exitisting_classes", resourceCulture);
            }
        }
        
        public static string copy_records_only_exitisting_events {
            get {
                return ResourceManager.GetString("copy_records_only_exitisting_events", resourceCulture);
            }
        }
        
        public static string copy_records_to_db {
            get {
                return ResourceManager.GetString("copy_records_to_db", resourceCulture);
            }
        }
        
        public static string copy_sb_to_ev {
            get {
                return ResourceManager.GetString("copy_sb_to_ev", resourceCulture);
            }
        }
        
        public static string copy_sb_to_ev_prompt {
            get {
                return ResourceManager.GetString("copy_sb_to_ev_prompt", resourceCulture);
            }
        }
        
        public static string copy_sb_to_ev_title {
            get {
                return ResourceManager.GetString("copy_sb_to_ev_title", resourceCulture);
            }
        }
        
        public static string copyright_textblock {
            get {
                return ResourceManager.GetString("copyright_textblock", resourceCulture);
            }
        }
        
        public static string coredata {
            get {
                return ResourceManager.GetString("coredata", resourceCulture);
            }
        }
        
        public static string correction {
            get {
                return ResourceManager.GetString("correction", resourceCulture);
            }
        }
        
        public static string count {
            get {
                return ResourceManager.GetString("count", resourceCulture);
            }
        }
        
        public static string count_already_exists {
            get {
                return ResourceManager.GetString("count_already_exists", resourceCulture);
            }
        }
        
        public static string count_under1_entered {
            get {
                return ResourceManager.GetString("count_under1_entered", resourceCulture);
            }
        }
        
        public static string counted_reconnects {
            get {
                return ResourceManager.GetString("counted_reconnects", resourceCulture);
            }
        }
        
        public static string countedTries {
            get {
                return ResourceManager.GetString("countedTries", resourceCulture);
            }
        }
        
        public static string country {
            get {
                return ResourceManager.GetString("country", resourceCulture);
            }
        }
        
        public static string CountryArea_AAA {
            get {
                return ResourceManager.GetString("CountryArea_AAA", resourceCulture);
            }
        }
        
        public static string CountryArea_CAA {
            get {
                return ResourceManager.GetString("CountryArea_CAA", resourceCulture);
            }
        }
        
        public static string CountryArea_CONSUDATLE {
            get {
                return ResourceManager.GetString("CountryArea_CONSUDATLE", resourceCulture);
            }
        }
        
        public static string CountryArea_EAA {
            get {
                return ResourceManager.GetString("CountryArea_EAA", resourceCulture);
            }
        }
        
        public static string CountryArea_NACAC {
            get {
                return ResourceManager.GetString("CountryArea_NACAC", resourceCulture);
            }
        }
        
        public static string CountryArea_OAA {
            get {
                return ResourceManager.GetString("CountryArea_OAA", resourceCulture);
            }
        }
        
        public static string CountryArea_UNKNOWN {
            get {
                return ResourceManager.GetString("CountryArea_UNKNOWN", resourceCulture);
            }
        }
        
        public static string countSimplifiedPosition {
            get {
                return ResourceManager.GetString("countSimplifiedPosition", resourceCulture);
            }
        }
        
        public static string countSimplifiedPosition_tooltip {
            get {
                return ResourceManager.GetString("countSimplifiedPosition_tooltip", resourceCulture);
            }
        }
        
        public static string course_length {
            get {
                return ResourceManager.GetString("course_length", resourceCulture);
            }
        }
        
        public static string cr_close_caption {
            get {
                return ResourceManager.GetString("cr_close_caption", resourceCulture);
            }
        }
        
        public static string cr_close_text {
            get {
                return ResourceManager.GetString("cr_close_text", resourceCulture);
            }
        }
        
        public static string create {
            get {
                return ResourceManager.GetString("create", resourceCulture);
            }
        }
        
        public static string create_all_intermediate_times {
            get {
                return ResourceManager.GetString("create_all_intermediate_times", resourceCulture);
            }
        }
        
        public static string create_all_intermediates_caption {
            get {
                return ResourceManager.GetString("create_all_intermediates_caption", resourceCulture);
            }
        }
        
        public static string create_all_intermediates_text {
            get {
                return ResourceManager.GetString("create_all_intermediates_text", resourceCulture);
            }
        }
        
        public static string create_club_towns {
            get {
                return ResourceManager.GetString("create_club_towns", resourceCulture);
            }
        }
        
        public static string create_from_event_teams {
            get {
                return ResourceManager.GetString("create_from_event_teams", resourceCulture);
            }
        }
        
        public static string create_heights {
            get {
                return ResourceManager.GetString("create_heights", resourceCulture);
            }
        }
        
        public static string create_new_competitor {
            get {
                return ResourceManager.GetString("create_new_competitor", resourceCulture);
            }
        }
        
        public static string create_new_with_plus {
            get {
                return ResourceManager.GetString("create_new_with_plus", resourceCulture);
            }
        }
        
        public static string creating_new_database {
            get {
                return ResourceManager.GetString("creating_new_database", resourceCulture);
            }
        }
        
        public static string creator_email {
            get {
                return ResourceManager.GetString("creator_email", resourceCulture);
            }
        }
        
        public static string creator_name {
            get {
                return ResourceManager.GetString("creator_name", resourceCulture);
            }
        }
        
        public static string cumulated_scratches {
            get {
                return ResourceManager.GetString("cumulated_scratches", resourceCulture);
            }
        }
        
        public static string currency_symbol {
            get {
                return ResourceManager.GetString("currency_symbol", resourceCulture);
            }
        }
        
        public static string current {
            get {
                return ResourceManager.GetString("current", resourceCulture);
            }
        }
        
        public static string current_Design {
            get {
                return ResourceManager.GetString("current_Design", resourceCulture);
            }
        }
        
        public static string current_performancelist {
            get {
                return ResourceManager.GetString("current_performancelist", resourceCulture);
            }
        }
        
        public static string cutting_classes {
            get {
                return ResourceManager.GetString("cutting_classes", resourceCulture);
            }
        }
        
        public static string database {
            get {
                return ResourceManager.GetString("database", resourceCulture);
            }
        }
        
        public static string database_change_already_open {
            get {
                return ResourceManager.GetString("database_change_already_open", resourceCulture);
            }
        }
        
        public static string database_change_header {
            get {
                return ResourceManager.GetString("database_change_header", resourceCulture);
            }
        }
        
        public static string database_change_revoke_client_mode {
            get {
                return ResourceManager.GetString("database_change_revoke_client_mode", resourceCulture);
            }
        }
        
        public static string database_change_revoke_server_mode {
            get {
                return ResourceManager.GetString("database_change_revoke_server_mode", resourceCulture);
            }
        }
        
        public static string database_change_revoke_brivato_mode {
            get {
                return ResourceManager.GetString("database_change_revoke_brivato_mode", resourceCulture);
            }
        }
        
        public static string database_definition {
            get {
                return ResourceManager.GetString("database_definition", resourceCulture);
            }
        }
        
        public static string database_error_general {
            get {
                return ResourceManager.GetString("database_error_general", resourceCulture);
            }
        }
        
        public static string database_error_migration {
            get {
                return ResourceManager.GetString("database_error_migration", resourceCulture);
            }
        }
        
        public static string database_error_operation {
            get {
                return ResourceManager.GetString("database_error_operation", resourceCulture);
            }
        }
        
        public static string database_user_abort {
            get {
                return ResourceManager.GetString("database_user_abort", resourceCulture);
            }
        }
        
        public static string database_warning_culture {
            get {
                return ResourceManager.GetString("database_warning_culture", resourceCulture);
            }
        }
        
        public static string DataBits {
            get {
                return ResourceManager.GetString("DataBits", resourceCulture);
            }
        }
        
        public static string datacollection {
            get {
                return ResourceManager.GetString("datacollection", resourceCulture);
            }
        }
        
        public static string DataFileNotFoundException {
            get {
                return ResourceManager.GetString("DataFileNotFoundException", resourceCulture);
            }
        }
        
        public static string date {
            get {
                return ResourceManager.GetString("date", resourceCulture);
            }
        }
        
        public static string day_of_birth {
            get {
                return ResourceManager.GetString("day_of_birth", resourceCulture);
            }
        }
        
        public static string db_open_msg {
            get {
                return ResourceManager.GetString("db_open_msg", resourceCulture);
            }
        }
        
        public static string db_open_synced_warning_caption {
            get {
                return ResourceManager.GetString("db_open_synced_warning_caption", resourceCulture);
            }
        }
        
        public static string db_open_synced_warning_text {
            get {
                return ResourceManager.GetString("db_open_synced_warning_text", resourceCulture);
            }
        }
        
        public static string db_open_title {
            get {
                return ResourceManager.GetString("db_open_title", resourceCulture);
            }
        }
        
        public static string db_overwrite_cancel {
            get {
                return ResourceManager.GetString("db_overwrite_cancel", resourceCulture);
            }
        }
        
        public static string db_reallyclose_caption {
            get {
                return ResourceManager.GetString("db_reallyclose_caption", resourceCulture);
            }
        }
        
        public static string db_reallyclose_text {
            get {
                return ResourceManager.GetString("db_reallyclose_text", resourceCulture);
            }
        }
        
        public static string db_table {
            get {
                return ResourceManager.GetString("db_table", resourceCulture);
            }
        }
        
        public static string db_text {
            get {
                return ResourceManager.GetString("db_text", resourceCulture);
            }
        }
        
        public static string DbStatus_BaseInit {
            get {
                return ResourceManager.GetString("DbStatus_BaseInit", resourceCulture);
            }
        }
        
        public static string DbStatus_CreatingDatabase {
            get {
                return ResourceManager.GetString("DbStatus_CreatingDatabase", resourceCulture);
            }
        }
        
        public static string DbStatus_InitDone {
            get {
                return ResourceManager.GetString("DbStatus_InitDone", resourceCulture);
            }
        }
        
        public static string DbStatus_InitFinished {
            get {
                return ResourceManager.GetString("DbStatus_InitFinished", resourceCulture);
            }
        }
        
        public static string decimalSeparator {
            get {
                return ResourceManager.GetString("decimalSeparator", resourceCulture);
            }
        }
        
        public static string decrease_indent {
            get {
                return ResourceManager.GetString("decrease_indent", resourceCulture);
            }
        }
        
        public static string default_callroomtime_hurdle {
            get {
                return ResourceManager.GetString("default_callroomtime_hurdle", resourceCulture);
            }
        }
        
        public static string default_callroomtime_pole {
            get {
                return ResourceManager.GetString("default_callroomtime_pole", resourceCulture);
            }
        }
        
        public static string default_callroomtime_run {
            get {
                return ResourceManager.GetString("default_callroomtime_run", resourceCulture);
            }
        }
        
        public static string default_callroomtime_technical {
            get {
                return ResourceManager.GetString("default_callroomtime_technical", resourceCulture);
            }
        }
        
        public static string default_club_generated {
            get {
                return ResourceManager.GetString("default_club_generated", resourceCulture);
            }
        }
        
        public static string default_startlistmode {
            get {
                return ResourceManager.GetString("default_startlistmode", resourceCulture);
            }
        }
        
        public static string default_startlistmode_run {
            get {
                return ResourceManager.GetString("default_startlistmode_run", resourceCulture);
            }
        }
        
        public static string default_startlistmode_tech {
            get {
                return ResourceManager.GetString("default_startlistmode_tech", resourceCulture);
            }
        }
        
        public static string defdownload_copyfile {
            get {
                return ResourceManager.GetString("defdownload_copyfile", resourceCulture);
            }
        }
        
        public static string defdownload_finishedfile {
            get {
                return ResourceManager.GetString("defdownload_finishedfile", resourceCulture);
            }
        }
        
        public static string defdownload_folder_error {
            get {
                return ResourceManager.GetString("defdownload_folder_error", resourceCulture);
            }
        }
        
        public static string defdownload_jsoncopy {
            get {
                return ResourceManager.GetString("defdownload_jsoncopy", resourceCulture);
            }
        }
        
        public static string defdownload_loadingfile {
            get {
                return ResourceManager.GetString("defdownload_loadingfile", resourceCulture);
            }
        }
        
        public static string defdownload_loginsuccess {
            get {
                return ResourceManager.GetString("defdownload_loginsuccess", resourceCulture);
            }
        }
        
        public static string defdownload_probing_folder {
            get {
                return ResourceManager.GetString("defdownload_probing_folder", resourceCulture);
            }
        }
        
        public static string defdownload_startinglogin {
            get {
                return ResourceManager.GetString("defdownload_startinglogin", resourceCulture);
            }
        }
        
        public static string defdownload_success {
            get {
                return ResourceManager.GetString("defdownload_success", resourceCulture);
            }
        }
        
        public static string definition {
            get {
                return ResourceManager.GetString("definition", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_Austria {
            get {
                return ResourceManager.GetString("DefinitionFederation_Austria", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_BelgiumFrancophone {
            get {
                return ResourceManager.GetString("DefinitionFederation_BelgiumFrancophone", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_Germany {
            get {
                return ResourceManager.GetString("DefinitionFederation_Germany", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_India {
            get {
                return ResourceManager.GetString("DefinitionFederation_India", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_International {
            get {
                return ResourceManager.GetString("DefinitionFederation_International", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_Luxembourg {
            get {
                return ResourceManager.GetString("DefinitionFederation_Luxembourg", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_Netherlands {
            get {
                return ResourceManager.GetString("DefinitionFederation_Netherlands", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_Norway {
            get {
                return ResourceManager.GetString("DefinitionFederation_Norway", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_Sweden {
            get {
                return ResourceManager.GetString("DefinitionFederation_Sweden", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_SwissPara {
            get {
                return ResourceManager.GetString("DefinitionFederation_SwissPara", resourceCulture);
            }
        }
        
        public static string DefinitionFederation_Switzerland {
            get {
                return ResourceManager.GetString("DefinitionFederation_Switzerland", resourceCulture);
            }
        }
        
        public static string definitions {
            get {
                return ResourceManager.GetString("definitions", resourceCulture);
            }
        }
        
        public static string definitions_download {
            get {
                return ResourceManager.GetString("definitions_download", resourceCulture);
            }
        }
        
        public static string definitions_download_restart_caption {
            get {
                return ResourceManager.GetString("definitions_download_restart_caption", resourceCulture);
            }
        }
        
        public static string definitions_download_restart_text {
            get {
                return ResourceManager.GetString("definitions_download_restart_text", resourceCulture);
            }
        }
        
        public static string definitions_not_found {
            get {
                return ResourceManager.GetString("definitions_not_found", resourceCulture);
            }
        }
        
        public static string definitions_not_loaded {
            get {
                return ResourceManager.GetString("definitions_not_loaded", resourceCulture);
            }
        }
        
        public static string definitions_not_loaded_bradatro_problem {
            get {
                return ResourceManager.GetString("definitions_not_loaded_bradatro_problem", resourceCulture);
            }
        }
        
        public static string degraded_mode_warning {
            get {
                return ResourceManager.GetString("degraded_mode_warning", resourceCulture);
            }
        }
        
        public static string delete {
            get {
                return ResourceManager.GetString("delete", resourceCulture);
            }
        }
        
        public static string delete_all_intermediate_times {
            get {
                return ResourceManager.GetString("delete_all_intermediate_times", resourceCulture);
            }
        }
        
        public static string delete_all_intermediates {
            get {
                return ResourceManager.GetString("delete_all_intermediates", resourceCulture);
            }
        }
        
        public static string delete_class_from_event_caption {
            get {
                return ResourceManager.GetString("delete_class_from_event_caption", resourceCulture);
            }
        }
        
        public static string delete_class_from_event_text {
            get {
                return ResourceManager.GetString("delete_class_from_event_text", resourceCulture);
            }
        }
        
        public static string delete_clco_unavailable {
            get {
                return ResourceManager.GetString("delete_clco_unavailable", resourceCulture);
            }
        }
        
        public static string delete_club_caption {
            get {
                return ResourceManager.GetString("delete_club_caption", resourceCulture);
            }
        }
        
        public static string delete_club_text {
            get {
                return ResourceManager.GetString("delete_club_text", resourceCulture);
            }
        }
        
        public static string delete_competition {
            get {
                return ResourceManager.GetString("delete_competition", resourceCulture);
            }
        }
        
        public static string delete_competitor_caption {
            get {
                return ResourceManager.GetString("delete_competitor_caption", resourceCulture);
            }
        }
        
        public static string delete_competitor_hasEntries_text {
            get {
                return ResourceManager.GetString("delete_competitor_hasEntries_text", resourceCulture);
            }
        }
        
        public static string delete_competitor_text {
            get {
                return ResourceManager.GetString("delete_competitor_text", resourceCulture);
            }
        }
        
        public static string delete_competitors_without_entries {
            get {
                return ResourceManager.GetString("delete_competitors_without_entries", resourceCulture);
            }
        }
        
        public static string delete_competitors_without_entries_done {
            get {
                return ResourceManager.GetString("delete_competitors_without_entries_done", resourceCulture);
            }
        }
        
        public static string delete_Design {
            get {
                return ResourceManager.GetString("delete_Design", resourceCulture);
            }
        }
        
        public static string delete_empty_clubs {
            get {
                return ResourceManager.GetString("delete_empty_clubs", resourceCulture);
            }
        }
        
        public static string delete_empty_clubs_done {
            get {
                return ResourceManager.GetString("delete_empty_clubs_done", resourceCulture);
            }
        }
        
        public static string delete_empty_clubs_prompt {
            get {
                return ResourceManager.GetString("delete_empty_clubs_prompt", resourceCulture);
            }
        }
        
        public static string delete_empty_clubs_title {
            get {
                return ResourceManager.GetString("delete_empty_clubs_title", resourceCulture);
            }
        }
        
        public static string delete_entry_caption {
            get {
                return ResourceManager.GetString("delete_entry_caption", resourceCulture);
            }
        }
        
        public static string delete_entry_has_heatgroup {
            get {
                return ResourceManager.GetString("delete_entry_has_heatgroup", resourceCulture);
            }
        }
        
        public static string delete_entry_text {
            get {
                return ResourceManager.GetString("delete_entry_text", resourceCulture);
            }
        }
        
        public static string delete_event_caption {
            get {
                return ResourceManager.GetString("delete_event_caption", resourceCulture);
            }
        }
        
        public static string delete_event_text {
            get {
                return ResourceManager.GetString("delete_event_text", resourceCulture);
            }
        }
        
        public static string delete_group {
            get {
                return ResourceManager.GetString("delete_group", resourceCulture);
            }
        }
        
        public static string delete_group_caption {
            get {
                return ResourceManager.GetString("delete_group_caption", resourceCulture);
            }
        }
        
        public static string delete_group_text {
            get {
                return ResourceManager.GetString("delete_group_text", resourceCulture);
            }
        }
        
        public static string delete_heat_caption {
            get {
                return ResourceManager.GetString("delete_heat_caption", resourceCulture);
            }
        }
        
        public static string delete_heat_text {
            get {
                return ResourceManager.GetString("delete_heat_text", resourceCulture);
            }
        }
        
        public static string delete_heatgroup {
            get {
                return ResourceManager.GetString("delete_heatgroup", resourceCulture);
            }
        }
        
        public static string delete_hg_poolmerged_caption {
            get {
                return ResourceManager.GetString("delete_hg_poolmerged_caption", resourceCulture);
            }
        }
        
        public static string delete_hg_poolmerged_text {
            get {
                return ResourceManager.GetString("delete_hg_poolmerged_text", resourceCulture);
            }
        }
        
        public static string delete_hg_results_caption {
            get {
                return ResourceManager.GetString("delete_hg_results_caption", resourceCulture);
            }
        }
        
        public static string delete_hg_results_text {
            get {
                return ResourceManager.GetString("delete_hg_results_text", resourceCulture);
            }
        }
        
        public static string delete_multievent_caption {
            get {
                return ResourceManager.GetString("delete_multievent_caption", resourceCulture);
            }
        }
        
        public static string delete_multievent_text {
            get {
                return ResourceManager.GetString("delete_multievent_text", resourceCulture);
            }
        }
        
        public static string delete_no_way_back {
            get {
                return ResourceManager.GetString("delete_no_way_back", resourceCulture);
            }
        }
        
        public static string delete_relay_caption {
            get {
                return ResourceManager.GetString("delete_relay_caption", resourceCulture);
            }
        }
        
        public static string delete_relay_text {
            get {
                return ResourceManager.GetString("delete_relay_text", resourceCulture);
            }
        }
        
        public static string delete_squad_prompt {
            get {
                return ResourceManager.GetString("delete_squad_prompt", resourceCulture);
            }
        }
        
        public static string delete_squad_title {
            get {
                return ResourceManager.GetString("delete_squad_title", resourceCulture);
            }
        }
        
        public static string delete_team_caption {
            get {
                return ResourceManager.GetString("delete_team_caption", resourceCulture);
            }
        }
        
        public static string delete_team_text {
            get {
                return ResourceManager.GetString("delete_team_text", resourceCulture);
            }
        }
        
        public static string descending {
            get {
                return ResourceManager.GetString("descending", resourceCulture);
            }
        }
        
        public static string description {
            get {
                return ResourceManager.GetString("description", resourceCulture);
            }
        }
        
        public static string design_type_colon {
            get {
                return ResourceManager.GetString("design_type_colon", resourceCulture);
            }
        }
        
        public static string DesignType_Endurance {
            get {
                return ResourceManager.GetString("DesignType_Endurance", resourceCulture);
            }
        }
        
        public static string DesignType_EnduranceTeam {
            get {
                return ResourceManager.GetString("DesignType_EnduranceTeam", resourceCulture);
            }
        }
        
        public static string DesignType_Multi {
            get {
                return ResourceManager.GetString("DesignType_Multi", resourceCulture);
            }
        }
        
        public static string DesignType_MultiTeam {
            get {
                return ResourceManager.GetString("DesignType_MultiTeam", resourceCulture);
            }
        }
        
        public static string DesignType_Relay {
            get {
                return ResourceManager.GetString("DesignType_Relay", resourceCulture);
            }
        }
        
        public static string DesignType_Single {
            get {
                return ResourceManager.GetString("DesignType_Single", resourceCulture);
            }
        }
        
        public static string DesignType_Team {
            get {
                return ResourceManager.GetString("DesignType_Team", resourceCulture);
            }
        }
        
        public static string detailed_execution {
            get {
                return ResourceManager.GetString("detailed_execution", resourceCulture);
            }
        }
        
        public static string detailed_feelist {
            get {
                return ResourceManager.GetString("detailed_feelist", resourceCulture);
            }
        }
        
        public static string details {
            get {
                return ResourceManager.GetString("details", resourceCulture);
            }
        }
        
        public static string developer_toolbox {
            get {
                return ResourceManager.GetString("developer_toolbox", resourceCulture);
            }
        }
        
        public static string device {
            get {
                return ResourceManager.GetString("device", resourceCulture);
            }
        }
        
        public static string device_colon {
            get {
                return ResourceManager.GetString("device_colon", resourceCulture);
            }
        }
        
        public static string device_in_use_by_other_application {
            get {
                return ResourceManager.GetString("device_in_use_by_other_application", resourceCulture);
            }
        }
        
        public static string device_setup {
            get {
                return ResourceManager.GetString("device_setup", resourceCulture);
            }
        }
        
        public static string device_type {
            get {
                return ResourceManager.GetString("device_type", resourceCulture);
            }
        }
        
        public static string devices {
            get {
                return ResourceManager.GetString("devices", resourceCulture);
            }
        }
        
        public static string diamond_mode {
            get {
                return ResourceManager.GetString("diamond_mode", resourceCulture);
            }
        }
        
        public static string digiqr_fulllink {
            get {
                return ResourceManager.GetString("digiqr_fulllink", resourceCulture);
            }
        }
        
        public static string digiqr_nolink {
            get {
                return ResourceManager.GetString("digiqr_nolink", resourceCulture);
            }
        }
        
        public static string digiqr_shortlink {
            get {
                return ResourceManager.GetString("digiqr_shortlink", resourceCulture);
            }
        }
        
        public static string digiqr_sizehint {
            get {
                return ResourceManager.GetString("digiqr_sizehint", resourceCulture);
            }
        }
        
        public static string digiregman_deadline {
            get {
                return ResourceManager.GetString("digiregman_deadline", resourceCulture);
            }
        }
        
        public static string digiregman_qr_code {
            get {
                return ResourceManager.GetString("digiregman_qr_code", resourceCulture);
            }
        }
        
        public static string directConnect {
            get {
                return ResourceManager.GetString("directConnect", resourceCulture);
            }
        }
        
        public static string disable {
            get {
                return ResourceManager.GetString("disable", resourceCulture);
            }
        }
        
        public static string disable_permeablility {
            get {
                return ResourceManager.GetString("disable_permeablility", resourceCulture);
            }
        }
        
        public static string discipline {
            get {
                return ResourceManager.GetString("discipline", resourceCulture);
            }
        }
        
        public static string discipline_x_does_not_exist {
            get {
                return ResourceManager.GetString("discipline_x_does_not_exist", resourceCulture);
            }
        }
        
        public static string display_freetext_prompt {
            get {
                return ResourceManager.GetString("display_freetext_prompt", resourceCulture);
            }
        }
        
        public static string display_settings {
            get {
                return ResourceManager.GetString("display_settings", resourceCulture);
            }
        }
        
        public static string displayfilter {
            get {
                return ResourceManager.GetString("displayfilter", resourceCulture);
            }
        }
        
        public static string displaySinglePresentation {
            get {
                return ResourceManager.GetString("displaySinglePresentation", resourceCulture);
            }
        }
        
        public static string displaySingleResults {
            get {
                return ResourceManager.GetString("displaySingleResults", resourceCulture);
            }
        }
        
        public static string distance {
            get {
                return ResourceManager.GetString("distance", resourceCulture);
            }
        }
        
        public static string distance_toohigh_caption {
            get {
                return ResourceManager.GetString("distance_toohigh_caption", resourceCulture);
            }
        }
        
        public static string distance_toohigh_text {
            get {
                return ResourceManager.GetString("distance_toohigh_text", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_BALL {
            get {
                return ResourceManager.GetString("DistanceGuiMode_BALL", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_CT {
            get {
                return ResourceManager.GetString("DistanceGuiMode_CT", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_DT {
            get {
                return ResourceManager.GetString("DistanceGuiMode_DT", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_HT {
            get {
                return ResourceManager.GetString("DistanceGuiMode_HT", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_JT {
            get {
                return ResourceManager.GetString("DistanceGuiMode_JT", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_LJ {
            get {
                return ResourceManager.GetString("DistanceGuiMode_LJ", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_SP {
            get {
                return ResourceManager.GetString("DistanceGuiMode_SP", resourceCulture);
            }
        }
        
        public static string DistanceGuiMode_TJ {
            get {
                return ResourceManager.GetString("DistanceGuiMode_TJ", resourceCulture);
            }
        }
        
        public static string district {
            get {
                return ResourceManager.GetString("district", resourceCulture);
            }
        }
        
        public static string lanvitor_mode {
            get {
                return ResourceManager.GetString("lanvitor_mode", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_Bezirksmeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_Bezirksmeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_DeutscheMeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_DeutscheMeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_EliteLabelMarathonsWACatA {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_EliteLabelMarathonsWACatA", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_EliteLabelStrassenlaufKeinMarathonWACatB {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_EliteLabelStrassenlaufKeinMarathonWACatB", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_InternationaleStadionferneVeranstaltungenWACatC {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_InternationaleStadionferneVeranstaltungenWACatC", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_Kreismeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_Kreismeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_Länderkämpfe {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_Länderkämpfe", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_Landesmeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_Landesmeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_NationaleStadionferneVeranstaltungenWACatC {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_NationaleStadionferneVeranstaltungenWACatC", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_Regionalmeisterschaften {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_Regionalmeisterschaften", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_StadionferneVeranstaltungenehemKategorie1punkt0 {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_StadionferneVeranstaltungenehemKategorie1punkt0", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_Vergleichskämpfe {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_Vergleichskämpfe", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_WACatD {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WACatD", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_WACatDFDiamondLeagueFinale {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WACatDFDiamondLeagueFinale", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_WACatE {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WACatE", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_WACatGWElitePlatinumMarathons {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WACatGWElitePlatinumMarathons", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_WorldAthleticsCrossCountryTourBronzeWACatC {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WorldAthleticsCrossCountryTourBronzeWACatC", resourceCulture);
            }
        }
        
        public static string LanvitorCompetitionCategory_NonStadia_WorldAthleticsCrossCountryTourGoldWACatA {
            get {
                return ResourceManager.GetString("LanvitorCompetitionCategory_NonStadia_WorldAthleticsCrossCountryTourGoldWACatA", resourceCulture);
            }
        }
    }
}
