namespace norririo.resources {
    public partial class ui {
        
        public static string weather_humidity {
            get {
                return ResourceManager.GetString("weather_humidity", resourceCulture);
            }
        }
        
        public static string weather_temperature {
            get {
                return ResourceManager.GetString("weather_temperature", resourceCulture);
            }
        }
        
        public static string weather_windDirection {
            get {
                return ResourceManager.GetString("weather_windDirection", resourceCulture);
            }
        }
        
        public static string weather_windSpeed {
            get {
                return ResourceManager.GetString("weather_windSpeed", resourceCulture);
            }
        }
        
        public static string web_colon {
            get {
                return ResourceManager.GetString("web_colon", resourceCulture);
            }
        }
        
        public static string website {
            get {
                return ResourceManager.GetString("website", resourceCulture);
            }
        }
        
        public static string brivato {
            get {
                return ResourceManager.GetString("brivato", resourceCulture);
            }
        }
        
        public static string brivato_activate {
            get {
                return ResourceManager.GetString("brivato_activate", resourceCulture);
            }
        }
        
        public static string brivato_delete_server_data {
            get {
                return ResourceManager.GetString("brivato_delete_server_data", resourceCulture);
            }
        }
        
        public static string brivato_disconnected {
            get {
                return ResourceManager.GetString("brivato_disconnected", resourceCulture);
            }
        }
        
        public static string brivato_download_from_server {
            get {
                return ResourceManager.GetString("brivato_download_from_server", resourceCulture);
            }
        }
        
        public static string brivato_enable_automatic_sync {
            get {
                return ResourceManager.GetString("brivato_enable_automatic_sync", resourceCulture);
            }
        }
        
        public static string brivato_filter_relevant {
            get {
                return ResourceManager.GetString("brivato_filter_relevant", resourceCulture);
            }
        }
        
        public static string brivato_header {
            get {
                return ResourceManager.GetString("brivato_header", resourceCulture);
            }
        }
        
        public static string brivato_help_request_no_event {
            get {
                return ResourceManager.GetString("brivato_help_request_no_event", resourceCulture);
            }
        }
        
        public static string brivato_help_request_with_event {
            get {
                return ResourceManager.GetString("brivato_help_request_with_event", resourceCulture);
            }
        }
        
        public static string brivato_last_download {
            get {
                return ResourceManager.GetString("brivato_last_download", resourceCulture);
            }
        }
        
        public static string brivato_last_upload {
            get {
                return ResourceManager.GetString("brivato_last_upload", resourceCulture);
            }
        }
        
        public static string brivato_live_result_transfer {
            get {
                return ResourceManager.GetString("brivato_live_result_transfer", resourceCulture);
            }
        }
        
        public static string brivato_live_transfer_warning_caption {
            get {
                return ResourceManager.GetString("brivato_live_transfer_warning_caption", resourceCulture);
            }
        }
        
        public static string brivato_live_transfer_warning_text {
            get {
                return ResourceManager.GetString("brivato_live_transfer_warning_text", resourceCulture);
            }
        }
        
        public static string brivato_local_state {
            get {
                return ResourceManager.GetString("brivato_local_state", resourceCulture);
            }
        }
        
        public static string brivato_log {
            get {
                return ResourceManager.GetString("brivato_log", resourceCulture);
            }
        }
        
        public static string brivato_message_for_operator {
            get {
                return ResourceManager.GetString("brivato_message_for_operator", resourceCulture);
            }
        }
        
        public static string brivato_msg_not_connected {
            get {
                return ResourceManager.GetString("brivato_msg_not_connected", resourceCulture);
            }
        }
        
        public static string brivato_qr_code {
            get {
                return ResourceManager.GetString("brivato_qr_code", resourceCulture);
            }
        }
        
        public static string brivato_request_remote_heat_infos {
            get {
                return ResourceManager.GetString("brivato_request_remote_heat_infos", resourceCulture);
            }
        }
        
        public static string brivato_reset_cursors {
            get {
                return ResourceManager.GetString("brivato_reset_cursors", resourceCulture);
            }
        }
        
        public static string brivato_send_all_heats {
            get {
                return ResourceManager.GetString("brivato_send_all_heats", resourceCulture);
            }
        }
        
        public static string brivato_send_competition {
            get {
                return ResourceManager.GetString("brivato_send_competition", resourceCulture);
            }
        }
        
        public static string brivato_send_hg_operator_message {
            get {
                return ResourceManager.GetString("brivato_send_hg_operator_message", resourceCulture);
            }
        }
        
        public static string brivato_send_message {
            get {
                return ResourceManager.GetString("brivato_send_message", resourceCulture);
            }
        }
        
        public static string brivato_send_operator_message {
            get {
                return ResourceManager.GetString("brivato_send_operator_message", resourceCulture);
            }
        }
        
        public static string brivato_send_operator_message_promt {
            get {
                return ResourceManager.GetString("brivato_send_operator_message_promt", resourceCulture);
            }
        }
        
