namespace norririo.resources {
    public partial class ui {
        
        public static string national_id_colon {
            get {
                return ResourceManager.GetString("national_id_colon", resourceCulture);
            }
        }

        public static string NationPrintout_ClubRegionCode {
            get {
                return ResourceManager.GetString("NationPrintout_ClubRegionCode", resourceCulture);
            }
        }
        
        public static string NationPrintout_NationCode {
            get {
                return ResourceManager.GetString("NationPrintout_NationCode", resourceCulture);
            }
        }
        
        public static string nepen {
            get {
                return ResourceManager.GetString("nepen", resourceCulture);
            }
        }
        
        public static string network_client_connect {
            get {
                return ResourceManager.GetString("network_client_connect", resourceCulture);
            }
        }
        
        public static string network_clients {
            get {
                return ResourceManager.GetString("network_clients", resourceCulture);
            }
        }
        
        public static string network_connect {
            get {
                return ResourceManager.GetString("network_connect", resourceCulture);
            }
        }
        
        public static string network_connect_to_server {
            get {
                return ResourceManager.GetString("network_connect_to_server", resourceCulture);
            }
        }
        
        public static string network_dialing {
            get {
                return ResourceManager.GetString("network_dialing", resourceCulture);
            }
        }
        
        public static string network_disconnect_from_server {
            get {
                return ResourceManager.GetString("network_disconnect_from_server", resourceCulture);
            }
        }
        
        public static string network_enter_universe {
            get {
                return ResourceManager.GetString("network_enter_universe", resourceCulture);
            }
        }
        
        public static string network_internet_connect {
            get {
                return ResourceManager.GetString("network_internet_connect", resourceCulture);
            }
        }
        
        public static string network_internet_connect_tooltip {
            get {
                return ResourceManager.GetString("network_internet_connect_tooltip", resourceCulture);
            }
        }
        
        public static string network_internet_disconnect {
            get {
                return ResourceManager.GetString("network_internet_disconnect", resourceCulture);
            }
        }
        
        public static string network_internet_disconnect_tooltip {
            get {
                return ResourceManager.GetString("network_internet_disconnect_tooltip", resourceCulture);
            }
        }
        
        public static string network_internet_liveserver {
            get {
                return ResourceManager.GetString("network_internet_liveserver", resourceCulture);
            }
        }
        
        public static string network_internet_norelay {
            get {
                return ResourceManager.GetString("network_internet_norelay", resourceCulture);
            }
        }
        
        public static string network_internet_noresponse {
            get {
                return ResourceManager.GetString("network_internet_noresponse", resourceCulture);
            }
        }
        
        public static string network_local_client_connected {
            get {
                return ResourceManager.GetString("network_local_client_connected", resourceCulture);
            }
        }
        
        public static string network_local_client_connected_high_ping {
            get {
                return ResourceManager.GetString("network_local_client_connected_high_ping", resourceCulture);
            }
        }
        
        public static string network_local_client_connected_norririo_missing {
            get {
                return ResourceManager.GetString("network_local_client_connected_norririo_missing", resourceCulture);
            }
        }
        
        public static string network_local_client_disconnected {
            get {
                return ResourceManager.GetString("network_local_client_disconnected", resourceCulture);
            }
        }
        
        public static string network_local_liveserver {
            get {
                return ResourceManager.GetString("network_local_liveserver", resourceCulture);
            }
        }
        
        public static string network_local_server_running {
            get {
                return ResourceManager.GetString("network_local_server_running", resourceCulture);
            }
        }
        
        public static string network_local_server_running_remote_error {
            get {
                return ResourceManager.GetString("network_local_server_running_remote_error", resourceCulture);
            }
        }
        
        public static string network_local_server_running_remote_running {
            get {
                return ResourceManager.GetString("network_local_server_running_remote_running", resourceCulture);
            }
        }
        
        public static string network_no_universe {
            get {
                return ResourceManager.GetString("network_no_universe", resourceCulture);
            }
        }
        
        public static string network_nobroker_setting {
            get {
                return ResourceManager.GetString("network_nobroker_setting", resourceCulture);
            }
        }
        
        public static string network_really_stopclient_caption {
            get {
                return ResourceManager.GetString("network_really_stopclient_caption", resourceCulture);
            }
        }
        
