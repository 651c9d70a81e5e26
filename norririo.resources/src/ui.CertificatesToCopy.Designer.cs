namespace norririo.resources {
    public partial class ui {
        
        public static string certificates_print_all_relayMembers {
            get {
                return ResourceManager.GetString("certificates_print_all_relayMembers", resourceCulture);
            }
        }
        
        public static string certificates_printonly_heatentries {
            get {
                return ResourceManager.GetString("certificates_printonly_heatentries", resourceCulture);
            }
        }
        
        public static string certificates_safeFile_failed {
            get {
                return ResourceManager.GetString("certificates_safeFile_failed", resourceCulture);
            }
        }
        
        public static string certificates_safeFile_success {
            get {
                return ResourceManager.GetString("certificates_safeFile_success", resourceCulture);
            }
        }
        
        public static string certificates_unsavedDesign_caption {
            get {
                return ResourceManager.GetString("certificates_unsavedDesign_caption", resourceCulture);
            }
        }
        
        public static string certificates_unsavedDesign_text {
            get {
                return ResourceManager.GetString("certificates_unsavedDesign_text", resourceCulture);
            }
        }
        
        public static string change_competition_dates {
            get {
                return ResourceManager.GetString("change_competition_dates", resourceCulture);
            }
        }
        
        public static string change_detailed_execution {
            get {
                return ResourceManager.GetString("change_detailed_execution", resourceCulture);
            }
        }
        
        public static string change_details_execution_title {
            get {
                return ResourceManager.GetString("change_details_execution_title", resourceCulture);
            }
        }
        
        public static string change_not_allowed_in_network {
            get {
                return ResourceManager.GetString("change_not_allowed_in_network", resourceCulture);
            }
        }
        
        public static string changed_by {
            get {
                return ResourceManager.GetString("changed_by", resourceCulture);
            }
        }
        
        public static string changelog {
            get {
                return ResourceManager.GetString("changelog", resourceCulture);
            }
        }
        
        public static string changelog_current {
            get {
                return ResourceManager.GetString("changelog_current", resourceCulture);
            }
        }
        
        public static string changelog_in_version {
            get {
                return ResourceManager.GetString("changelog_in_version", resourceCulture);
            }
        }
        
        public static string channel {
            get {
                return ResourceManager.GetString("channel", resourceCulture);
            }
        }
        
        public static string channelID {
            get {
                return ResourceManager.GetString("channelID", resourceCulture);
            }
        }
        
        public static string ChargeFee {
            get {
                return ResourceManager.GetString("ChargeFee", resourceCulture);
            }
        }
        
        public static string check_dns_entries {
            get {
                return ResourceManager.GetString("check_dns_entries", resourceCulture);
            }
        }
        
        public static string check_duplicate_athletes {
            get {
                return ResourceManager.GetString("check_duplicate_athletes", resourceCulture);
            }
        }
        
        public static string check_duplicate_bibs {
            get {
                return ResourceManager.GetString("check_duplicate_bibs", resourceCulture);
            }
        }
        
        public static string check_HammerThrowRotation {
            get {
                return ResourceManager.GetString("check_HammerThrowRotation", resourceCulture);
            }
        }
        
        public static string check_protest {
            get {
                return ResourceManager.GetString("check_protest", resourceCulture);
            }
        }
        
        public static string check_relayMembers {
            get {
                return ResourceManager.GetString("check_relayMembers", resourceCulture);
            }
        }
        
        public static string check_tripleJumpBoard {
            get {
                return ResourceManager.GetString("check_tripleJumpBoard", resourceCulture);
            }
        }
        
        public static string CheckRegistrationTime {
            get {
                return ResourceManager.GetString("CheckRegistrationTime", resourceCulture);
            }
        }
        
        public static string children {
            get {
                return ResourceManager.GetString("children", resourceCulture);
            }
        }
        
        public static string choose_a_type {
            get {
                return ResourceManager.GetString("choose_a_type", resourceCulture);
            }
        }
        
        public static string choose_classes {
            get {
                return ResourceManager.GetString("choose_classes", resourceCulture);
            }
        }
        
        public static string chosen_classes {
            get {
                return ResourceManager.GetString("chosen_classes", resourceCulture);
            }
        }
        
        public static string class_event {
            get {
                return ResourceManager.GetString("class_event", resourceCulture);
            }
        }
        
        public static string class_gender_short_colon {
            get {
                return ResourceManager.GetString("class_gender_short_colon", resourceCulture);
            }
        }
        
        public static string classes {
            get {
                return ResourceManager.GetString("classes", resourceCulture);
            }
        }
        
        public static string Classes_delete_caption {
            get {
                return ResourceManager.GetString("Classes_delete_caption", resourceCulture);
            }
        }
        
        public static string Classes_delete_registered {
            get {
                return ResourceManager.GetString("Classes_delete_registered", resourceCulture);
            }
        }
        
        public static string Classes_delete_text {
            get {
                return ResourceManager.GetString("Classes_delete_text", resourceCulture);
            }
        }
        
        public static string Classes_deleteall_caption {
            get {
                return ResourceManager.GetString("Classes_deleteall_caption", resourceCulture);
            }
        }
        
        public static string Classes_deleteall_text {
            get {
                return ResourceManager.GetString("Classes_deleteall_text", resourceCulture);
            }
        }
        
        public static string Classes_deleteglobal_text {
            get {
                return ResourceManager.GetString("Classes_deleteglobal_text", resourceCulture);
            }
        }
        
        public static string classes_events {
            get {
                return ResourceManager.GetString("classes_events", resourceCulture);
            }
        }
        
        public static string Classes_only_delete_custom {
            get {
                return ResourceManager.GetString("Classes_only_delete_custom", resourceCulture);
            }
        }
        
        public static string classgroups {
            get {
                return ResourceManager.GetString("classgroups", resourceCulture);
            }
        }
        
        public static string ClassSplitPrintMethod_SplitAndSummary {
            get {
                return ResourceManager.GetString("ClassSplitPrintMethod_SplitAndSummary", resourceCulture);
            }
        }
        
        public static string ClassSplitPrintMethod_SplitOnly {
            get {
                return ResourceManager.GetString("ClassSplitPrintMethod_SplitOnly", resourceCulture);
            }
        }
        
        public static string ClassSplitPrintMethod_SummaryOnly {
            get {
                return ResourceManager.GetString("ClassSplitPrintMethod_SummaryOnly", resourceCulture);
            }
        }
        
        public static string ClassSplitPrintMethod_Tooltip {
            get {
                return ResourceManager.GetString("ClassSplitPrintMethod_Tooltip", resourceCulture);
            }
        }
        
        public static string clear {
            get {
                return ResourceManager.GetString("clear", resourceCulture);
            }
        }
        
        public static string clear_all_pb {
            get {
                return ResourceManager.GetString("clear_all_pb", resourceCulture);
            }
        }
        
        public static string clear_all_pb_prompt {
            get {
                return ResourceManager.GetString("clear_all_pb_prompt", resourceCulture);
            }
        }
        
        public static string clear_all_pb_title {
            get {
                return ResourceManager.GetString("clear_all_pb_title", resourceCulture);
            }
        }
        
        public static string clear_all_records {
            get {
                return ResourceManager.GetString("clear_all_records", resourceCulture);
            }
        }
        
        public static string clear_all_records_prompt {
            get {
                return ResourceManager.GetString("clear_all_records_prompt", resourceCulture);
            }
        }
        
        public static string clear_all_records_title {
            get {
                return ResourceManager.GetString("clear_all_records_title", resourceCulture);
            }
        }
        
        public static string clear_all_sb {
            get {
                return ResourceManager.GetString("clear_all_sb", resourceCulture);
            }
        }
        
        public static string clear_all_sb_prompt {
            get {
                return ResourceManager.GetString("clear_all_sb_prompt", resourceCulture);
            }
        }
        
        public static string clear_all_sb_title {
            get {
                return ResourceManager.GetString("clear_all_sb_title", resourceCulture);
            }
        }
        
        public static string clear_column_assignment {
            get {
                return ResourceManager.GetString("clear_column_assignment", resourceCulture);
            }
        }
        
        public static string clear_column_assignment_caption {
            get {
                return ResourceManager.GetString("clear_column_assignment_caption", resourceCulture);
            }
        }
        
        public static string clear_column_assignment_text {
            get {
                return ResourceManager.GetString("clear_column_assignment_text", resourceCulture);
            }
        }
        
        public static string clear_coredata {
            get {
                return ResourceManager.GetString("clear_coredata", resourceCulture);
            }
        }
        
        public static string clear_current_heat {
            get {
                return ResourceManager.GetString("clear_current_heat", resourceCulture);
            }
        }
        
        public static string clear_filter {
            get {
                return ResourceManager.GetString("clear_filter", resourceCulture);
            }
        }
        
        public static string clear_timeslip {
            get {
                return ResourceManager.GetString("clear_timeslip", resourceCulture);
            }
        }
        
        public static string client {
            get {
                return ResourceManager.GetString("client", resourceCulture);
            }
        }
        
        public static string client_disconnected {
            get {
                return ResourceManager.GetString("client_disconnected", resourceCulture);
            }
        }
        
        public static string client_updatefile_received_caption {
            get {
                return ResourceManager.GetString("client_updatefile_received_caption", resourceCulture);
            }
        }
        
        public static string client_updatefile_received_text {
            get {
                return ResourceManager.GetString("client_updatefile_received_text", resourceCulture);
            }
        }
        
        public static string clientname {
            get {
                return ResourceManager.GetString("clientname", resourceCulture);
            }
        }
        
        public static string close {
            get {
                return ResourceManager.GetString("close", resourceCulture);
            }
        }
        
        public static string close_competition {
            get {
                return ResourceManager.GetString("close_competition", resourceCulture);
            }
        }
        
        public static string close_database {
            get {
                return ResourceManager.GetString("close_database", resourceCulture);
            }
        }
        
        public static string close_no_legal_message {
            get {
                return ResourceManager.GetString("close_no_legal_message", resourceCulture);
            }
        }
        
        public static string close_no_legal_title {
            get {
                return ResourceManager.GetString("close_no_legal_title", resourceCulture);
            }
        }
        
        public static string club {
            get {
                return ResourceManager.GetString("club", resourceCulture);
            }
        }
        
        public static string club_colon {
            get {
                return ResourceManager.GetString("club_colon", resourceCulture);
            }
        }
        
        public static string club_is_required {
            get {
                return ResourceManager.GetString("club_is_required", resourceCulture);
            }
        }
        
        public static string club_secondary_name {
            get {
                return ResourceManager.GetString("club_secondary_name", resourceCulture);
            }
        }
        
        public static string club_selection {
            get {
                return ResourceManager.GetString("club_selection", resourceCulture);
            }
        }
        
        public static string club_sort_colon {
            get {
                return ResourceManager.GetString("club_sort_colon", resourceCulture);
            }
        }
        
        public static string club_towns_created {
            get {
                return ResourceManager.GetString("club_towns_created", resourceCulture);
            }
        }
        
        public static string clubname {
            get {
                return ResourceManager.GetString("clubname", resourceCulture);
            }
        }
        
        public static string clubs {
            get {
                return ResourceManager.GetString("clubs", resourceCulture);
            }
        }
        
        public static string ClubSorting_City {
            get {
                return ResourceManager.GetString("ClubSorting_City", resourceCulture);
            }
        }
        
        public static string ClubSorting_Clubname {
            get {
                return ResourceManager.GetString("ClubSorting_Clubname", resourceCulture);
            }
        }
        
        public static string ClubSorting_RegionCity {
            get {
                return ResourceManager.GetString("ClubSorting_RegionCity", resourceCulture);
            }
        }
        
        public static string ClubSorting_RegionClubname {
            get {
                return ResourceManager.GetString("ClubSorting_RegionClubname", resourceCulture);
            }
        }
        
        public static string ClubSorting_SecondaryClubname {
            get {
                return ResourceManager.GetString("ClubSorting_SecondaryClubname", resourceCulture);
            }
        }
        
        public static string clubtype {
            get {
                return ResourceManager.GetString("clubtype", resourceCulture);
            }
        }
        
        public static string ClubType_Lg {
            get {
                return ResourceManager.GetString("ClubType_Lg", resourceCulture);
            }
        }
        
        public static string ClubType_Ort {
            get {
                return ResourceManager.GetString("ClubType_Ort", resourceCulture);
            }
        }
        
        public static string ClubType_Sonstige {
            get {
                return ResourceManager.GetString("ClubType_Sonstige", resourceCulture);
            }
        }
        
        public static string ClubType_Stammverein {
            get {
                return ResourceManager.GetString("ClubType_Stammverein", resourceCulture);
            }
        }
        
        public static string ClubType_Startgemeinschaft {
            get {
                return ResourceManager.GetString("ClubType_Startgemeinschaft", resourceCulture);
            }
        }
        
        public static string code {
            get {
                return ResourceManager.GetString("code", resourceCulture);
            }
        }
        
        public static string code_colon {
            get {
                return ResourceManager.GetString("code_colon", resourceCulture);
            }
        }
        
        public static string code_not_unique {
            get {
                return ResourceManager.GetString("code_not_unique", resourceCulture);
            }
        }
        
        public static string codelements {
            get {
                return ResourceManager.GetString("codelements", resourceCulture);
            }
        }
        
        public static string color {
            get {
                return ResourceManager.GetString("color", resourceCulture);
            }
        }
        
        public static string color_colon {
            get {
                return ResourceManager.GetString("color_colon", resourceCulture);
            }
        }
        
        public static string column_1 {
            get {
                return ResourceManager.GetString("column_1", resourceCulture);
            }
        }
        
        public static string column_2 {
            get {
                return ResourceManager.GetString("column_2", resourceCulture);
            }
        }
        
        public static string column_3 {
            get {
                return ResourceManager.GetString("column_3", resourceCulture);
            }
        }
        
        public static string column_assignment {
            get {
                return ResourceManager.GetString("column_assignment", resourceCulture);
            }
        }
        
        public static string column_assignment_colon {
            get {
                return ResourceManager.GetString("column_assignment_colon", resourceCulture);
            }
        }
        
        public static string command_CAN {
            get {
                return ResourceManager.GetString("command_CAN", resourceCulture);
            }
        }
        
        public static string command_DNF {
            get {
                return ResourceManager.GetString("command_DNF", resourceCulture);
            }
        }
        
        public static string command_DNS {
            get {
                return ResourceManager.GetString("command_DNS", resourceCulture);
            }
        }
        
        public static string command_DSQ {
            get {
                return ResourceManager.GetString("command_DSQ", resourceCulture);
            }
        }
        
        public static string command_NM {
            get {
                return ResourceManager.GetString("command_NM", resourceCulture);
            }
        }
        
        public static string comment {
            get {
                return ResourceManager.GetString("comment", resourceCulture);
            }
        }
        
        public static string comment_missing {
            get {
                return ResourceManager.GetString("comment_missing", resourceCulture);
            }
        }
        
        public static string common {
            get {
                return ResourceManager.GetString("common", resourceCulture);
            }
        }
        
        public static string communicationLayer {
            get {
                return ResourceManager.GetString("communicationLayer", resourceCulture);
            }
        }
        
        public static string CommunicationLayer_Serial {
            get {
                return ResourceManager.GetString("CommunicationLayer_Serial", resourceCulture);
            }
        }
        
        public static string CommunicationLayer_TcpClient {
            get {
                return ResourceManager.GetString("CommunicationLayer_TcpClient", resourceCulture);
            }
        }
        
        public static string CommunicationLayer_TcpServer {
            get {
                return ResourceManager.GetString("CommunicationLayer_TcpServer", resourceCulture);
            }
        }
        
        public static string CommunicationLayer_Udp {
            get {
                return ResourceManager.GetString("CommunicationLayer_Udp", resourceCulture);
            }
        }
        
        public static string competion_stadium {
            get {
                return ResourceManager.GetString("competion_stadium", resourceCulture);
            }
        }
        
        public static string competition {
            get {
                return ResourceManager.GetString("competition", resourceCulture);
            }
        }
        
        public static string competition_data {
            get {
                return ResourceManager.GetString("competition_data", resourceCulture);
            }
        }
        
        public static string competition_date {
            get {
                return ResourceManager.GetString("competition_date", resourceCulture);
            }
        }
        
        public static string competition_settings {
            get {
                return ResourceManager.GetString("competition_settings", resourceCulture);
            }
        }
        
        public static string competition_setup {
            get {
                return ResourceManager.GetString("competition_setup", resourceCulture);
            }
        }
        
        public static string competition_upload_error_multiple {
            get {
                return ResourceManager.GetString("competition_upload_error_multiple", resourceCulture);
            }
        }
        
        public static string competition_upload_error_single {
            get {
                return ResourceManager.GetString("competition_upload_error_single", resourceCulture);
            }
        }
        
        public static string competition_upload_no_external_id_warning {
            get {
                return ResourceManager.GetString("competition_upload_no_external_id_warning", resourceCulture);
            }
        }
        
        public static string competition_wizard {
            get {
                return ResourceManager.GetString("competition_wizard", resourceCulture);
            }
        }
        
        public static string competition_year_in_future {
            get {
                return ResourceManager.GetString("competition_year_in_future", resourceCulture);
            }
        }
        
        public static string competitionclasses {
            get {
                return ResourceManager.GetString("competitionclasses", resourceCulture);
            }
        }
        
        public static string CompetitionEnvironment_Indoor {
            get {
                return ResourceManager.GetString("CompetitionEnvironment_Indoor", resourceCulture);
            }
        }
        
        public static string CompetitionEnvironment_Outdoor {
            get {
                return ResourceManager.GetString("CompetitionEnvironment_Outdoor", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_A_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_A_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Area_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_Area_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Area_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_Area_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Areal_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_Areal_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_B_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_B_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_C_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_C_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Canton_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_Canton_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Club_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_Club_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Club_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_Club_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_District_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_District_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_District_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_District_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_International_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_International_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_International_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_International_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Mille_Gruyere {
            get {
                return ResourceManager.GetString("CompetitionLevel_Mille_Gruyere", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Multi_Regional_Championchip {
            get {
                return ResourceManager.GetString("CompetitionLevel_Multi_Regional_Championchip", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Multi_Regional_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_Multi_Regional_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_National_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_National_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_National_Championship_Indoor {
            get {
                return ResourceManager.GetString("CompetitionLevel_National_Championship_Indoor", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_National_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_National_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Other {
            get {
                return ResourceManager.GetString("CompetitionLevel_Other", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Regional_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_Regional_Championship", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Regional_Meeting {
            get {
                return ResourceManager.GetString("CompetitionLevel_Regional_Meeting", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_SVM {
            get {
                return ResourceManager.GetString("CompetitionLevel_SVM", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_Swiss_Athletics_Sprint {
            get {
                return ResourceManager.GetString("CompetitionLevel_Swiss_Athletics_Sprint", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_UBS_Kids_Cup {
            get {
                return ResourceManager.GetString("CompetitionLevel_UBS_Kids_Cup", resourceCulture);
            }
        }
        
        public static string CompetitionLevel_World_Championship {
            get {
                return ResourceManager.GetString("CompetitionLevel_World_Championship", resourceCulture);
            }
        }
        
        public static string competitions {
            get {
                return ResourceManager.GetString("competitions", resourceCulture);
            }
        }
        
        public static string Competitions_found_for {
            get {
                return ResourceManager.GetString("Competitions_found_for", resourceCulture);
            }
        }
        
        public static string competitionSettings_printing_ClubSuffix {
            get {
                return ResourceManager.GetString("competitionSettings_printing_ClubSuffix", resourceCulture);
            }
        }
        
        public static string competitionSettings_printing_NationPrintout {
            get {
                return ResourceManager.GetString("competitionSettings_printing_NationPrintout", resourceCulture);
            }
        }
        
        public static string competitionSettings_printing_PrintLanguage {
            get {
                return ResourceManager.GetString("competitionSettings_printing_PrintLanguage", resourceCulture);
            }
        }
        
        public static string competitionSetup_change_all_callroom_caption {
            get {
                return ResourceManager.GetString("competitionSetup_change_all_callroom_caption", resourceCulture);
            }
        }
        
        public static string competitionSetup_change_all_callroom_text {
            get {
                return ResourceManager.GetString("competitionSetup_change_all_callroom_text", resourceCulture);
            }
        }
        
        public static string competitionSetup_change_all_falsestart_caption {
            get {
                return ResourceManager.GetString("competitionSetup_change_all_falsestart_caption", resourceCulture);
            }
        }
        
        public static string competitionSetup_change_all_falsestart_text {
            get {
                return ResourceManager.GetString("competitionSetup_change_all_falsestart_text", resourceCulture);
            }
        }
        
        public static string competitionSetup_change_all_lanes_caption {
            get {
                return ResourceManager.GetString("competitionSetup_change_all_lanes_caption", resourceCulture);
            }
        }
        
        public static string competitionSetup_change_all_lanes_text {
            get {
                return ResourceManager.GetString("competitionSetup_change_all_lanes_text", resourceCulture);
            }
        }
        
        public static string competitionSetup_network_change_structure_caption {
            get {
                return ResourceManager.GetString("competitionSetup_network_change_structure_caption", resourceCulture);
            }
        }
        
        public static string competitionSetup_network_change_structure_text {
            get {
                return ResourceManager.GetString("competitionSetup_network_change_structure_text", resourceCulture);
            }
        }
        
        public static string competitionSetup_network_not_connected {
            get {
                return ResourceManager.GetString("competitionSetup_network_not_connected", resourceCulture);
            }
        }
        
        public static string competitionSetup_rounds_date_updated {
            get {
                return ResourceManager.GetString("competitionSetup_rounds_date_updated", resourceCulture);
            }
        }
        
        public static string competitionSetup_rounds_exceeding_endDate_caption {
            get {
                return ResourceManager.GetString("competitionSetup_rounds_exceeding_endDate_caption", resourceCulture);
            }
        }
        
        public static string competitionSetup_rounds_exceeding_endDate_text {
            get {
                return ResourceManager.GetString("competitionSetup_rounds_exceeding_endDate_text", resourceCulture);
            }
        }
        
        public static string CompetitionType_Endurance_Competition {
            get {
                return ResourceManager.GetString("CompetitionType_Endurance_Competition", resourceCulture);
            }
        }
        
        public static string CompetitionType_Kids_Athletic_Competition {
            get {
                return ResourceManager.GetString("CompetitionType_Kids_Athletic_Competition", resourceCulture);
            }
        }
        
        public static string CompetitionType_Multievent_Competition {
            get {
                return ResourceManager.GetString("CompetitionType_Multievent_Competition", resourceCulture);
            }
        }
        
        public static string CompetitionType_Stadium_Competition {
            get {
                return ResourceManager.GetString("CompetitionType_Stadium_Competition", resourceCulture);
            }
        }
        
        public static string CompetitionType_Team_Competition {
            get {
                return ResourceManager.GetString("CompetitionType_Team_Competition", resourceCulture);
            }
        }
        
        public static string competitor {
            get {
                return ResourceManager.GetString("competitor", resourceCulture);
            }
        }
        
        public static string competitor_code_length_error {
            get {
                return ResourceManager.GetString("competitor_code_length_error", resourceCulture);
            }
        }
        
        public static string competitor_does_not_fit_in_events_class {
            get {
                return ResourceManager.GetString("competitor_does_not_fit_in_events_class", resourceCulture);
            }
        }
        
        public static string competitor_extra_data {
            get {
                return ResourceManager.GetString("competitor_extra_data", resourceCulture);
            }
        }
        
        public static string competitor_extra_data_field_colon {
            get {
                return ResourceManager.GetString("competitor_extra_data_field_colon", resourceCulture);
            }
        }
        
        public static string competitor_extra_data_national_guid {
            get {
                return ResourceManager.GetString("competitor_extra_data_national_guid", resourceCulture);
            }
        }
        
        public static string competitor_extra_data_sdms_id {
            get {
                return ResourceManager.GetString("competitor_extra_data_sdms_id", resourceCulture);
            }
        }
        
        public static string competitor_extra_data_wa_id {
            get {
                return ResourceManager.GetString("competitor_extra_data_wa_id", resourceCulture);
            }
        }
        
        public static string Competitor_fits_in_events_class {
            get {
                return ResourceManager.GetString("Competitor_fits_in_events_class", resourceCulture);
            }
        }
        
        public static string Competitor_has_dns {
            get {
                return ResourceManager.GetString("Competitor_has_dns", resourceCulture);
            }
        }
        
        public static string competitor_name {
            get {
                return ResourceManager.GetString("competitor_name", resourceCulture);
            }
        }
        
        public static string competitor_nation {
            get {
                return ResourceManager.GetString("competitor_nation", resourceCulture);
            }
        }
        
        public static string competitor_yob {
            get {
                return ResourceManager.GetString("competitor_yob", resourceCulture);
            }
        }
        
        public static string CompetitorPerformanceType_EntryValue {
            get {
                return ResourceManager.GetString("CompetitorPerformanceType_EntryValue", resourceCulture);
            }
        }
        
        public static string CompetitorPerformanceType_Personalbest {
            get {
                return ResourceManager.GetString("CompetitorPerformanceType_Personalbest", resourceCulture);
            }
        }
        
        public static string CompetitorPerformanceType_Seasonbest {
            get {
                return ResourceManager.GetString("CompetitorPerformanceType_Seasonbest", resourceCulture);
            }
        }
        
        public static string competitors {
            get {
                return ResourceManager.GetString("competitors", resourceCulture);
            }
        }
        
        public static string CompetitorSorting_Bib {
            get {
                return ResourceManager.GetString("CompetitorSorting_Bib", resourceCulture);
            }
        }
        
        public static string CompetitorSorting_Class {
            get {
                return ResourceManager.GetString("CompetitorSorting_Class", resourceCulture);
            }
        }
        
        public static string CompetitorSorting_Name {
            get {
                return ResourceManager.GetString("CompetitorSorting_Name", resourceCulture);
            }
        }
        
        public static string CompetitorType_Relay {
            get {
                return ResourceManager.GetString("CompetitorType_Relay", resourceCulture);
            }
        }
        
        public static string CompetitorType_Single {
            get {
                return ResourceManager.GetString("CompetitorType_Single", resourceCulture);
            }
        }
        
        public static string CompetitorType_Team {
            get {
                return ResourceManager.GetString("CompetitorType_Team", resourceCulture);
            }
        }
        
        public static string concentrationTime {
            get {
                return ResourceManager.GetString("concentrationTime", resourceCulture);
            }
        }
        
        public static string confirm_and_cancel_Start {
            get {
                return ResourceManager.GetString("confirm_and_cancel_Start", resourceCulture);
            }
        }
        
        public static string confirmStart {
            get {
                return ResourceManager.GetString("confirmStart", resourceCulture);
            }
        }
        
        public static string confirmStartLate {
            get {
                return ResourceManager.GetString("confirmStartLate", resourceCulture);
            }
        }
        
        public static string connect {
            get {
                return ResourceManager.GetString("connect", resourceCulture);
            }
        }
        
        public static string connect_to_server {
            get {
                return ResourceManager.GetString("connect_to_server", resourceCulture);
            }
        }
        
        public static string connected_to_server {
            get {
                return ResourceManager.GetString("connected_to_server", resourceCulture);
            }
        }
        
        public static string connection_colon {
            get {
                return ResourceManager.GetString("connection_colon", resourceCulture);
            }
        }
        
        public static string connection_prompt {
            get {
                return ResourceManager.GetString("connection_prompt", resourceCulture);
            }
        }
        
        public static string contact_information {
            get {
                return ResourceManager.GetString("contact_information", resourceCulture);
            }
        }
        
        public static string contact_person_colon {
            get {
                return ResourceManager.GetString("contact_person_colon", resourceCulture);
            }
        }
        
        public static string contains {
            get {
                return ResourceManager.GetString("contains", resourceCulture);
            }
        }
        
        public static string contains_athlete_guid {
            get {
                return ResourceManager.GetString("contains_athlete_guid", resourceCulture);
            }
        }
        
        public static string contains_dutch_athlete_id {
            get {
                return ResourceManager.GetString("contains_dutch_athlete_id", resourceCulture);
            }
        }
        
        public static string contains_german_athlete_guid {
            get {
                return ResourceManager.GetString("contains_german_athlete_guid", resourceCulture);
            }
        }
        
        public static string contains_para_athletics {
            get {
                return ResourceManager.GetString("contains_para_athletics", resourceCulture);
            }
        }
        
        public static string contains_dradetra_athlete_guid {
            get {
                return ResourceManager.GetString("contains_dradetra_athlete_guid", resourceCulture);
            }
        }
        
        public static string contains_world_athletics_athlete_id {
            get {
                return ResourceManager.GetString("contains_world_athletics_athlete_id", resourceCulture);
            }
        }
        
        public static string copy {
            get {
                return ResourceManager.GetString("copy", resourceCulture);
            }
        }
        
        public static string copy_Design {
            get {
                return ResourceManager.GetString("copy_Design", resourceCulture);
            }
        }
        
        public static string copy_ev_to_pb {
            get {
                return ResourceManager.GetString("copy_ev_to_pb", resourceCulture);
            }
        }
        
        public static string copy_ev_to_pb_prompt {
            get {
                return ResourceManager.GetString("copy_ev_to_pb_prompt", resourceCulture);
            }
        }
        
        public static string copy_ev_to_pb_title {
            get {
                return ResourceManager.GetString("copy_ev_to_pb_title", resourceCulture);
            }
        }
        
        public static string copy_ev_to_sb {
            get {
                return ResourceManager.GetString("copy_ev_to_sb", resourceCulture);
            }
        }
        
        public static string copy_ev_to_sb_prompt {
            get {
                return ResourceManager.GetString("copy_ev_to_sb_prompt", resourceCulture);
            }
        }
        
        public static string copy_ev_to_sb_title {
            get {
                return ResourceManager.GetString("copy_ev_to_sb_title", resourceCulture);
            }
        }
        
        public static string copy_pb_to_ev {
            get {
                return ResourceManager.GetString("copy_pb_to_ev", resourceCulture);
            }
        }
        
        public static string copy_pb_to_ev_prompt {
            get {
                return ResourceManager.GetString("copy_pb_to_ev_prompt", resourceCulture);
            }
        }
    }
}
