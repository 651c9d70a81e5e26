namespace norririo.resources {
    public partial class ui {
        
        public static string formula {
            get {
                return ResourceManager.GetString("formula", resourceCulture);
            }
        }
        
        public static string formula_colon {
            get {
                return ResourceManager.GetString("formula_colon", resourceCulture);
            }
        }
        
        public static string fotofinish {
            get {
                return ResourceManager.GetString("fotofinish", resourceCulture);
            }
        }
        
        public static string fotofinish_may_already_be_imported {
            get {
                return ResourceManager.GetString("fotofinish_may_already_be_imported", resourceCulture);
            }
        }
        
        public static string FotofinishSubmissionType_ByBib {
            get {
                return ResourceManager.GetString("FotofinishSubmissionType_ByBib", resourceCulture);
            }
        }
        
        public static string FotofinishSubmissionType_ByLane {
            get {
                return ResourceManager.GetString("FotofinishSubmissionType_ByLane", resourceCulture);
            }
        }
        
        public static string free_innerside {
            get {
                return ResourceManager.GetString("free_innerside", resourceCulture);
            }
        }
        
        public static string freeEval {
            get {
                return ResourceManager.GetString("freeEval", resourceCulture);
            }
        }
        
        public static string freetext {
            get {
                return ResourceManager.GetString("freetext", resourceCulture);
            }
        }
        
        public static string from {
            get {
                return ResourceManager.GetString("from", resourceCulture);
            }
        }
        
        public static string from_age {
            get {
                return ResourceManager.GetString("from_age", resourceCulture);
            }
        }
        
        public static string from_year {
            get {
                return ResourceManager.GetString("from_year", resourceCulture);
            }
        }
        
        public static string gant_schedule {
            get {
                return ResourceManager.GetString("gant_schedule", resourceCulture);
            }
        }
        
        public static string gender {
            get {
                return ResourceManager.GetString("gender", resourceCulture);
            }
        }
        
        public static string gender_colon {
            get {
                return ResourceManager.GetString("gender_colon", resourceCulture);
            }
        }
        
        public static string Gender_Female {
            get {
                return ResourceManager.GetString("Gender_Female", resourceCulture);
            }
        }
        
        public static string Gender_Female_short {
            get {
                return ResourceManager.GetString("Gender_Female_short", resourceCulture);
            }
        }
        
        public static string Gender_Male {
            get {
                return ResourceManager.GetString("Gender_Male", resourceCulture);
            }
        }
        
        public static string Gender_Male_short {
            get {
                return ResourceManager.GetString("Gender_Male_short", resourceCulture);
            }
        }
        
        public static string Gender_Mixed {
            get {
                return ResourceManager.GetString("Gender_Mixed", resourceCulture);
            }
        }
        
        public static string Gender_Mixed_short {
            get {
                return ResourceManager.GetString("Gender_Mixed_short", resourceCulture);
            }
        }
        
        public static string general_settings {
            get {
                return ResourceManager.GetString("general_settings", resourceCulture);
            }
        }
        
        public static string generate_relays_in_team_events_count {
            get {
                return ResourceManager.GetString("generate_relays_in_team_events_count", resourceCulture);
            }
        }
        
        public static string generate_trackers {
            get {
                return ResourceManager.GetString("generate_trackers", resourceCulture);
            }
        }
        
        public static string generate_ukc_prompt {
            get {
                return ResourceManager.GetString("generate_ukc_prompt", resourceCulture);
            }
        }
        
        public static string generate_ukc_title {
            get {
                return ResourceManager.GetString("generate_ukc_title", resourceCulture);
            }
        }
        
        public static string generate_XML_Out {
            get {
                return ResourceManager.GetString("generate_XML_Out", resourceCulture);
            }
        }
        
        public static string generateMultiEvents {
            get {
                return ResourceManager.GetString("generateMultiEvents", resourceCulture);
            }
        }
        
        public static string generic_ladv_error {
            get {
                return ResourceManager.GetString("generic_ladv_error", resourceCulture);
            }
        }
        
        public static string generic_lanes {
            get {
                return ResourceManager.GetString("generic_lanes", resourceCulture);
            }
        }
        
        public static string generic_remove_a_from_b {
            get {
                return ResourceManager.GetString("generic_remove_a_from_b", resourceCulture);
            }
        }
        
        public static string german_competition_category {
            get {
                return ResourceManager.GetString("german_competition_category", resourceCulture);
            }
        }
        
        public static string get_lap_link {
            get {
                return ResourceManager.GetString("get_lap_link", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_Core {
            get {
                return ResourceManager.GetString("GlobalLogLevel_Core", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_Critical {
            get {
                return ResourceManager.GetString("GlobalLogLevel_Critical", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_ImportantNotification {
            get {
                return ResourceManager.GetString("GlobalLogLevel_ImportantNotification", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_ImportError {
            get {
                return ResourceManager.GetString("GlobalLogLevel_ImportError", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_ImportInformation {
            get {
                return ResourceManager.GetString("GlobalLogLevel_ImportInformation", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_LapUpload {
            get {
                return ResourceManager.GetString("GlobalLogLevel_LapUpload", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_LapUploadError {
            get {
                return ResourceManager.GetString("GlobalLogLevel_LapUploadError", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_Network {
            get {
                return ResourceManager.GetString("GlobalLogLevel_Network", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_Serial {
            get {
                return ResourceManager.GetString("GlobalLogLevel_Serial", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_BrivaTo {
            get {
                return ResourceManager.GetString("GlobalLogLevel_BrivaTo", resourceCulture);
            }
        }
        
        public static string GlobalLogLevel_BrivaToError {
            get {
                return ResourceManager.GetString("GlobalLogLevel_BrivaToError", resourceCulture);
            }
        }
        
        public static string gms_eventcode {
            get {
                return ResourceManager.GetString("gms_eventcode", resourceCulture);
            }
        }
        
        public static string graphical_elements {
            get {
                return ResourceManager.GetString("graphical_elements", resourceCulture);
            }
        }
        
        public static string graphicalEditor_no_design {
            get {
                return ResourceManager.GetString("graphicalEditor_no_design", resourceCulture);
            }
        }
        
        public static string group {
            get {
                return ResourceManager.GetString("group", resourceCulture);
            }
        }
        
        public static string group_is_merged_overlay {
            get {
                return ResourceManager.GetString("group_is_merged_overlay", resourceCulture);
            }
        }
        
        public static string guide {
            get {
                return ResourceManager.GetString("guide", resourceCulture);
            }
        }
        
        public static string guide_short {
            get {
                return ResourceManager.GetString("guide_short", resourceCulture);
            }
        }
        
        public static string guide2 {
            get {
                return ResourceManager.GetString("guide2", resourceCulture);
            }
        }
        
        public static string GuiLoader_CamEntry {
            get {
                return ResourceManager.GetString("GuiLoader_CamEntry", resourceCulture);
            }
        }
        
        public static string GuiLoader_Certificate {
            get {
                return ResourceManager.GetString("GuiLoader_Certificate", resourceCulture);
            }
        }
        
        public static string GuiLoader_Clubs {
            get {
                return ResourceManager.GetString("GuiLoader_Clubs", resourceCulture);
            }
        }
        
        public static string GuiLoader_CompetitionSettings {
            get {
                return ResourceManager.GetString("GuiLoader_CompetitionSettings", resourceCulture);
            }
        }
        
        public static string GuiLoader_CompetitionSetup {
            get {
                return ResourceManager.GetString("GuiLoader_CompetitionSetup", resourceCulture);
            }
        }
        
        public static string GuiLoader_DefinitionsDownload {
            get {
                return ResourceManager.GetString("GuiLoader_DefinitionsDownload", resourceCulture);
            }
        }
        
        public static string GuiLoader_Entries {
            get {
                return ResourceManager.GetString("GuiLoader_Entries", resourceCulture);
            }
        }
        
        public static string GuiLoader_Execution {
            get {
                return ResourceManager.GetString("GuiLoader_Execution", resourceCulture);
            }
        }
        
        public static string GuiLoader_Fees {
            get {
                return ResourceManager.GetString("GuiLoader_Fees", resourceCulture);
            }
        }
        
        public static string GuiLoader_FileNepen {
            get {
                return ResourceManager.GetString("GuiLoader_FileNepen", resourceCulture);
            }
        }
        
        public static string GuiLoader_Finished {
            get {
                return ResourceManager.GetString("GuiLoader_Finished", resourceCulture);
            }
        }
        
        public static string GuiLoader_Importer {
            get {
                return ResourceManager.GetString("GuiLoader_Importer", resourceCulture);
            }
        }
        
        public static string GuiLoader_Ladv {
            get {
                return ResourceManager.GetString("GuiLoader_Ladv", resourceCulture);
            }
        }
        
        public static string GuiLoader_BradaTro {
            get {
                return ResourceManager.GetString("GuiLoader_BradaTro", resourceCulture);
            }
        }
        
        public static string GuiLoader_Licensing {
            get {
                return ResourceManager.GetString("GuiLoader_Licensing", resourceCulture);
            }
        }
        
        public static string GuiLoader_Liveserver {
            get {
                return ResourceManager.GetString("GuiLoader_Liveserver", resourceCulture);
            }
        }
        
        public static string GuiLoader_PrintDispatcher {
            get {
                return ResourceManager.GetString("GuiLoader_PrintDispatcher", resourceCulture);
            }
        }
        
        public static string GuiLoader_Printing {
            get {
                return ResourceManager.GetString("GuiLoader_Printing", resourceCulture);
            }
        }
        
        public static string GuiLoader_Records {
            get {
                return ResourceManager.GetString("GuiLoader_Records", resourceCulture);
            }
        }
        
        public static string GuiLoader_RegCards {
            get {
                return ResourceManager.GetString("GuiLoader_RegCards", resourceCulture);
            }
        }
        
        public static string GuiLoader_Schedule {
            get {
                return ResourceManager.GetString("GuiLoader_Schedule", resourceCulture);
            }
        }
        
        public static string GuiLoader_Settings {
            get {
                return ResourceManager.GetString("GuiLoader_Settings", resourceCulture);
            }
        }
        
        public static string GuiLoader_SplitAndMerge {
            get {
                return ResourceManager.GetString("GuiLoader_SplitAndMerge", resourceCulture);
            }
        }
        
        public static string GuiLoader_Squads {
            get {
                return ResourceManager.GetString("GuiLoader_Squads", resourceCulture);
            }
        }
        
        public static string GuiLoader_Startlists {
            get {
                return ResourceManager.GetString("GuiLoader_Startlists", resourceCulture);
            }
        }
        
        public static string GuiLoader_Startnumbers {
            get {
                return ResourceManager.GetString("GuiLoader_Startnumbers", resourceCulture);
            }
        }
        
        public static string GuiLoader_Templates {
            get {
                return ResourceManager.GetString("GuiLoader_Templates", resourceCulture);
            }
        }
        
        public static string GuiLoader_Brivato {
            get {
                return ResourceManager.GetString("GuiLoader_Brivato", resourceCulture);
            }
        }
        
        public static string GuiLoader_Wizard {
            get {
                return ResourceManager.GetString("GuiLoader_Wizard", resourceCulture);
            }
        }
        
        public static string hall_roundlane {
            get {
                return ResourceManager.GetString("hall_roundlane", resourceCulture);
            }
        }
        
        public static string handshake {
            get {
                return ResourceManager.GetString("handshake", resourceCulture);
            }
        }
        
        public static string handtime {
            get {
                return ResourceManager.GetString("handtime", resourceCulture);
            }
        }
        
        public static string has_multi_single {
            get {
                return ResourceManager.GetString("has_multi_single", resourceCulture);
            }
        }
        
        public static string head_multi {
            get {
                return ResourceManager.GetString("head_multi", resourceCulture);
            }
        }
        
        public static string head_of_competition {
            get {
                return ResourceManager.GetString("head_of_competition", resourceCulture);
            }
        }
        
        public static string head_of_organisation {
            get {
                return ResourceManager.GetString("head_of_organisation", resourceCulture);
            }
        }
        
        public static string header {
            get {
                return ResourceManager.GetString("header", resourceCulture);
            }
        }
        
        public static string heat {
            get {
                return ResourceManager.GetString("heat", resourceCulture);
            }
        }
        
        public static string heat_order_colon {
            get {
                return ResourceManager.GetString("heat_order_colon", resourceCulture);
            }
        }
        
        public static string heatgroup {
            get {
                return ResourceManager.GetString("heatgroup", resourceCulture);
            }
        }
        
        public static string HeatgroupState_Finished {
            get {
                return ResourceManager.GetString("HeatgroupState_Finished", resourceCulture);
            }
        }
        
        public static string HeatgroupState_HeatSet {
            get {
                return ResourceManager.GetString("HeatgroupState_HeatSet", resourceCulture);
            }
        }
        
        public static string HeatgroupState_InProgress {
            get {
                return ResourceManager.GetString("HeatgroupState_InProgress", resourceCulture);
            }
        }
        
        public static string HeatgroupState_StartlistOfficial {
            get {
                return ResourceManager.GetString("HeatgroupState_StartlistOfficial", resourceCulture);
            }
        }
        
        public static string heatgroupstatus {
            get {
                return ResourceManager.GetString("heatgroupstatus", resourceCulture);
            }
        }
        
        public static string HeatOrder_BestFirst {
            get {
                return ResourceManager.GetString("HeatOrder_BestFirst", resourceCulture);
            }
        }
        
        public static string HeatOrder_BestLast {
            get {
                return ResourceManager.GetString("HeatOrder_BestLast", resourceCulture);
            }
        }
        
        public static string HeatOrder_Random {
            get {
                return ResourceManager.GetString("HeatOrder_Random", resourceCulture);
            }
        }
        
        public static string HeatSplit_Automatic {
            get {
                return ResourceManager.GetString("HeatSplit_Automatic", resourceCulture);
            }
        }
        
        public static string HeatSplit_NoSplit {
            get {
                return ResourceManager.GetString("HeatSplit_NoSplit", resourceCulture);
            }
        }
        
        public static string HeatSplit_Split {
            get {
                return ResourceManager.GetString("HeatSplit_Split", resourceCulture);
            }
        }
        
        public static string HeatSplit_Tooltip {
            get {
                return ResourceManager.GetString("HeatSplit_Tooltip", resourceCulture);
            }
        }
        
        public static string height {
            get {
                return ResourceManager.GetString("height", resourceCulture);
            }
        }
        
        public static string height_add {
            get {
                return ResourceManager.GetString("height_add", resourceCulture);
            }
        }
        
        public static string height_delete {
            get {
                return ResourceManager.GetString("height_delete", resourceCulture);
            }
        }
        
        public static string height_delete_has_input {
            get {
                return ResourceManager.GetString("height_delete_has_input", resourceCulture);
            }
        }
        
        public static string height_endheight_lower_startheight {
            get {
                return ResourceManager.GetString("height_endheight_lower_startheight", resourceCulture);
            }
        }
        
        public static string height_existing_abort {
            get {
                return ResourceManager.GetString("height_existing_abort", resourceCulture);
            }
        }
        
        public static string height_existing_insert_as_jumpOff {
            get {
                return ResourceManager.GetString("height_existing_insert_as_jumpOff", resourceCulture);
            }
        }
        
        public static string height_interval_zero_error {
            get {
                return ResourceManager.GetString("height_interval_zero_error", resourceCulture);
            }
        }
        
        public static string height_last_isjumpoff_insert_as_jumpOff {
            get {
                return ResourceManager.GetString("height_last_isjumpoff_insert_as_jumpOff", resourceCulture);
            }
        }
        
        public static string height_lower_as_existing_insert_as_jumpOff {
            get {
                return ResourceManager.GetString("height_lower_as_existing_insert_as_jumpOff", resourceCulture);
            }
        }
        
        public static string height_mm {
            get {
                return ResourceManager.GetString("height_mm", resourceCulture);
            }
        }
        
        public static string height_mm_colon {
            get {
                return ResourceManager.GetString("height_mm_colon", resourceCulture);
            }
        }
        
        public static string height_no_valid_value {
            get {
                return ResourceManager.GetString("height_no_valid_value", resourceCulture);
            }
        }
        
        public static string height_prarameter_missing {
            get {
                return ResourceManager.GetString("height_prarameter_missing", resourceCulture);
            }
        }
        
        public static string height_short {
            get {
                return ResourceManager.GetString("height_short", resourceCulture);
            }
        }
        
        public static string heightCorrection {
            get {
                return ResourceManager.GetString("heightCorrection", resourceCulture);
            }
        }
        
        public static string HeightCorrectionType_DeviceHeight {
            get {
                return ResourceManager.GetString("HeightCorrectionType_DeviceHeight", resourceCulture);
            }
        }
        
        public static string HeightCorrectionType_None {
            get {
                return ResourceManager.GetString("HeightCorrectionType_None", resourceCulture);
            }
        }
        
        public static string HeightCorrectionType_VerticalAngle {
            get {
                return ResourceManager.GetString("HeightCorrectionType_VerticalAngle", resourceCulture);
            }
        }
        
        public static string heightProgression {
            get {
                return ResourceManager.GetString("heightProgression", resourceCulture);
            }
        }
        
        public static string heights {
            get {
                return ResourceManager.GetString("heights", resourceCulture);
            }
        }
        
        public static string heights_no_group_found {
            get {
                return ResourceManager.GetString("heights_no_group_found", resourceCulture);
            }
        }
        
        public static string heightweight {
            get {
                return ResourceManager.GetString("heightweight", resourceCulture);
            }
        }
        
        public static string help {
            get {
                return ResourceManager.GetString("help", resourceCulture);
            }
        }
        
        public static string help_and_index {
            get {
                return ResourceManager.GetString("help_and_index", resourceCulture);
            }
        }
        
        public static string helprequest_optionalmessage {
            get {
                return ResourceManager.GetString("helprequest_optionalmessage", resourceCulture);
            }
        }
        
        public static string hide_scratches {
            get {
                return ResourceManager.GetString("hide_scratches", resourceCulture);
            }
        }
        
        public static string hideStatus {
            get {
                return ResourceManager.GetString("hideStatus", resourceCulture);
            }
        }
        
        public static string higher_classes {
            get {
                return ResourceManager.GetString("higher_classes", resourceCulture);
            }
        }
        
        public static string highlight {
            get {
                return ResourceManager.GetString("highlight", resourceCulture);
            }
        }
        
        public static string hurdle_lanes {
            get {
                return ResourceManager.GetString("hurdle_lanes", resourceCulture);
            }
        }
        
        public static string hurdlelane {
            get {
                return ResourceManager.GetString("hurdlelane", resourceCulture);
            }
        }
        
        public static string hurdlelanes {
            get {
                return ResourceManager.GetString("hurdlelanes", resourceCulture);
            }
        }
        
        public static string hw_setup_aivailabe_devices {
            get {
                return ResourceManager.GetString("hw_setup_aivailabe_devices", resourceCulture);
            }
        }
        
        public static string hw_setup_device_settings {
            get {
                return ResourceManager.GetString("hw_setup_device_settings", resourceCulture);
            }
        }
        
        public static string hw_setup_used_devices {
            get {
                return ResourceManager.GetString("hw_setup_used_devices", resourceCulture);
            }
        }
        
        public static string iaaf {
            get {
                return ResourceManager.GetString("iaaf", resourceCulture);
            }
        }
        
        public static string ignoreAutomaticStatus {
            get {
                return ResourceManager.GetString("ignoreAutomaticStatus", resourceCulture);
            }
        }
        
        public static string image_viewer {
            get {
                return ResourceManager.GetString("image_viewer", resourceCulture);
            }
        }
        
        public static string import {
            get {
                return ResourceManager.GetString("import", resourceCulture);
            }
        }
        
        public static string import_absolute_and_relative_error {
            get {
                return ResourceManager.GetString("import_absolute_and_relative_error", resourceCulture);
            }
        }
        
        public static string import_bib_and_transponder_error {
            get {
                return ResourceManager.GetString("import_bib_and_transponder_error", resourceCulture);
            }
        }
        
        public static string import_csv_exception {
            get {
                return ResourceManager.GetString("import_csv_exception", resourceCulture);
            }
        }
        
        public static string import_definition_already_assigned_text {
            get {
                return ResourceManager.GetString("import_definition_already_assigned_text", resourceCulture);
            }
        }
        
        public static string import_error {
            get {
                return ResourceManager.GetString("import_error", resourceCulture);
            }
        }
        
        public static string import_excel_basedata {
            get {
                return ResourceManager.GetString("import_excel_basedata", resourceCulture);
            }
        }
        
        public static string import_excel_entries {
            get {
                return ResourceManager.GetString("import_excel_entries", resourceCulture);
            }
        }
        
        public static string import_excel_records {
            get {
                return ResourceManager.GetString("import_excel_records", resourceCulture);
            }
        }
        
        public static string import_excel_timeslip {
            get {
                return ResourceManager.GetString("import_excel_timeslip", resourceCulture);
            }
        }
        
        public static string import_export {
            get {
                return ResourceManager.GetString("import_export", resourceCulture);
            }
        }
        
        public static string import_file_basedata_question {
            get {
                return ResourceManager.GetString("import_file_basedata_question", resourceCulture);
            }
        }
        
        public static string import_file_entries_question {
            get {
                return ResourceManager.GetString("import_file_entries_question", resourceCulture);
            }
        }
        
        public static string import_file_records_question {
            get {
                return ResourceManager.GetString("import_file_records_question", resourceCulture);
            }
        }
        
        public static string import_file_title {
            get {
                return ResourceManager.GetString("import_file_title", resourceCulture);
            }
        }
        
        public static string import_finished {
            get {
                return ResourceManager.GetString("import_finished", resourceCulture);
            }
        }
        
        public static string import_ignore_first_row {
            get {
                return ResourceManager.GetString("import_ignore_first_row", resourceCulture);
            }
        }
        
        public static string import_ipc_entries {
            get {
                return ResourceManager.GetString("import_ipc_entries", resourceCulture);
            }
        }
        
        public static string import_ipc_performances {
            get {
                return ResourceManager.GetString("import_ipc_performances", resourceCulture);
            }
        }
        
        public static string import_ipc_sdms {
            get {
                return ResourceManager.GetString("import_ipc_sdms", resourceCulture);
            }
        }
        
        public static string import_message_info {
            get {
                return ResourceManager.GetString("import_message_info", resourceCulture);
            }
        }
        
        public static string import_message_title {
            get {
                return ResourceManager.GetString("import_message_title", resourceCulture);
            }
        }
        
        public static string import_no_content {
            get {
                return ResourceManager.GetString("import_no_content", resourceCulture);
            }
        }
        
        public static string import_no_definitions {
            get {
                return ResourceManager.GetString("import_no_definitions", resourceCulture);
            }
        }
        
        public static string import_old_norririo {
            get {
                return ResourceManager.GetString("import_old_norririo", resourceCulture);
            }
        }
        
        public static string import_records {
            get {
                return ResourceManager.GetString("import_records", resourceCulture);
            }
        }
        
        public static string import_success {
            get {
                return ResourceManager.GetString("import_success", resourceCulture);
            }
        }
        
        public static string ImportField_Bib {
            get {
                return ResourceManager.GetString("ImportField_Bib", resourceCulture);
            }
        }
        
        public static string ImportField_Birthdate {
            get {
                return ResourceManager.GetString("ImportField_Birthdate", resourceCulture);
            }
        }
        
        public static string ImportField_ClassCode {
            get {
                return ResourceManager.GetString("ImportField_ClassCode", resourceCulture);
            }
        }
        
        public static string ImportField_ClubArea {
            get {
                return ResourceManager.GetString("ImportField_ClubArea", resourceCulture);
            }
        }
        
        public static string ImportField_ClubCode {
            get {
                return ResourceManager.GetString("ImportField_ClubCode", resourceCulture);
            }
        }
        
        public static string ImportField_ClubDistrict {
            get {
                return ResourceManager.GetString("ImportField_ClubDistrict", resourceCulture);
            }
        }
        
        public static string ImportField_Clubname {
            get {
                return ResourceManager.GetString("ImportField_Clubname", resourceCulture);
            }
        }
        
        public static string ImportField_ClubNation {
            get {
                return ResourceManager.GetString("ImportField_ClubNation", resourceCulture);
            }
        }
        
        public static string ImportField_ClubRegion {
            get {
                return ResourceManager.GetString("ImportField_ClubRegion", resourceCulture);
            }
        }
        
        public static string ImportField_ClubTown {
            get {
                return ResourceManager.GetString("ImportField_ClubTown", resourceCulture);
            }
        }
        
        public static string ImportField_CompetitorCode {
            get {
                return ResourceManager.GetString("ImportField_CompetitorCode", resourceCulture);
            }
        }
        
        public static string ImportField_CompetitorQuaternaryTransponder {
            get {
                return ResourceManager.GetString("ImportField_CompetitorQuaternaryTransponder", resourceCulture);
            }
        }
        
        public static string ImportField_CompetitorRegion {
            get {
                return ResourceManager.GetString("ImportField_CompetitorRegion", resourceCulture);
            }
        }
        
        public static string ImportField_CompetitorSecondaryTransponder {
            get {
                return ResourceManager.GetString("ImportField_CompetitorSecondaryTransponder", resourceCulture);
            }
        }
        
        public static string ImportField_CompetitorTertiaryTransponder {
            get {
                return ResourceManager.GetString("ImportField_CompetitorTertiaryTransponder", resourceCulture);
            }
        }
        
        public static string ImportField_CompetitorTransponder {
            get {
                return ResourceManager.GetString("ImportField_CompetitorTransponder", resourceCulture);
            }
        }
        
        public static string ImportField_CourseLength {
            get {
                return ResourceManager.GetString("ImportField_CourseLength", resourceCulture);
            }
        }
        
        public static string ImportField_Dob {
            get {
                return ResourceManager.GetString("ImportField_Dob", resourceCulture);
            }
        }
        
        public static string ImportField_Email {
            get {
                return ResourceManager.GetString("ImportField_Email", resourceCulture);
            }
        }
        
        public static string ImportField_EntryInfo {
            get {
                return ResourceManager.GetString("ImportField_EntryInfo", resourceCulture);
            }
        }
        
        public static string ImportField_EntryNotCompetitive {
            get {
                return ResourceManager.GetString("ImportField_EntryNotCompetitive", resourceCulture);
            }
        }
        
        public static string ImportField_EntryValue {
            get {
                return ResourceManager.GetString("ImportField_EntryValue", resourceCulture);
            }
        }
        
        public static string ImportField_EntryValueDate {
            get {
                return ResourceManager.GetString("ImportField_EntryValueDate", resourceCulture);
            }
        }
        
        public static string ImportField_EntryValueEnvironment {
            get {
                return ResourceManager.GetString("ImportField_EntryValueEnvironment", resourceCulture);
            }
        }
        
        public static string ImportField_EntryValueLocation {
            get {
                return ResourceManager.GetString("ImportField_EntryValueLocation", resourceCulture);
            }
        }
        
        public static string ImportField_EventCode {
            get {
                return ResourceManager.GetString("ImportField_EventCode", resourceCulture);
            }
        }
        
        public static string ImportField_EventExtraCode {
            get {
                return ResourceManager.GetString("ImportField_EventExtraCode", resourceCulture);
            }
        }
        
        public static string ImportField_EventInfo {
            get {
                return ResourceManager.GetString("ImportField_EventInfo", resourceCulture);
            }
        }
        
        public static string ImportField_Firstname {
            get {
                return ResourceManager.GetString("ImportField_Firstname", resourceCulture);
            }
        }
        
        public static string ImportField_FirstnameLastname {
            get {
                return ResourceManager.GetString("ImportField_FirstnameLastname", resourceCulture);
            }
        }
        
        public static string ImportField_Gender {
            get {
                return ResourceManager.GetString("ImportField_Gender", resourceCulture);
            }
        }
        
        public static string ImportField_GerGuid {
            get {
                return ResourceManager.GetString("ImportField_GerGuid", resourceCulture);
            }
        }
        
        public static string ImportField_Guide2Bib {
            get {
                return ResourceManager.GetString("ImportField_Guide2Bib", resourceCulture);
            }
        }
        
        public static string ImportField_Guide2Firstname {
            get {
                return ResourceManager.GetString("ImportField_Guide2Firstname", resourceCulture);
            }
        }
        
        public static string ImportField_Guide2Lastname {
            get {
                return ResourceManager.GetString("ImportField_Guide2Lastname", resourceCulture);
            }
        }
        
        public static string ImportField_Guide2Nation {
            get {
                return ResourceManager.GetString("ImportField_Guide2Nation", resourceCulture);
            }
        }
        
        public static string ImportField_Guide2Yob {
            get {
                return ResourceManager.GetString("ImportField_Guide2Yob", resourceCulture);
            }
        }
        
        public static string ImportField_GuideBib {
            get {
                return ResourceManager.GetString("ImportField_GuideBib", resourceCulture);
            }
        }
        
        public static string ImportField_GuideFirstname {
            get {
                return ResourceManager.GetString("ImportField_GuideFirstname", resourceCulture);
            }
        }
        
        public static string ImportField_GuideLastname {
            get {
                return ResourceManager.GetString("ImportField_GuideLastname", resourceCulture);
            }
        }
        
        public static string ImportField_GuideNation {
            get {
                return ResourceManager.GetString("ImportField_GuideNation", resourceCulture);
            }
        }
        
        public static string ImportField_GuideSide {
            get {
                return ResourceManager.GetString("ImportField_GuideSide", resourceCulture);
            }
        }
        
        public static string ImportField_GuideYob {
            get {
                return ResourceManager.GetString("ImportField_GuideYob", resourceCulture);
            }
        }
        
        public static string ImportField_KidId {
            get {
                return ResourceManager.GetString("ImportField_KidId", resourceCulture);
            }
        }
        
        public static string ImportField_Lastname {
            get {
                return ResourceManager.GetString("ImportField_Lastname", resourceCulture);
            }
        }
        
        public static string ImportField_LastnameFirstname {
            get {
                return ResourceManager.GetString("ImportField_LastnameFirstname", resourceCulture);
            }
        }
        
        public static string ImportField_LastnameFirstnameSeparated {
            get {
                return ResourceManager.GetString("ImportField_LastnameFirstnameSeparated", resourceCulture);
            }
        }
        
        public static string ImportField_Mob {
            get {
                return ResourceManager.GetString("ImportField_Mob", resourceCulture);
            }
        }
        
        public static string ImportField_Nation {
            get {
                return ResourceManager.GetString("ImportField_Nation", resourceCulture);
            }
        }
        
        public static string ImportField_None {
            get {
                return ResourceManager.GetString("ImportField_None", resourceCulture);
            }
        }
        
        public static string ImportField_ParaClassification {
            get {
                return ResourceManager.GetString("ImportField_ParaClassification", resourceCulture);
            }
        }
        
        public static string ImportField_PersonalBest {
            get {
                return ResourceManager.GetString("ImportField_PersonalBest", resourceCulture);
            }
        }
        
        public static string ImportField_RelayName {
            get {
                return ResourceManager.GetString("ImportField_RelayName", resourceCulture);
            }
        }
        
        public static string ImportField_RelayNumber {
            get {
                return ResourceManager.GetString("ImportField_RelayNumber", resourceCulture);
            }
        }
        
        public static string ImportField_SdmsId {
            get {
                return ResourceManager.GetString("ImportField_SdmsId", resourceCulture);
            }
        }
        
        public static string ImportField_SeasonBest {
            get {
                return ResourceManager.GetString("ImportField_SeasonBest", resourceCulture);
            }
        }
        
        public static string ImportField_SpeakerComment {
            get {
                return ResourceManager.GetString("ImportField_SpeakerComment", resourceCulture);
            }
        }
        
        public static string ImportField_SquadNumber {
            get {
                return ResourceManager.GetString("ImportField_SquadNumber", resourceCulture);
            }
        }
        
        public static string ImportField_Street {
            get {
                return ResourceManager.GetString("ImportField_Street", resourceCulture);
            }
        }
        
        public static string ImportField_TeamName {
            get {
                return ResourceManager.GetString("ImportField_TeamName", resourceCulture);
            }
        }
        
        public static string ImportField_TeamNumber {
            get {
                return ResourceManager.GetString("ImportField_TeamNumber", resourceCulture);
            }
        }
        
        public static string ImportField_TimeSlotName {
            get {
                return ResourceManager.GetString("ImportField_TimeSlotName", resourceCulture);
            }
        }
        
        public static string ImportField_TimeSlotTime {
            get {
                return ResourceManager.GetString("ImportField_TimeSlotTime", resourceCulture);
            }
        }
    }
}