        public static string network_really_stopclient_text {
            get {
                return ResourceManager.GetString("network_really_stopclient_text", resourceCulture);
            }
        }
        
        public static string network_remote_client_connected {
            get {
                return ResourceManager.GetString("network_remote_client_connected", resourceCulture);
            }
        }
        
        public static string network_remote_client_connected_high_ping {
            get {
                return ResourceManager.GetString("network_remote_client_connected_high_ping", resourceCulture);
            }
        }
        
        public static string network_remote_client_connected_norririo_missing {
            get {
                return ResourceManager.GetString("network_remote_client_connected_norririo_missing", resourceCulture);
            }
        }
        
        public static string network_remote_client_disconnected {
            get {
                return ResourceManager.GetString("network_remote_client_disconnected", resourceCulture);
            }
        }
        
        public static string network_remote_server_error {
            get {
                return ResourceManager.GetString("network_remote_server_error", resourceCulture);
            }
        }
        
        public static string network_remote_server_running {
            get {
                return ResourceManager.GetString("network_remote_server_running", resourceCulture);
            }
        }
        
        public static string network_stand_alone {
            get {
                return ResourceManager.GetString("network_stand_alone", resourceCulture);
            }
        }
        
        public static string network_waiting_for_response {
            get {
                return ResourceManager.GetString("network_waiting_for_response", resourceCulture);
            }
        }
        
        public static string networkadapter {
            get {
                return ResourceManager.GetString("networkadapter", resourceCulture);
            }
        }
        
        public static string new_add {
            get {
                return ResourceManager.GetString("new_add", resourceCulture);
            }
        }
        
        public static string new_clone {
            get {
                return ResourceManager.GetString("new_clone", resourceCulture);
            }
        }
        
        public static string new_competition {
            get {
                return ResourceManager.GetString("new_competition", resourceCulture);
            }
        }
        
        public static string new_competition_prompt_caption {
            get {
                return ResourceManager.GetString("new_competition_prompt_caption", resourceCulture);
            }
        }
        
        public static string new_competition_prompt_text {
            get {
                return ResourceManager.GetString("new_competition_prompt_text", resourceCulture);
            }
        }
        
        public static string new_competitor {
            get {
                return ResourceManager.GetString("new_competitor", resourceCulture);
            }
        }
        
        public static string new_competitors_relays {
            get {
                return ResourceManager.GetString("new_competitors_relays", resourceCulture);
            }
        }
        
        public static string new_container {
            get {
                return ResourceManager.GetString("new_container", resourceCulture);
            }
        }
        
        public static string new_container_tooltip {
            get {
                return ResourceManager.GetString("new_container_tooltip", resourceCulture);
            }
        }
        
        public static string new_database {
            get {
                return ResourceManager.GetString("new_database", resourceCulture);
            }
        }
        
        public static string new_Design {
            get {
                return ResourceManager.GetString("new_Design", resourceCulture);
            }
        }
        
        public static string new_edit {
            get {
                return ResourceManager.GetString("new_edit", resourceCulture);
            }
        }
        
        public static string new_height {
            get {
                return ResourceManager.GetString("new_height", resourceCulture);
            }
        }
        
        public static string new_interview {
            get {
                return ResourceManager.GetString("new_interview", resourceCulture);
            }
        }
        
        public static string new_license_window_hint {
            get {
                return ResourceManager.GetString("new_license_window_hint", resourceCulture);
            }
        }
        
        public static string new_network {
            get {
                return ResourceManager.GetString("new_network", resourceCulture);
            }
        }
        
        public static string new_official_communications {
            get {
                return ResourceManager.GetString("new_official_communications", resourceCulture);
            }
        }
        
        public static string new_only {
            get {
                return ResourceManager.GetString("new_only", resourceCulture);
            }
        }
        
        public static string new_report_device {
            get {
                return ResourceManager.GetString("new_report_device", resourceCulture);
            }
        }
        
        public static string newdatabase {
            get {
                return ResourceManager.GetString("newdatabase", resourceCulture);
            }
        }
        
        public static string newEntry {
            get {
                return ResourceManager.GetString("newEntry", resourceCulture);
            }
        }
        
        public static string newReceipt {
            get {
                return ResourceManager.GetString("newReceipt", resourceCulture);
            }
        }
        