        public static string brivato_server_reset_done {
            get {
                return ResourceManager.GetString("brivato_server_reset_done", resourceCulture);
            }
        }
        
        public static string brivato_server_reset_error {
            get {
                return ResourceManager.GetString("brivato_server_reset_error", resourceCulture);
            }
        }
        
        public static string brivato_server_reset_warning_caption {
            get {
                return ResourceManager.GetString("brivato_server_reset_warning_caption", resourceCulture);
            }
        }
        
        public static string brivato_server_reset_warning_text {
            get {
                return ResourceManager.GetString("brivato_server_reset_warning_text", resourceCulture);
            }
        }
        
        public static string brivato_server_state {
            get {
                return ResourceManager.GetString("brivato_server_state", resourceCulture);
            }
        }
        
        public static string brivato_set_state_inProgress {
            get {
                return ResourceManager.GetString("brivato_set_state_inProgress", resourceCulture);
            }
        }
        
        public static string brivato_status_colon {
            get {
                return ResourceManager.GetString("brivato_status_colon", resourceCulture);
            }
        }
        
        public static string brivato_timeshift_warning {
            get {
                return ResourceManager.GetString("brivato_timeshift_warning", resourceCulture);
            }
        }
        
        public static string brivato_upload_to_server {
            get {
                return ResourceManager.GetString("brivato_upload_to_server", resourceCulture);
            }
        }
        
        public static string brivato2 {
            get {
                return ResourceManager.GetString("brivato2", resourceCulture);
            }
        }
        
        public static string brivato2_header {
            get {
                return ResourceManager.GetString("brivato2_header", resourceCulture);
            }
        }
        
        public static string BrivaTo2ConnectionState_Connected {
            get {
                return ResourceManager.GetString("BrivaTo2ConnectionState_Connected", resourceCulture);
            }
        }
        
        public static string BrivaTo2ConnectionState_Connecting {
            get {
                return ResourceManager.GetString("BrivaTo2ConnectionState_Connecting", resourceCulture);
            }
        }
        
        public static string BrivaTo2ConnectionState_Disconnected {
            get {
                return ResourceManager.GetString("BrivaTo2ConnectionState_Disconnected", resourceCulture);
            }
        }
        
        public static string BrivaTo2ConnectionState_None {
            get {
                return ResourceManager.GetString("BrivaTo2ConnectionState_None", resourceCulture);
            }
        }
        
        public static string BrivaTo2ConnectionState_Reconnecting {
            get {
                return ResourceManager.GetString("BrivaTo2ConnectionState_Reconnecting", resourceCulture);
            }
        }
        
        public static string weight_g {
            get {
                return ResourceManager.GetString("weight_g", resourceCulture);
            }
        }
        
        public static string width {
            get {
                return ResourceManager.GetString("width", resourceCulture);
            }
        }
        
        public static string width_mm_colon {
            get {
                return ResourceManager.GetString("width_mm_colon", resourceCulture);
            }
        }
        
        public static string wiki {
            get {
                return ResourceManager.GetString("wiki", resourceCulture);
            }
        }
        
        public static string Wildcard {
            get {
                return ResourceManager.GetString("Wildcard", resourceCulture);
            }
        }
        
        public static string WildcardWarningTooltip {
            get {
                return ResourceManager.GetString("WildcardWarningTooltip", resourceCulture);
            }
        }
        
        public static string wind {
            get {
                return ResourceManager.GetString("wind", resourceCulture);
            }
        }
        
        public static string wind_5s {
            get {
                return ResourceManager.GetString("wind_5s", resourceCulture);
            }
        }
        
        public static string wind_log {
            get {
                return ResourceManager.GetString("wind_log", resourceCulture);
            }
        }
        
        public static string wind_missing {
            get {
                return ResourceManager.GetString("wind_missing", resourceCulture);
            }
        }
        
        public static string wind_missing_single {
            get {
                return ResourceManager.GetString("wind_missing_single", resourceCulture);
            }
        }
        
        public static string wind_missing_tech {
            get {
                return ResourceManager.GetString("wind_missing_tech", resourceCulture);
            }
        }
        
        public static string wind_missing_tech_single {
            get {
                return ResourceManager.GetString("wind_missing_tech_single", resourceCulture);
            }
        }
        
        public static string wind_start_measurement {
            get {
                return ResourceManager.GetString("wind_start_measurement", resourceCulture);
            }
        }
        
        public static string wind_use_remote_control {
            get {
                return ResourceManager.GetString("wind_use_remote_control", resourceCulture);
            }
        }
        
        public static string winddefinition_message_text {
            get {
                return ResourceManager.GetString("winddefinition_message_text", resourceCulture);
            }
        }
        
        public static string winddefinition_message_title {
            get {
                return ResourceManager.GetString("winddefinition_message_title", resourceCulture);
            }
        }
        
