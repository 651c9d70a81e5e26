namespace norririo.resources {
    public partial class ui {
        
        public static string remove_device_caption {
            get {
                return ResourceManager.GetString("remove_device_caption", resourceCulture);
            }
        }
        
        public static string remove_device_text {
            get {
                return ResourceManager.GetString("remove_device_text", resourceCulture);
            }
        }
        
        public static string remove_from_event {
            get {
                return ResourceManager.GetString("remove_from_event", resourceCulture);
            }
        }
        
        public static string remove_bradatro_noLicense_marker {
            get {
                return ResourceManager.GetString("remove_bradatro_noLicense_marker", resourceCulture);
            }
        }
        
        public static string remove_bradatro_noLicense_marker_done {
            get {
                return ResourceManager.GetString("remove_bradatro_noLicense_marker_done", resourceCulture);
            }
        }
        
        public static string remove_marked {
            get {
                return ResourceManager.GetString("remove_marked", resourceCulture);
            }
        }
        
        public static string remove_squad {
            get {
                return ResourceManager.GetString("remove_squad", resourceCulture);
            }
        }
        
        public static string removeSubEvent_deleteAlsoEntries_caption {
            get {
                return ResourceManager.GetString("removeSubEvent_deleteAlsoEntries_caption", resourceCulture);
            }
        }
        
        public static string removeSubEvent_deleteAlsoEntries_nonDelete {
            get {
                return ResourceManager.GetString("removeSubEvent_deleteAlsoEntries_nonDelete", resourceCulture);
            }
        }
        
        public static string removeSubEvent_deleteAlsoEntries_text {
            get {
                return ResourceManager.GetString("removeSubEvent_deleteAlsoEntries_text", resourceCulture);
            }
        }
        
        public static string rename {
            get {
                return ResourceManager.GetString("rename", resourceCulture);
            }
        }
        
        public static string reopen_round {
            get {
                return ResourceManager.GetString("reopen_round", resourceCulture);
            }
        }
        
        public static string repair_mp_children {
            get {
                return ResourceManager.GetString("repair_mp_children", resourceCulture);
            }
        }
        
        public static string replace {
            get {
                return ResourceManager.GetString("replace", resourceCulture);
            }
        }
        
        public static string replacement_formula_colon {
            get {
                return ResourceManager.GetString("replacement_formula_colon", resourceCulture);
            }
        }
        
        public static string replacement_to {
            get {
                return ResourceManager.GetString("replacement_to", resourceCulture);
            }
        }
        
        public static string request_help {
            get {
                return ResourceManager.GetString("request_help", resourceCulture);
            }
        }
        
        public static string RequestCompetition_caption {
            get {
                return ResourceManager.GetString("RequestCompetition_caption", resourceCulture);
            }
        }
        
        public static string RequestCompetition_text_groups {
            get {
                return ResourceManager.GetString("RequestCompetition_text_groups", resourceCulture);
            }
        }
        
        public static string RequestCompetition_text_heats {
            get {
                return ResourceManager.GetString("RequestCompetition_text_heats", resourceCulture);
            }
        }
        
        public static string reset {
            get {
                return ResourceManager.GetString("reset", resourceCulture);
            }
        }
        
        public static string reset_all_reaction {
            get {
                return ResourceManager.GetString("reset_all_reaction", resourceCulture);
            }
        }
        
        public static string reset_parapoints_links {
            get {
                return ResourceManager.GetString("reset_parapoints_links", resourceCulture);
            }
        }
        
        public static string resetImportFile {
            get {
                return ResourceManager.GetString("resetImportFile", resourceCulture);
            }
        }
        
        public static string result {
            get {
                return ResourceManager.GetString("result", resourceCulture);
            }
        }
        
        public static string result_colon {
            get {
                return ResourceManager.GetString("result_colon", resourceCulture);
            }
        }
        
        public static string result_value_distance {
            get {
                return ResourceManager.GetString("result_value_distance", resourceCulture);
            }
        }
        
        public static string result_wind {
            get {
                return ResourceManager.GetString("result_wind", resourceCulture);
            }
        }
        
        public static string resultlist_file {
            get {
                return ResourceManager.GetString("resultlist_file", resourceCulture);
            }
        }
        
        public static string resultlist_generator {
            get {
                return ResourceManager.GetString("resultlist_generator", resourceCulture);
            }
        }
        
        public static string resultlist_upload {
            get {
                return ResourceManager.GetString("resultlist_upload", resourceCulture);
            }
        }
        
        public static string results {
            get {
                return ResourceManager.GetString("results", resourceCulture);
            }
        }
        
        public static string results_colon {
            get {
                return ResourceManager.GetString("results_colon", resourceCulture);
            }
        }
        
        public static string retrieve_sb_pb {
            get {
                return ResourceManager.GetString("retrieve_sb_pb", resourceCulture);
            }
        }
        
        public static string retrieve_wa_ids {
            get {
                return ResourceManager.GetString("retrieve_wa_ids", resourceCulture);
            }
        }
        
        public static string right {
            get {
                return ResourceManager.GetString("right", resourceCulture);
            }
        }
        
        public static string rotate {
            get {
                return ResourceManager.GetString("rotate", resourceCulture);
            }
        }
        
        public static string RotationDirection {
            get {
                return ResourceManager.GetString("RotationDirection", resourceCulture);
            }
        }
        
        public static string RotationDirection_Left {
            get {
                return ResourceManager.GetString("RotationDirection_Left", resourceCulture);
            }
        }
        
        public static string RotationDirection_Right {
            get {
                return ResourceManager.GetString("RotationDirection_Right", resourceCulture);
            }
        }
        
        public static string RotationDirection_Unknown {
            get {
                return ResourceManager.GetString("RotationDirection_Unknown", resourceCulture);
            }
        }
        
        public static string infoText {
            get {
                return ResourceManager.GetString("infoText", resourceCulture);
            }
        }
        
        public static string lapsToGo {
            get {
                return ResourceManager.GetString("lapsToGo", resourceCulture);
            }
        }
        
        public static string round {
            get {
                return ResourceManager.GetString("round", resourceCulture);
            }
        }
        
        public static string round_colon {
            get {
                return ResourceManager.GetString("round_colon", resourceCulture);
            }
        }
        
        public static string Round_delete_caption {
            get {
                return ResourceManager.GetString("Round_delete_caption", resourceCulture);
            }
        }
        
        public static string Round_delete_has_entries {
            get {
                return ResourceManager.GetString("Round_delete_has_entries", resourceCulture);
            }
        }
        
        public static string Round_delete_text {
            get {
                return ResourceManager.GetString("Round_delete_text", resourceCulture);
            }
        }
        
        public static string round_lanes {
            get {
                return ResourceManager.GetString("round_lanes", resourceCulture);
            }
        }
        
        public static string round_MainInfo_nothing_set {
            get {
                return ResourceManager.GetString("round_MainInfo_nothing_set", resourceCulture);
            }
        }
        
        public static string Round_no_delete_last {
            get {
                return ResourceManager.GetString("Round_no_delete_last", resourceCulture);
            }
        }
        
        public static string round_protest {
            get {
                return ResourceManager.GetString("round_protest", resourceCulture);
            }
        }
        
        public static string round_qualification_settings {
            get {
                return ResourceManager.GetString("round_qualification_settings", resourceCulture);
            }
        }
        
        public static string round_settings {
            get {
                return ResourceManager.GetString("round_settings", resourceCulture);
            }
        }
        
        public static string round_settings_header {
            get {
                return ResourceManager.GetString("round_settings_header", resourceCulture);
            }
        }
        
        public static string roundfrom {
            get {
                return ResourceManager.GetString("roundfrom", resourceCulture);
            }
        }
        
        public static string rounds {
            get {
                return ResourceManager.GetString("rounds", resourceCulture);
            }
        }
        
        public static string RoundState_CertificatePrinted {
            get {
                return ResourceManager.GetString("RoundState_CertificatePrinted", resourceCulture);
            }
        }
        
        public static string RoundState_Finished {
            get {
                return ResourceManager.GetString("RoundState_Finished", resourceCulture);
            }
        }
        
        public static string RoundState_InProgress {
            get {
                return ResourceManager.GetString("RoundState_InProgress", resourceCulture);
            }
        }
        
        public static string RoundState_None {
            get {
                return ResourceManager.GetString("RoundState_None", resourceCulture);
            }
        }
        
        public static string RoundState_ResultsOfficial {
            get {
                return ResourceManager.GetString("RoundState_ResultsOfficial", resourceCulture);
            }
        }
        
        public static string RoundState_RoundSet {
            get {
                return ResourceManager.GetString("RoundState_RoundSet", resourceCulture);
            }
        }
        
        public static string RoundState_StartlistOfficial {
            get {
                return ResourceManager.GetString("RoundState_StartlistOfficial", resourceCulture);
            }
        }
        
        public static string RoundState_StartlistSet {
            get {
                return ResourceManager.GetString("RoundState_StartlistSet", resourceCulture);
            }
        }
        
        public static string RoundState_StartlistSetting {
            get {
                return ResourceManager.GetString("RoundState_StartlistSetting", resourceCulture);
            }
        }
        
        public static string roundstatus {
            get {
                return ResourceManager.GetString("roundstatus", resourceCulture);
            }
        }
        
        public static string roundto {
            get {
                return ResourceManager.GetString("roundto", resourceCulture);
            }
        }
        
        public static string RoundType_Final {
            get {
                return ResourceManager.GetString("RoundType_Final", resourceCulture);
            }
        }
        
        public static string RoundType_Final_short {
            get {
                return ResourceManager.GetString("RoundType_Final_short", resourceCulture);
            }
        }
        
        public static string RoundType_Run_ABFinal {
            get {
                return ResourceManager.GetString("RoundType_Run_ABFinal", resourceCulture);
            }
        }
        
        public static string RoundType_Run_ABFinal_short {
            get {
                return ResourceManager.GetString("RoundType_Run_ABFinal_short", resourceCulture);
            }
        }
        
        public static string RoundType_Run_IntermediateHeats {
            get {
                return ResourceManager.GetString("RoundType_Run_IntermediateHeats", resourceCulture);
            }
        }
        
        public static string RoundType_Run_IntermediateHeats_short {
            get {
                return ResourceManager.GetString("RoundType_Run_IntermediateHeats_short", resourceCulture);
            }
        }
        
        public static string RoundType_Run_PreliminaryHeats {
            get {
                return ResourceManager.GetString("RoundType_Run_PreliminaryHeats", resourceCulture);
            }
        }
        
        public static string RoundType_Run_PreliminaryHeats_short {
            get {
                return ResourceManager.GetString("RoundType_Run_PreliminaryHeats_short", resourceCulture);
            }
        }
        
        public static string RoundType_Run_TimedHeats {
            get {
                return ResourceManager.GetString("RoundType_Run_TimedHeats", resourceCulture);
            }
        }
        
        public static string RoundType_Run_TimedHeats_short {
            get {
                return ResourceManager.GetString("RoundType_Run_TimedHeats_short", resourceCulture);
            }
        }
        
        public static string RoundType_Serie {
            get {
                return ResourceManager.GetString("RoundType_Serie", resourceCulture);
            }
        }
        
        public static string RoundType_Tech_PreEndRound {
            get {
                return ResourceManager.GetString("RoundType_Tech_PreEndRound", resourceCulture);
            }
        }
        
        public static string RoundType_Tech_PreEndRound_short {
            get {
                return ResourceManager.GetString("RoundType_Tech_PreEndRound_short", resourceCulture);
            }
        }
        
        public static string RoundType_Tech_Qualification {
            get {
                return ResourceManager.GetString("RoundType_Tech_Qualification", resourceCulture);
            }
        }
        
        public static string RoundType_Tech_Qualification_short {
            get {
                return ResourceManager.GetString("RoundType_Tech_Qualification_short", resourceCulture);
            }
        }
        
        public static string row1 {
            get {
                return ResourceManager.GetString("row1", resourceCulture);
            }
        }
        
        public static string row2 {
            get {
                return ResourceManager.GetString("row2", resourceCulture);
            }
        }
        
        public static string rule_code {
            get {
                return ResourceManager.GetString("rule_code", resourceCulture);
            }
        }
        
        public static string rule_description {
            get {
                return ResourceManager.GetString("rule_description", resourceCulture);
            }
        }
        
        public static string run_colon {
            get {
                return ResourceManager.GetString("run_colon", resourceCulture);
            }
        }
        
        public static string save {
            get {
                return ResourceManager.GetString("save", resourceCulture);
            }
        }
        
        public static string save_and_close {
            get {
                return ResourceManager.GetString("save_and_close", resourceCulture);
            }
        }
        
        public static string save_and_drop {
            get {
                return ResourceManager.GetString("save_and_drop", resourceCulture);
            }
        }
        
        public static string save_as {
            get {
                return ResourceManager.GetString("save_as", resourceCulture);
            }
        }
        
        public static string save_as_template {
            get {
                return ResourceManager.GetString("save_as_template", resourceCulture);
            }
        }
        
        public static string save_column_assignment {
            get {
                return ResourceManager.GetString("save_column_assignment", resourceCulture);
            }
        }
        
        public static string save_file {
            get {
                return ResourceManager.GetString("save_file", resourceCulture);
            }
        }
        
        public static string save_importmapping_title {
            get {
                return ResourceManager.GetString("save_importmapping_title", resourceCulture);
            }
        }
        
        public static string save_logfile {
            get {
                return ResourceManager.GetString("save_logfile", resourceCulture);
            }
        }
        
        public static string save_template {
            get {
                return ResourceManager.GetString("save_template", resourceCulture);
            }
        }
        
        public static string save_timeslip {
            get {
                return ResourceManager.GetString("save_timeslip", resourceCulture);
            }
        }
        
        public static string save_tooltip_ctrl_s {
            get {
                return ResourceManager.GetString("save_tooltip_ctrl_s", resourceCulture);
            }
        }
        
        public static string saving_already_open_database {
            get {
                return ResourceManager.GetString("saving_already_open_database", resourceCulture);
            }
        }
        
        public static string sb {
            get {
                return ResourceManager.GetString("sb", resourceCulture);
            }
        }
        
        public static string sbpb {
            get {
                return ResourceManager.GetString("sbpb", resourceCulture);
            }
        }
        
        public static string scale {
            get {
                return ResourceManager.GetString("scale", resourceCulture);
            }
        }
        
        public static string scale_check {
            get {
                return ResourceManager.GetString("scale_check", resourceCulture);
            }
        }
        
        public static string scan {
            get {
                return ResourceManager.GetString("scan", resourceCulture);
            }
        }
        
        public static string schedule {
            get {
                return ResourceManager.GetString("schedule", resourceCulture);
            }
        }
        
        public static string schedule_allow_date_change {
            get {
                return ResourceManager.GetString("schedule_allow_date_change", resourceCulture);
            }
        }
        
        public static string schedule_hide_certificate {
            get {
                return ResourceManager.GetString("schedule_hide_certificate", resourceCulture);
            }
        }
        
        public static string schedule_hide_results_official {
            get {
                return ResourceManager.GetString("schedule_hide_results_official", resourceCulture);
            }
        }
        
        public static string schedule_hide_without_entries {
            get {
                return ResourceManager.GetString("schedule_hide_without_entries", resourceCulture);
            }
        }
        
        public static string SchedulePrintSelection_Executionlist {
            get {
                return ResourceManager.GetString("SchedulePrintSelection_Executionlist", resourceCulture);
            }
        }
        
        public static string SchedulePrintSelection_Results {
            get {
                return ResourceManager.GetString("SchedulePrintSelection_Results", resourceCulture);
            }
        }
        
        public static string SchedulePrintSelection_Startlist {
            get {
                return ResourceManager.GetString("SchedulePrintSelection_Startlist", resourceCulture);
            }
        }
        
        public static string scratches {
            get {
                return ResourceManager.GetString("scratches", resourceCulture);
            }
        }
        
        public static string search {
            get {
                return ResourceManager.GetString("search", resourceCulture);
            }
        }
        
        public static string search_record_sets {
            get {
                return ResourceManager.GetString("search_record_sets", resourceCulture);
            }
        }
        
        public static string search_records_withpassword {
            get {
                return ResourceManager.GetString("search_records_withpassword", resourceCulture);
            }
        }
        
        public static string season_best_short {
            get {
                return ResourceManager.GetString("season_best_short", resourceCulture);
            }
        }
        
        public static string second_day {
            get {
                return ResourceManager.GetString("second_day", resourceCulture);
            }
        }
        
        public static string second_round {
            get {
                return ResourceManager.GetString("second_round", resourceCulture);
            }
        }
        
        public static string secondary_name {
            get {
                return ResourceManager.GetString("secondary_name", resourceCulture);
            }
        }
        
        public static string secondary_transponder_colon {
            get {
                return ResourceManager.GetString("secondary_transponder_colon", resourceCulture);
            }
        }
        
        public static string SectionType_Default {
            get {
                return ResourceManager.GetString("SectionType_Default", resourceCulture);
            }
        }
        
        public static string SectionType_Free {
            get {
                return ResourceManager.GetString("SectionType_Free", resourceCulture);
            }
        }
        
        public static string SectionType_Header {
            get {
                return ResourceManager.GetString("SectionType_Header", resourceCulture);
            }
        }
        
        public static string SectionType_HeightWeightNoMatch {
            get {
                return ResourceManager.GetString("SectionType_HeightWeightNoMatch", resourceCulture);
            }
        }
        
        public static string SectionType_StartAllowed {
            get {
                return ResourceManager.GetString("SectionType_StartAllowed", resourceCulture);
            }
        }
        
        public static string SectionType_WindMissing {
            get {
                return ResourceManager.GetString("SectionType_WindMissing", resourceCulture);
            }
        }
        
        public static string SectionType_WindTooHigh {
            get {
                return ResourceManager.GetString("SectionType_WindTooHigh", resourceCulture);
            }
        }
        
        public static string select_all {
            get {
                return ResourceManager.GetString("select_all", resourceCulture);
            }
        }
        
        public static string select_club {
            get {
                return ResourceManager.GetString("select_club", resourceCulture);
            }
        }
        
        public static string select_columns_right_click {
            get {
                return ResourceManager.GetString("select_columns_right_click", resourceCulture);
            }
        }
        
        public static string select_event {
            get {
                return ResourceManager.GetString("select_event", resourceCulture);
            }
        }
        
        public static string select_fee_item {
            get {
                return ResourceManager.GetString("select_fee_item", resourceCulture);
            }
        }
        
        public static string select_file_export_mode {
            get {
                return ResourceManager.GetString("select_file_export_mode", resourceCulture);
            }
        }
        
        public static string select_free_eval {
            get {
                return ResourceManager.GetString("select_free_eval", resourceCulture);
            }
        }
        
        public static string select_bradatro_import {
            get {
                return ResourceManager.GetString("select_bradatro_import", resourceCulture);
            }
        }
        
        public static string select_bradatro_import_multi_merge {
            get {
                return ResourceManager.GetString("select_bradatro_import_multi_merge", resourceCulture);
            }
        }
        
        public static string select_bradatro_orgs {
            get {
                return ResourceManager.GetString("select_bradatro_orgs", resourceCulture);
            }
        }
        
        public static string select_bradatro_orgs_text {
            get {
                return ResourceManager.GetString("select_bradatro_orgs_text", resourceCulture);
            }
        }
        
        public static string select_stammdaten {
            get {
                return ResourceManager.GetString("select_stammdaten", resourceCulture);
            }
        }
        
        public static string select_team {
            get {
                return ResourceManager.GetString("select_team", resourceCulture);
            }
        }
        
        public static string select_template_mode {
            get {
                return ResourceManager.GetString("select_template_mode", resourceCulture);
            }
        }
        
        public static string dradetra_statistica {
            get {
                return ResourceManager.GetString("dradetra_statistica", resourceCulture);
            }
        }
        
        public static string send {
            get {
                return ResourceManager.GetString("send", resourceCulture);
            }
        }
        
        public static string send_all_results_no_heat {
            get {
                return ResourceManager.GetString("send_all_results_no_heat", resourceCulture);
            }
        }
        
        public static string send_all_results_round_caption {
            get {
                return ResourceManager.GetString("send_all_results_round_caption", resourceCulture);
            }
        }
        
        public static string send_all_results_round_text {
            get {
                return ResourceManager.GetString("send_all_results_round_text", resourceCulture);
            }
        }
        
        public static string send_schedule {
            get {
                return ResourceManager.GetString("send_schedule", resourceCulture);
            }
        }
        
        public static string send_slip_to_all_caption {
            get {
                return ResourceManager.GetString("send_slip_to_all_caption", resourceCulture);
            }
        }
        
        public static string send_slip_to_all_text {
            get {
                return ResourceManager.GetString("send_slip_to_all_text", resourceCulture);
            }
        }
        
        public static string send_start_to_heat_caption {
            get {
                return ResourceManager.GetString("send_start_to_heat_caption", resourceCulture);
            }
        }
        
        public static string send_start_to_heat_text {
            get {
                return ResourceManager.GetString("send_start_to_heat_text", resourceCulture);
            }
        }
        
        public static string send_startLists {
            get {
                return ResourceManager.GetString("send_startLists", resourceCulture);
            }
        }
        
        public static string send_starttime_all_heats {
            get {
                return ResourceManager.GetString("send_starttime_all_heats", resourceCulture);
            }
        }
        
        public static string send_starttime_current_heat {
            get {
                return ResourceManager.GetString("send_starttime_current_heat", resourceCulture);
            }
        }
        
        public static string send_to_all_heats {
            get {
                return ResourceManager.GetString("send_to_all_heats", resourceCulture);
            }
        }
        
        public static string send_to_current_heat {
            get {
                return ResourceManager.GetString("send_to_current_heat", resourceCulture);
            }
        }
        
        public static string send_to_display {
            get {
                return ResourceManager.GetString("send_to_display", resourceCulture);
            }
        }
        
        public static string SendGermanCompetitionReport {
            get {
                return ResourceManager.GetString("SendGermanCompetitionReport", resourceCulture);
            }
        }
        
        public static string sendsAllResultsOnChange {
            get {
                return ResourceManager.GetString("sendsAllResultsOnChange", resourceCulture);
            }
        }
        
        public static string sendsReactionTimes {
            get {
                return ResourceManager.GetString("sendsReactionTimes", resourceCulture);
            }
        }
        
        public static string serial_number {
            get {
                return ResourceManager.GetString("serial_number", resourceCulture);
            }
        }
        
        public static string serial_port {
            get {
                return ResourceManager.GetString("serial_port", resourceCulture);
            }
        }
        
        public static string server_dns {
            get {
                return ResourceManager.GetString("server_dns", resourceCulture);
            }
        }
        
        public static string server_hot_swap_question_caption {
            get {
                return ResourceManager.GetString("server_hot_swap_question_caption", resourceCulture);
            }
        }
        
        public static string server_hot_swap_question_text {
            get {
                return ResourceManager.GetString("server_hot_swap_question_text", resourceCulture);
            }
        }
        
        public static string server_hot_swap_suceeded {
            get {
                return ResourceManager.GetString("server_hot_swap_suceeded", resourceCulture);
            }
        }
        
        public static string server_ip {
            get {
                return ResourceManager.GetString("server_ip", resourceCulture);
            }
        }
        
        public static string server_name {
            get {
                return ResourceManager.GetString("server_name", resourceCulture);
            }
        }
        
        public static string server_version {
            get {
                return ResourceManager.GetString("server_version", resourceCulture);
            }
        }
        
        public static string session {
            get {
                return ResourceManager.GetString("session", resourceCulture);
            }
        }
        
        public static string session_colon {
            get {
                return ResourceManager.GetString("session_colon", resourceCulture);
            }
        }
        
        public static string sessions {
            get {
                return ResourceManager.GetString("sessions", resourceCulture);
            }
        }
        
        public static string sessionschedule {
            get {
                return ResourceManager.GetString("sessionschedule", resourceCulture);
            }
        }
        
        public static string set {
            get {
                return ResourceManager.GetString("set", resourceCulture);
            }
        }
        
        public static string set_all_roundstate_caption {
            get {
                return ResourceManager.GetString("set_all_roundstate_caption", resourceCulture);
            }
        }
        
        public static string set_all_roundstate_title {
            get {
                return ResourceManager.GetString("set_all_roundstate_title", resourceCulture);
            }
        }
        
        public static string set_competition_id_country_not_allowed {
            get {
                return ResourceManager.GetString("set_competition_id_country_not_allowed", resourceCulture);
            }
        }
        
        public static string set_drop {
            get {
                return ResourceManager.GetString("set_drop", resourceCulture);
            }
        }
        
        public static string set_dropstartlist {
            get {
                return ResourceManager.GetString("set_dropstartlist", resourceCulture);
            }
        }
        
        public static string set_dropstartlist_tooltip {
            get {
                return ResourceManager.GetString("set_dropstartlist_tooltip", resourceCulture);
            }
        }
        
        public static string set_mode {
            get {
                return ResourceManager.GetString("set_mode", resourceCulture);
            }
        }
        
        public static string set_ranking_by_order {
            get {
                return ResourceManager.GetString("set_ranking_by_order", resourceCulture);
            }
        }
        
        public static string set_starttime_to_all_caption {
            get {
                return ResourceManager.GetString("set_starttime_to_all_caption", resourceCulture);
            }
        }
        
        public static string set_starttime_to_all_text {
            get {
                return ResourceManager.GetString("set_starttime_to_all_text", resourceCulture);
            }
        }
        
        public static string set_time_now {
            get {
                return ResourceManager.GetString("set_time_now", resourceCulture);
            }
        }
        
        public static string setcompetitor {
            get {
                return ResourceManager.GetString("setcompetitor", resourceCulture);
            }
        }
        
        public static string SetMode_Double {
            get {
                return ResourceManager.GetString("SetMode_Double", resourceCulture);
            }
        }
        
        public static string SetMode_Groups {
            get {
                return ResourceManager.GetString("SetMode_Groups", resourceCulture);
            }
        }
        
        public static string SetMode_Mass {
            get {
                return ResourceManager.GetString("SetMode_Mass", resourceCulture);
            }
        }
        
        public static string setmode_nochange_entries {
            get {
                return ResourceManager.GetString("setmode_nochange_entries", resourceCulture);
            }
        }
        
        public static string SetMode_Single {
            get {
                return ResourceManager.GetString("SetMode_Single", resourceCulture);
            }
        }
        
        public static string setstarttime {
            get {
                return ResourceManager.GetString("setstarttime", resourceCulture);
            }
        }
        
        public static string settings {
            get {
                return ResourceManager.GetString("settings", resourceCulture);
            }
        }
        
        public static string settings_allow_networkdegrade {
            get {
                return ResourceManager.GetString("settings_allow_networkdegrade", resourceCulture);
            }
        }
        
        public static string settings_AutoBackupDb {
            get {
                return ResourceManager.GetString("settings_AutoBackupDb", resourceCulture);
            }
        }
        
        public static string settings_autostart_concentrationtime {
            get {
                return ResourceManager.GetString("settings_autostart_concentrationtime", resourceCulture);
            }
        }
        
        public static string settings_definitions {
            get {
                return ResourceManager.GetString("settings_definitions", resourceCulture);
            }
        }
        
        public static string settings_definitions_federation {
            get {
                return ResourceManager.GetString("settings_definitions_federation", resourceCulture);
            }
        }
        
        public static string settings_disable_screenshot {
            get {
                return ResourceManager.GetString("settings_disable_screenshot", resourceCulture);
            }
        }
        
        public static string settings_expertView {
            get {
                return ResourceManager.GetString("settings_expertView", resourceCulture);
            }
        }
        
        public static string settings_focus_concentrationtime {
            get {
                return ResourceManager.GetString("settings_focus_concentrationtime", resourceCulture);
            }
        }
        
        public static string settings_for_qualification {
            get {
                return ResourceManager.GetString("settings_for_qualification", resourceCulture);
            }
        }
        
        public static string settings_norteno {
            get {
                return ResourceManager.GetString("settings_norteno", resourceCulture);
            }
        }
        
        public static string settings_norteno_resetlogin_button {
            get {
                return ResourceManager.GetString("settings_norteno_resetlogin_button", resourceCulture);
            }
        }
        
        public static string settings_norteno_resetlogin_text {
            get {
                return ResourceManager.GetString("settings_norteno_resetlogin_text", resourceCulture);
            }
        }
        
        public static string settings_language {
            get {
                return ResourceManager.GetString("settings_language", resourceCulture);
            }
        }
        
        public static string settings_language_display {
            get {
                return ResourceManager.GetString("settings_language_display", resourceCulture);
            }
        }
        
        public static string settings_language_printing {
            get {
                return ResourceManager.GetString("settings_language_printing", resourceCulture);
            }
        }
        
        public static string settings_language_ui {
            get {
                return ResourceManager.GetString("settings_language_ui", resourceCulture);
            }
        }
        
        public static string settings_network {
            get {
                return ResourceManager.GetString("settings_network", resourceCulture);
            }
        }
        
        public static string settings_network_clientname {
            get {
                return ResourceManager.GetString("settings_network_clientname", resourceCulture);
            }
        }
        
        public static string settings_network_servername {
            get {
                return ResourceManager.GetString("settings_network_servername", resourceCulture);
            }
        }
        
        public static string settings_networkdegrade {
            get {
                return ResourceManager.GetString("settings_networkdegrade", resourceCulture);
            }
        }
        
        public static string settings_program {
            get {
                return ResourceManager.GetString("settings_program", resourceCulture);
            }
        }
        
        public static string settings_ShowCompetitorInfix {
            get {
                return ResourceManager.GetString("settings_ShowCompetitorInfix", resourceCulture);
            }
        }
        
        public static string settings_ShowCompetitorPostfix {
            get {
                return ResourceManager.GetString("settings_ShowCompetitorPostfix", resourceCulture);
            }
        }
        
        public static string settings_ShowCompetitorPrefix {
            get {
                return ResourceManager.GetString("settings_ShowCompetitorPrefix", resourceCulture);
            }
        }
        
        public static string settings_ShowHeatOrderSelector {
            get {
                return ResourceManager.GetString("settings_ShowHeatOrderSelector", resourceCulture);
            }
        }
        
        public static string settings_stage_after_drop {
            get {
                return ResourceManager.GetString("settings_stage_after_drop", resourceCulture);
            }
        }
        
        public static string settings_stay_on_athlete {
            get {
                return ResourceManager.GetString("settings_stay_on_athlete", resourceCulture);
            }
        }
        
        public static string settings_stay_on_athlete_all_tries {
            get {
                return ResourceManager.GetString("settings_stay_on_athlete_all_tries", resourceCulture);
            }
        }
        
        public static string settings_ui {
            get {
                return ResourceManager.GetString("settings_ui", resourceCulture);
            }
        }
        
        public static string settings_UseComments {
            get {
                return ResourceManager.GetString("settings_UseComments", resourceCulture);
            }
        }
        
        public static string settings_UseFotofinishComments {
            get {
                return ResourceManager.GetString("settings_UseFotofinishComments", resourceCulture);
            }
        }
        
        public static string settings_UseLiveFotofinishComments {
            get {
                return ResourceManager.GetString("settings_UseLiveFotofinishComments", resourceCulture);
            }
        }
        
        public static string setup {
            get {
                return ResourceManager.GetString("setup", resourceCulture);
            }
        }
        
        public static string sfd_Database_title {
            get {
                return ResourceManager.GetString("sfd_Database_title", resourceCulture);
            }
        }
        
        public static string sfd_LogFile_title {
            get {
                return ResourceManager.GetString("sfd_LogFile_title", resourceCulture);
            }
        }
        
        public static string sfd_serverDatabase_title {
            get {
                return ResourceManager.GetString("sfd_serverDatabase_title", resourceCulture);
            }
        }
        
        public static string shortcode {
            get {
                return ResourceManager.GetString("shortcode", resourceCulture);
            }
        }
        
        public static string shortname {
            get {
                return ResourceManager.GetString("shortname", resourceCulture);
            }
        }
        
        public static string show_all_breakable_records {
            get {
                return ResourceManager.GetString("show_all_breakable_records", resourceCulture);
            }
        }
        
        public static string show_all_events {
            get {
                return ResourceManager.GetString("show_all_events", resourceCulture);
            }
        }
        
        public static string show_all_persons {
            get {
                return ResourceManager.GetString("show_all_persons", resourceCulture);
            }
        }
        
        public static string show_class_column {
            get {
                return ResourceManager.GetString("show_class_column", resourceCulture);
            }
        }
        
        public static string show_editor {
            get {
                return ResourceManager.GetString("show_editor", resourceCulture);
            }
        }
        
        public static string show_EntryExecutionInfo_column {
            get {
                return ResourceManager.GetString("show_EntryExecutionInfo_column", resourceCulture);
            }
        }
        
        public static string show_protest_state {
            get {
                return ResourceManager.GetString("show_protest_state", resourceCulture);
            }
        }
        
        public static string show_relay_participations {
            get {
                return ResourceManager.GetString("show_relay_participations", resourceCulture);
            }
        }
        
        public static string show_waitinglist_state {
            get {
                return ResourceManager.GetString("show_waitinglist_state", resourceCulture);
            }
        }
        
        public static string show_without_medal {
            get {
                return ResourceManager.GetString("show_without_medal", resourceCulture);
            }
        }
    }
}