        public static string newsquad {
            get {
                return ResourceManager.GetString("newsquad", resourceCulture);
            }
        }
        
        public static string next {
            get {
                return ResourceManager.GetString("next", resourceCulture);
            }
        }
        
        public static string next_year {
            get {
                return ResourceManager.GetString("next_year", resourceCulture);
            }
        }
        
        public static string no_alternative_evaluation {
            get {
                return ResourceManager.GetString("no_alternative_evaluation", resourceCulture);
            }
        }
        
        public static string no_athlete {
            get {
                return ResourceManager.GetString("no_athlete", resourceCulture);
            }
        }
        
        public static string no_class_selected {
            get {
                return ResourceManager.GetString("no_class_selected", resourceCulture);
            }
        }
        
        public static string no_code_entered {
            get {
                return ResourceManager.GetString("no_code_entered", resourceCulture);
            }
        }
        
        public static string no_competition_loaded {
            get {
                return ResourceManager.GetString("no_competition_loaded", resourceCulture);
            }
        }
        
        public static string no_competition_name_or_default {
            get {
                return ResourceManager.GetString("no_competition_name_or_default", resourceCulture);
            }
        }
        
        public static string no_competitorOrRelay_selected {
            get {
                return ResourceManager.GetString("no_competitorOrRelay_selected", resourceCulture);
            }
        }
        
        public static string no_connection_to_server {
            get {
                return ResourceManager.GetString("no_connection_to_server", resourceCulture);
            }
        }
        
        public static string no_country_selected {
            get {
                return ResourceManager.GetString("no_country_selected", resourceCulture);
            }
        }
        
        public static string no_data {
            get {
                return ResourceManager.GetString("no_data", resourceCulture);
            }
        }
        
        public static string no_database_loaded {
            get {
                return ResourceManager.GetString("no_database_loaded", resourceCulture);
            }
        }
        
        public static string no_definition_for_event_class_found {
            get {
                return ResourceManager.GetString("no_definition_for_event_class_found", resourceCulture);
            }
        }
        
        public static string no_definition_found {
            get {
                return ResourceManager.GetString("no_definition_found", resourceCulture);
            }
        }
        
        public static string no_duplicate_athletes_found {
            get {
                return ResourceManager.GetString("no_duplicate_athletes_found", resourceCulture);
            }
        }
        
        public static string no_duplicate_bibs_found {
            get {
                return ResourceManager.GetString("no_duplicate_bibs_found", resourceCulture);
            }
        }
        
        public static string no_end_age_entered {
            get {
                return ResourceManager.GetString("no_end_age_entered", resourceCulture);
            }
        }
        
        public static string no_entries {
            get {
                return ResourceManager.GetString("no_entries", resourceCulture);
            }
        }
        
        public static string no_entry_available {
            get {
                return ResourceManager.GetString("no_entry_available", resourceCulture);
            }
        }
        
        public static string no_entry_selected {
            get {
                return ResourceManager.GetString("no_entry_selected", resourceCulture);
            }
        }
        
        public static string no_errors {
            get {
                return ResourceManager.GetString("no_errors", resourceCulture);
            }
        }
        
        public static string no_event_selected {
            get {
                return ResourceManager.GetString("no_event_selected", resourceCulture);
            }
        }
        
        public static string no_external_id_entered {
            get {
                return ResourceManager.GetString("no_external_id_entered", resourceCulture);
            }
        }
        
        public static string no_file_loaded {
            get {
                return ResourceManager.GetString("no_file_loaded", resourceCulture);
            }
        }
        
        public static string no_filename_entered {
            get {
                return ResourceManager.GetString("no_filename_entered", resourceCulture);
            }
        }
        
        public static string no_gender_selected {
            get {
                return ResourceManager.GetString("no_gender_selected", resourceCulture);
            }
        }
        
        public static string no_heat_loaded {
            get {
                return ResourceManager.GetString("no_heat_loaded", resourceCulture);
            }
        }
        
        public static string no_HeatPosition_selected {
            get {
                return ResourceManager.GetString("no_HeatPosition_selected", resourceCulture);
            }
        }
        
        public static string no_heights {
            get {
                return ResourceManager.GetString("no_heights", resourceCulture);
            }
        }
        
        public static string no_heights_available {
            get {
                return ResourceManager.GetString("no_heights_available", resourceCulture);
            }
        }
        