        public static string windmeasurement_jump {
            get {
                return ResourceManager.GetString("windmeasurement_jump", resourceCulture);
            }
        }
        
        public static string windmeasurement_run {
            get {
                return ResourceManager.GetString("windmeasurement_run", resourceCulture);
            }
        }
        
        public static string WindPerformance_Performance {
            get {
                return ResourceManager.GetString("WindPerformance_Performance", resourceCulture);
            }
        }
        
        public static string WindPerformance_Wind {
            get {
                return ResourceManager.GetString("WindPerformance_Wind", resourceCulture);
            }
        }
        
        public static string with_transponder {
            get {
                return ResourceManager.GetString("with_transponder", resourceCulture);
            }
        }
        
        public static string without_code {
            get {
                return ResourceManager.GetString("without_code", resourceCulture);
            }
        }
        
        public static string without_nation {
            get {
                return ResourceManager.GetString("without_nation", resourceCulture);
            }
        }
        
        public static string withoutDetails {
            get {
                return ResourceManager.GetString("withoutDetails", resourceCulture);
            }
        }
        
        public static string wizard {
            get {
                return ResourceManager.GetString("wizard", resourceCulture);
            }
        }
        
        public static string wizard_all_events_generated {
            get {
                return ResourceManager.GetString("wizard_all_events_generated", resourceCulture);
            }
        }
        
        public static string wizard_create_new_database {
            get {
                return ResourceManager.GetString("wizard_create_new_database", resourceCulture);
            }
        }
        
        public static string wizard_doublecreate_warning {
            get {
                return ResourceManager.GetString("wizard_doublecreate_warning", resourceCulture);
            }
        }
        
        public static string wizard_finalstep_info {
            get {
                return ResourceManager.GetString("wizard_finalstep_info", resourceCulture);
            }
        }
        
        public static string wizard_generate_database_caption {
            get {
                return ResourceManager.GetString("wizard_generate_database_caption", resourceCulture);
            }
        }
        
        public static string wizard_generate_database_text {
            get {
                return ResourceManager.GetString("wizard_generate_database_text", resourceCulture);
            }
        }
        
        public static string WizardEventType_MultiEvent {
            get {
                return ResourceManager.GetString("WizardEventType_MultiEvent", resourceCulture);
            }
        }
        
        public static string WizardEventType_SingleEvent {
            get {
                return ResourceManager.GetString("WizardEventType_SingleEvent", resourceCulture);
            }
        }
        
        public static string WizardEventType_TeamEvent {
            get {
                return ResourceManager.GetString("WizardEventType_TeamEvent", resourceCulture);
            }
        }
        
        public static string world_online_record_db {
            get {
                return ResourceManager.GetString("world_online_record_db", resourceCulture);
            }
        }
        
        public static string world_ranking_competition {
            get {
                return ResourceManager.GetString("world_ranking_competition", resourceCulture);
            }
        }
        
        public static string wrc_short {
            get {
                return ResourceManager.GetString("wrc_short", resourceCulture);
            }
        }
        
        public static string write_actions_logfile {
            get {
                return ResourceManager.GetString("write_actions_logfile", resourceCulture);
            }
        }
        
        public static string write_timing {
            get {
                return ResourceManager.GetString("write_timing", resourceCulture);
            }
        }
        
        public static string write_timing_tooltip {
            get {
                return ResourceManager.GetString("write_timing_tooltip", resourceCulture);
            }
        }
        
        public static string write_to_globals {
            get {
                return ResourceManager.GetString("write_to_globals", resourceCulture);
            }
        }
        
        public static string write_verilynx {
            get {
                return ResourceManager.GetString("write_verilynx", resourceCulture);
            }
        }
        
        public static string wrong_age_range {
            get {
                return ResourceManager.GetString("wrong_age_range", resourceCulture);
            }
        }
        
        public static string wrong_credentials {
            get {
                return ResourceManager.GetString("wrong_credentials", resourceCulture);
            }
        }
        
        public static string x_left {
            get {
                return ResourceManager.GetString("x_left", resourceCulture);
            }
        }
        
        public static string y_top {
            get {
                return ResourceManager.GetString("y_top", resourceCulture);
            }
        }
        
        public static string year {
            get {
                return ResourceManager.GetString("year", resourceCulture);
            }
        }
        
        public static string yellowcard {
            get {
                return ResourceManager.GetString("yellowcard", resourceCulture);
            }
        }
        
        public static string yob {
            get {
                return ResourceManager.GetString("yob", resourceCulture);
            }
        }
        
        public static string yob_short {
            get {
                return ResourceManager.GetString("yob_short", resourceCulture);
            }
        }
        
        public static string zindex {
            get {
                return ResourceManager.GetString("zindex", resourceCulture);
            }
        }
        
        public static string zip_town {
            get {
                return ResourceManager.GetString("zip_town", resourceCulture);
            }
        }
        
        public static string zoom {
            get {
                return ResourceManager.GetString("zoom", resourceCulture);
            }
        }
    }
}