        public static string no_import_in_networkmode {
            get {
                return ResourceManager.GetString("no_import_in_networkmode", resourceCulture);
            }
        }
        
        public static string no_internet_connection_found {
            get {
                return ResourceManager.GetString("no_internet_connection_found", resourceCulture);
            }
        }
        
        public static string no_location_selected {
            get {
                return ResourceManager.GetString("no_location_selected", resourceCulture);
            }
        }
        
        public static string no_mail_selected {
            get {
                return ResourceManager.GetString("no_mail_selected", resourceCulture);
            }
        }
        
        public static string no_name_entered {
            get {
                return ResourceManager.GetString("no_name_entered", resourceCulture);
            }
        }
        
        public static string no_nation {
            get {
                return ResourceManager.GetString("no_nation", resourceCulture);
            }
        }
        
        public static string no_networkconnect_withopendatabase {
            get {
                return ResourceManager.GetString("no_networkconnect_withopendatabase", resourceCulture);
            }
        }
        
        public static string no_qualification_data {
            get {
                return ResourceManager.GetString("no_qualification_data", resourceCulture);
            }
        }
        
        public static string no_reduction_entry_count_entered {
            get {
                return ResourceManager.GetString("no_reduction_entry_count_entered", resourceCulture);
            }
        }
        
        public static string no_reduction_percentage_or_absolute_entered {
            get {
                return ResourceManager.GetString("no_reduction_percentage_or_absolute_entered", resourceCulture);
            }
        }
        
        public static string no_region_selected {
            get {
                return ResourceManager.GetString("no_region_selected", resourceCulture);
            }
        }

        public static string no_signature_needed {
            get {
                return ResourceManager.GetString("no_signature_needed", resourceCulture);
            }
        }
        
        public static string no_split_athletes_startlist {
            get {
                return ResourceManager.GetString("no_split_athletes_startlist", resourceCulture);
            }
        }
        
        public static string no_squaddelete_has_entries {
            get {
                return ResourceManager.GetString("no_squaddelete_has_entries", resourceCulture);
            }
        }
        
        public static string no_squaddelete_has_events {
            get {
                return ResourceManager.GetString("no_squaddelete_has_events", resourceCulture);
            }
        }
        
        public static string no_start_age_entered {
            get {
                return ResourceManager.GetString("no_start_age_entered", resourceCulture);
            }
        }
        
        public static string no_town_selected {
            get {
                return ResourceManager.GetString("no_town_selected", resourceCulture);
            }
        }
        
        public static string no_type_entered {
            get {
                return ResourceManager.GetString("no_type_entered", resourceCulture);
            }
        }
        
        public static string no_type_selected {
            get {
                return ResourceManager.GetString("no_type_selected", resourceCulture);
            }
        }

        public static string no_ukc_number_abort_export {
            get {
                return ResourceManager.GetString("no_ukc_number_abort_export", resourceCulture);
            }
        }
        
        public static string no_value_entered {
            get {
                return ResourceManager.GetString("no_value_entered", resourceCulture);
            }
        }
        
        public static string no_webtecupload_as_client {
            get {
                return ResourceManager.GetString("no_webtecupload_as_client", resourceCulture);
            }
        }
        
        public static string no_webtecupload_without_password {
            get {
                return ResourceManager.GetString("no_webtecupload_without_password", resourceCulture);
            }
        }
        
        public static string no_zip_selected {
            get {
                return ResourceManager.GetString("no_zip_selected", resourceCulture);
            }
        }
        
        public static string none_squad {
            get {
                return ResourceManager.GetString("none_squad", resourceCulture);
            }
        }
        
        public static string NoRegistrationObjectFound {
            get {
                return ResourceManager.GetString("NoRegistrationObjectFound", resourceCulture);
            }
        }
        
        public static string not_in_progress_state {
            get {
                return ResourceManager.GetString("not_in_progress_state", resourceCulture);
            }
        }
        
        public static string not_in_StartlistSetting_state {
            get {
                return ResourceManager.GetString("not_in_StartlistSetting_state", resourceCulture);
            }
        }
        
        public static string not_licensed {
            get {
                return ResourceManager.GetString("not_licensed", resourceCulture);
            }
        }
        
        public static string not_licensed_shutdown {
            get {
                return ResourceManager.GetString("not_licensed_shutdown", resourceCulture);
            }
        }
        
        public static string not_licensed_warning {
            get {
                return ResourceManager.GetString("not_licensed_warning", resourceCulture);
            }
        }
        
        public static string not_logged_in {
            get {
                return ResourceManager.GetString("not_logged_in", resourceCulture);
            }
        }
        
        public static string not_marked {
            get {
                return ResourceManager.GetString("not_marked", resourceCulture);
            }
        }
        
        public static string not_unique_rank {
            get {
                return ResourceManager.GetString("not_unique_rank", resourceCulture);
            }
        }
        
        public static string notEnoughQ_check_dialog_question {
            get {
                return ResourceManager.GetString("notEnoughQ_check_dialog_question", resourceCulture);
            }
        }
        
        public static string num_relay_team_memberships_short {
            get {
                return ResourceManager.GetString("num_relay_team_memberships_short", resourceCulture);
            }
        }
        
        public static string num_single_multi_entries_short {
            get {
                return ResourceManager.GetString("num_single_multi_entries_short", resourceCulture);
            }
        }
        
        public static string oelv {
            get {
                return ResourceManager.GetString("oelv", resourceCulture);
            }
        }
        
        public static string official {
            get {
                return ResourceManager.GetString("official", resourceCulture);
            }
        }
        
        public static string official_communication {
            get {
                return ResourceManager.GetString("official_communication", resourceCulture);
            }
        }
        
        public static string official_communications {
            get {
                return ResourceManager.GetString("official_communications", resourceCulture);
            }
        }
        
        public static string official_set {
            get {
                return ResourceManager.GetString("official_set", resourceCulture);
            }
        }
        
        public static string official_timestamp {
            get {
                return ResourceManager.GetString("official_timestamp", resourceCulture);
            }
        }
        
        public static string official_timestamp_set {
            get {
                return ResourceManager.GetString("official_timestamp_set", resourceCulture);
            }
        }
        
        public static string official_timestamping {
            get {
                return ResourceManager.GetString("official_timestamping", resourceCulture);
            }
        }
        
        public static string ok {
            get {
                return ResourceManager.GetString("ok", resourceCulture);
            }
        }
        
        public static string onLapPassing {
            get {
                return ResourceManager.GetString("onLapPassing", resourceCulture);
            }
        }
        
        public static string online {
            get {
                return ResourceManager.GetString("online", resourceCulture);
            }
        }
        
        public static string online_record_db {
            get {
                return ResourceManager.GetString("online_record_db", resourceCulture);
            }
        }
        
        public static string online_record_db_pd2 {
            get {
                return ResourceManager.GetString("online_record_db_pd2", resourceCulture);
            }
        }
        
        public static string only_final_round {
            get {
                return ResourceManager.GetString("only_final_round", resourceCulture);
            }
        }
        
        public static string only_final_round_colon {
            get {
                return ResourceManager.GetString("only_final_round_colon", resourceCulture);
            }
        }
        
        public static string only_official {
            get {
                return ResourceManager.GetString("only_official", resourceCulture);
            }
        }
        
        public static string only_selected {
            get {
                return ResourceManager.GetString("only_selected", resourceCulture);
            }
        }
        
        public static string open {
            get {
                return ResourceManager.GetString("open", resourceCulture);
            }
        }
        
        public static string open_database {
            get {
                return ResourceManager.GetString("open_database", resourceCulture);
            }
        }
        
        public static string open_excel_file {
            get {
                return ResourceManager.GetString("open_excel_file", resourceCulture);
            }
        }
        
        public static string open_in_image_viewer {
            get {
                return ResourceManager.GetString("open_in_image_viewer", resourceCulture);
            }
        }
        
        public static string opendatabase {
            get {
                return ResourceManager.GetString("opendatabase", resourceCulture);
            }
        }
        
        public static string opening_database {
            get {
                return ResourceManager.GetString("opening_database", resourceCulture);
            }
        }
        
        public static string options {
            get {
                return ResourceManager.GetString("options", resourceCulture);
            }
        }
        
        public static string order {
            get {
                return ResourceManager.GetString("order", resourceCulture);
            }
        }
        
        public static string organisation {
            get {
                return ResourceManager.GetString("organisation", resourceCulture);
            }
        }
        
        public static string organisation_percent {
            get {
                return ResourceManager.GetString("organisation_percent", resourceCulture);
            }
        }
        
        public static string organization {
            get {
                return ResourceManager.GetString("organization", resourceCulture);
            }
        }
        
        public static string other_file {
            get {
                return ResourceManager.GetString("other_file", resourceCulture);
            }
        }
        
        public static string out_bound_rounds_change_caption {
            get {
                return ResourceManager.GetString("out_bound_rounds_change_caption", resourceCulture);
            }
        }
        
        public static string out_bound_rounds_change_text {
            get {
                return ResourceManager.GetString("out_bound_rounds_change_text", resourceCulture);
            }
        }
        
        public static string out_of_entryvalue {
            get {
                return ResourceManager.GetString("out_of_entryvalue", resourceCulture);
            }
        }
        
        public static string outflags {
            get {
                return ResourceManager.GetString("outflags", resourceCulture);
            }
        }
        
        public static string outof_entry_average {
            get {
                return ResourceManager.GetString("outof_entry_average", resourceCulture);
            }
        }
        
        public static string outof_entry_value {
            get {
                return ResourceManager.GetString("outof_entry_value", resourceCulture);
            }
        }
        
        public static string outof_heatgroup_average {
            get {
                return ResourceManager.GetString("outof_heatgroup_average", resourceCulture);
            }
        }
        
        public static string output {
            get {
                return ResourceManager.GetString("output", resourceCulture);
            }
        }
        
        public static string output_cis_record {
            get {
                return ResourceManager.GetString("output_cis_record", resourceCulture);
            }
        }
        
        public static string output_print_record {
            get {
                return ResourceManager.GetString("output_print_record", resourceCulture);
            }
        }
        
        public static string output_tv_record {
            get {
                return ResourceManager.GetString("output_tv_record", resourceCulture);
            }
        }
        
        public static string output_tv_timerecord {
            get {
                return ResourceManager.GetString("output_tv_timerecord", resourceCulture);
            }
        }
        
        public static string OutputFolderNotFoundException {
            get {
                return ResourceManager.GetString("OutputFolderNotFoundException", resourceCulture);
            }
        }
        
        public static string OutputFolderNotSetException {
            get {
                return ResourceManager.GetString("OutputFolderNotSetException", resourceCulture);
            }
        }
        
        public static string over_extreme_value {
            get {
                return ResourceManager.GetString("over_extreme_value", resourceCulture);
            }
        }
        
        public static string overridden_rank_not_unique {
            get {
                return ResourceManager.GetString("overridden_rank_not_unique", resourceCulture);
            }
        }
        
        public static string override_club_caption {
            get {
                return ResourceManager.GetString("override_club_caption", resourceCulture);
            }
        }
        
        public static string override_club_text {
            get {
                return ResourceManager.GetString("override_club_text", resourceCulture);
            }
        }
        
        public static string override_competitor_caption {
            get {
                return ResourceManager.GetString("override_competitor_caption", resourceCulture);
            }
        }
        
        public static string override_competitor_text {
            get {
                return ResourceManager.GetString("override_competitor_text", resourceCulture);
            }
        }
        
        public static string Override_Squad_Times_caption {
            get {
                return ResourceManager.GetString("Override_Squad_Times_caption", resourceCulture);
            }
        }
        
        public static string Override_Squad_Times_text {
            get {
                return ResourceManager.GetString("Override_Squad_Times_text", resourceCulture);
            }
        }
        
        public static string overwrite {
            get {
                return ResourceManager.GetString("overwrite", resourceCulture);
            }
        }
        
        public static string overwrite_runningtime_caption {
            get {
                return ResourceManager.GetString("overwrite_runningtime_caption", resourceCulture);
            }
        }
        
        public static string overwrite_runningtime_text {
            get {
                return ResourceManager.GetString("overwrite_runningtime_text", resourceCulture);
            }
        }
        
        public static string padding_left_colon {
            get {
                return ResourceManager.GetString("padding_left_colon", resourceCulture);
            }
        }
        
        public static string padding_top_colon {
            get {
                return ResourceManager.GetString("padding_top_colon", resourceCulture);
            }
        }
        
        public static string page {
            get {
                return ResourceManager.GetString("page", resourceCulture);
            }
        }
        
        public static string pagebreak {
            get {
                return ResourceManager.GetString("pagebreak", resourceCulture);
            }
        }
        
        public static string pagebreak_heats {
            get {
                return ResourceManager.GetString("pagebreak_heats", resourceCulture);
            }
        }
        
        public static string pagebreak_onclub {
            get {
                return ResourceManager.GetString("pagebreak_onclub", resourceCulture);
            }
        }
        
        public static string palmares {
            get {
                return ResourceManager.GetString("palmares", resourceCulture);
            }
        }
        
        public static string palmares_international {
            get {
                return ResourceManager.GetString("palmares_international", resourceCulture);
            }
        }
        
        public static string PalmaresEventType_MilleGruyere {
            get {
                return ResourceManager.GetString("PalmaresEventType_MilleGruyere", resourceCulture);
            }
        }
        
        public static string PalmaresEventType_RegionalChampionship {
            get {
                return ResourceManager.GetString("PalmaresEventType_RegionalChampionship", resourceCulture);
            }
        }
        
        public static string PalmaresEventType_SwissChampionship {
            get {
                return ResourceManager.GetString("PalmaresEventType_SwissChampionship", resourceCulture);
            }
        }
        
        public static string PalmaresEventType_SwissChampionshipIndoor {
            get {
                return ResourceManager.GetString("PalmaresEventType_SwissChampionshipIndoor", resourceCulture);
            }
        }
        
        public static string PalmaresEventType_UbsKidsCup {
            get {
                return ResourceManager.GetString("PalmaresEventType_UbsKidsCup", resourceCulture);
            }
        }
        
        public static string PalmaresEventType_VisanaSprint {
            get {
                return ResourceManager.GetString("PalmaresEventType_VisanaSprint", resourceCulture);
            }
        }
        
        public static string PalmaresInternationalOption_Long {
            get {
                return ResourceManager.GetString("PalmaresInternationalOption_Long", resourceCulture);
            }
        }
        
        public static string PalmaresInternationalOption_Nothing {
            get {
                return ResourceManager.GetString("PalmaresInternationalOption_Nothing", resourceCulture);
            }
        }
        
        public static string PalmaresInternationalOption_Short {
            get {
                return ResourceManager.GetString("PalmaresInternationalOption_Short", resourceCulture);
            }
        }
        
        public static string para_athletics {
            get {
                return ResourceManager.GetString("para_athletics", resourceCulture);
            }
        }
        
        public static string para_athletics_mode {
            get {
                return ResourceManager.GetString("para_athletics_mode", resourceCulture);
            }
        }
        
        public static string para_classification {
            get {
                return ResourceManager.GetString("para_classification", resourceCulture);
            }
        }
        
        public static string para_guide_runs_right {
            get {
                return ResourceManager.GetString("para_guide_runs_right", resourceCulture);
            }
        }
        
        public static string para_included_not_licensed {
            get {
                return ResourceManager.GetString("para_included_not_licensed", resourceCulture);
            }
        }
        
        public static string paraguide_firstname {
            get {
                return ResourceManager.GetString("paraguide_firstname", resourceCulture);
            }
        }

        public static string paraguide_lastname {
            get {
                return ResourceManager.GetString("paraguide_lastname", resourceCulture);
            }
        }
        
        public static string parameter {
            get {
                return ResourceManager.GetString("parameter", resourceCulture);
            }
        }
        
        public static string parameters {
            get {
                return ResourceManager.GetString("parameters", resourceCulture);
            }
        }
        
        public static string Parity {
            get {
                return ResourceManager.GetString("Parity", resourceCulture);
            }
        }
        
        public static string part_of {
            get {
                return ResourceManager.GetString("part_of", resourceCulture);
            }
        }
        
        public static string password {
            get {
                return ResourceManager.GetString("password", resourceCulture);
            }
        }
        
        public static string password_colon {
            get {
                return ResourceManager.GetString("password_colon", resourceCulture);
            }
        }
        
        public static string past {
            get {
                return ResourceManager.GetString("past", resourceCulture);
            }
        }
        
        public static string pay_and_print {
            get {
                return ResourceManager.GetString("pay_and_print", resourceCulture);
            }
        }
        
        public static string pay_only {
            get {
                return ResourceManager.GetString("pay_only", resourceCulture);
            }
        }
        
        public static string paymentManagement {
            get {
                return ResourceManager.GetString("paymentManagement", resourceCulture);
            }
        }
        
        public static string pb {
            get {
                return ResourceManager.GetString("pb", resourceCulture);
            }
        }
        
        public static string perflistinfos {
            get {
                return ResourceManager.GetString("perflistinfos", resourceCulture);
            }
        }
        
        public static string performance_entries {
            get {
                return ResourceManager.GetString("performance_entries", resourceCulture);
            }
        }
        
        public static string performancelist {
            get {
                return ResourceManager.GetString("performancelist", resourceCulture);
            }
        }

        public static string PerformancelistCategory_Active {
            get {
                return ResourceManager.GetString("PerformancelistCategory_Active", resourceCulture);
            }
        }

        public static string PerformancelistCategory_Masters {
            get {
                return ResourceManager.GetString("PerformancelistCategory_Masters", resourceCulture);
            }
        }

        public static string PerformancelistCategory_Open {
            get {
                return ResourceManager.GetString("PerformancelistCategory_Open", resourceCulture);
            }
        }

        public static string PerformancelistCategory_Upcoming {
            get {
                return ResourceManager.GetString("PerformancelistCategory_Upcoming", resourceCulture);
            }
        }
        
        public static string PerformancelistType_Endless {
            get {
                return ResourceManager.GetString("PerformancelistType_Endless", resourceCulture);
            }
        }
        
        public static string PerformancelistType_Performance {
            get {
                return ResourceManager.GetString("PerformancelistType_Performance", resourceCulture);
            }
        }
        
        public static string PerformancelistType_Records {
            get {
                return ResourceManager.GetString("PerformancelistType_Records", resourceCulture);
            }
        }
        
        public static string performancemode {
            get {
                return ResourceManager.GetString("performancemode", resourceCulture);
            }
        }
        
        public static string performances {
            get {
                return ResourceManager.GetString("performances", resourceCulture);
            }
        }
        
        public static string personal_best_short {
            get {
                return ResourceManager.GetString("personal_best_short", resourceCulture);
            }
        }
        
        public static string PhotoFinishImage {
            get {
                return ResourceManager.GetString("PhotoFinishImage", resourceCulture);
            }
        }
        
        public static string PhotoFinishImage_DestinationFolderError {
            get {
                return ResourceManager.GetString("PhotoFinishImage_DestinationFolderError", resourceCulture);
            }
        }
        
        public static string PhotoFinishImage_FolderError {
            get {
                return ResourceManager.GetString("PhotoFinishImage_FolderError", resourceCulture);
            }
        }
        
        public static string PhotoFinishImage_ImageFileError {
            get {
                return ResourceManager.GetString("PhotoFinishImage_ImageFileError", resourceCulture);
            }
        }
        
        public static string PhotoFinishImage_short {
            get {
                return ResourceManager.GetString("PhotoFinishImage_short", resourceCulture);
            }
        }
        
        public static string PhotoFinishImages {
            get {
                return ResourceManager.GetString("PhotoFinishImages", resourceCulture);
            }
        }
        
        public static string PhotoFinishImagesFolderPath {
            get {
                return ResourceManager.GetString("PhotoFinishImagesFolderPath", resourceCulture);
            }
        }
        
        public static string PhotoFinishImageToHeat {
            get {
                return ResourceManager.GetString("PhotoFinishImageToHeat", resourceCulture);
            }
        }
        
        public static string picture {
            get {
                return ResourceManager.GetString("picture", resourceCulture);
            }
        }
        
        public static string picture_error {
            get {
                return ResourceManager.GetString("picture_error", resourceCulture);
            }
        }
        
        public static string picture_error_file {
            get {
                return ResourceManager.GetString("picture_error_file", resourceCulture);
            }
        }
        
        public static string picture_unable_to_serialize {
            get {
                return ResourceManager.GetString("picture_unable_to_serialize", resourceCulture);
            }
        }
        
        public static string ping_colon {
            get {
                return ResourceManager.GetString("ping_colon", resourceCulture);
            }
        }
        
        public static string pivot_schedule {
            get {
                return ResourceManager.GetString("pivot_schedule", resourceCulture);
            }
        }
        
        public static string planned_start_time {
            get {
                return ResourceManager.GetString("planned_start_time", resourceCulture);
            }
        }
    }
}
