namespace norririo.resources {
    public partial class ui {
        
        public static string libo_settings_eventTitle_name {
            get {
                return ResourceManager.GetString("libo_settings_eventTitle_name", resourceCulture);
            }
        }
        
        public static string libo_settings_eventTitle_tec {
            get {
                return ResourceManager.GetString("libo_settings_eventTitle_tec", resourceCulture);
            }
        }
        
        public static string libo_settings_heatNameWithCount {
            get {
                return ResourceManager.GetString("libo_settings_heatNameWithCount", resourceCulture);
            }
        }
        
        public static string libo_settings_LastNameInUpper {
            get {
                return ResourceManager.GetString("libo_settings_LastNameInUpper", resourceCulture);
            }
        }
        
        public static string libo_settings_listNameInUpper {
            get {
                return ResourceManager.GetString("libo_settings_listNameInUpper", resourceCulture);
            }
        }
        
        public static string libo_settings_lists {
            get {
                return ResourceManager.GetString("libo_settings_lists", resourceCulture);
            }
        }
        
        public static string libo_settings_PhotoFinishImagesDestinationFolderPath {
            get {
                return ResourceManager.GetString("libo_settings_PhotoFinishImagesDestinationFolderPath", resourceCulture);
            }
        }
        
        public static string libo_settings_qMarker {
            get {
                return ResourceManager.GetString("libo_settings_qMarker", resourceCulture);
            }
        }
        
        public static string libo_settings_qMarker_HG {
            get {
                return ResourceManager.GetString("libo_settings_qMarker_HG", resourceCulture);
            }
        }
        
        public static string libo_settings_qMarker_Round {
            get {
                return ResourceManager.GetString("libo_settings_qMarker_Round", resourceCulture);
            }
        }
        
        public static string libo_settings_RankWithPoint {
            get {
                return ResourceManager.GetString("libo_settings_RankWithPoint", resourceCulture);
            }
        }
        
        public static string libo_settings_records_ResultListHeader {
            get {
                return ResourceManager.GetString("libo_settings_records_ResultListHeader", resourceCulture);
            }
        }
        
        public static string libo_settings_records_ResultListLine {
            get {
                return ResourceManager.GetString("libo_settings_records_ResultListLine", resourceCulture);
            }
        }
        
        public static string libo_settings_records_singleResult {
            get {
                return ResourceManager.GetString("libo_settings_records_singleResult", resourceCulture);
            }
        }
        
        public static string libo_settings_records_StartListHeader {
            get {
                return ResourceManager.GetString("libo_settings_records_StartListHeader", resourceCulture);
            }
        }
        
        public static string libo_settings_records_tecTry {
            get {
                return ResourceManager.GetString("libo_settings_records_tecTry", resourceCulture);
            }
        }
        
        public static string libo_settings_ShowAlwaysAllOnResultList {
            get {
                return ResourceManager.GetString("libo_settings_ShowAlwaysAllOnResultList", resourceCulture);
            }
        }
        
        public static string libo_settings_TeamNameInUpper {
            get {
                return ResourceManager.GetString("libo_settings_TeamNameInUpper", resourceCulture);
            }
        }
        
        public static string libo_settings_tvGraphics {
            get {
                return ResourceManager.GetString("libo_settings_tvGraphics", resourceCulture);
            }
        }
        
        public static string libo_settings_tvGraphics_expert {
            get {
                return ResourceManager.GetString("libo_settings_tvGraphics_expert", resourceCulture);
            }
        }
        
        public static string libo_settings_useStateForResultListTitle {
            get {
                return ResourceManager.GetString("libo_settings_useStateForResultListTitle", resourceCulture);
            }
        }
        
        public static string libo_show_Name {
            get {
                return ResourceManager.GetString("libo_show_Name", resourceCulture);
            }
        }
        
        public static string libo_show_NameInfo {
            get {
                return ResourceManager.GetString("libo_show_NameInfo", resourceCulture);
            }
        }
        
        public static string libo_show_NameResult {
            get {
                return ResourceManager.GetString("libo_show_NameResult", resourceCulture);
            }
        }
        
        public static string libo_show_NameVictory {
            get {
                return ResourceManager.GetString("libo_show_NameVictory", resourceCulture);
            }
        }
        
        public static string libo_show_on_output {
            get {
                return ResourceManager.GetString("libo_show_on_output", resourceCulture);
            }
        }
        
        public static string libo_show_result {
            get {
                return ResourceManager.GetString("libo_show_result", resourceCulture);
            }
        }
        
        public static string libo_show_sponsor {
            get {
                return ResourceManager.GetString("libo_show_sponsor", resourceCulture);
            }
        }
        
        public static string libo_show_time {
            get {
                return ResourceManager.GetString("libo_show_time", resourceCulture);
            }
        }
        
        public static string libo_ShowDirectly {
            get {
                return ResourceManager.GetString("libo_ShowDirectly", resourceCulture);
            }
        }
        
        public static string libo_slideshow_path {
            get {
                return ResourceManager.GetString("libo_slideshow_path", resourceCulture);
            }
        }
        
        public static string libo_startList {
            get {
                return ResourceManager.GetString("libo_startList", resourceCulture);
            }
        }
        
        public static string libo_stretchFill {
            get {
                return ResourceManager.GetString("libo_stretchFill", resourceCulture);
            }
        }
        
        public static string libo_take_HG_from_timing {
            get {
                return ResourceManager.GetString("libo_take_HG_from_timing", resourceCulture);
            }
        }
        
        public static string libo_tec_groups {
            get {
                return ResourceManager.GetString("libo_tec_groups", resourceCulture);
            }
        }
        
        public static string libo_Tec_Live_Control {
            get {
                return ResourceManager.GetString("libo_Tec_Live_Control", resourceCulture);
            }
        }
        
        public static string libo_Tec_Replay {
            get {
                return ResourceManager.GetString("libo_Tec_Replay", resourceCulture);
            }
        }
        
        public static string libo_tecMultiViewHint {
            get {
                return ResourceManager.GetString("libo_tecMultiViewHint", resourceCulture);
            }
        }
        
        public static string libo_title_withSecondLogo {
            get {
                return ResourceManager.GetString("libo_title_withSecondLogo", resourceCulture);
            }
        }
        
        public static string libo_victoryCeremony_colon {
            get {
                return ResourceManager.GetString("libo_victoryCeremony_colon", resourceCulture);
            }
        }
        
        public static string libo_victoryCeremonyTitle {
            get {
                return ResourceManager.GetString("libo_victoryCeremonyTitle", resourceCulture);
            }
        }
        
        public static string licence_state_run_colon {
            get {
                return ResourceManager.GetString("licence_state_run_colon", resourceCulture);
            }
        }
        
        public static string licence_state_norririo_colon {
            get {
                return ResourceManager.GetString("licence_state_norririo_colon", resourceCulture);
            }
        }
        
        public static string LicenseState_Expired {
            get {
                return ResourceManager.GetString("LicenseState_Expired", resourceCulture);
            }
        }
        
        public static string LicenseState_Invalid {
            get {
                return ResourceManager.GetString("LicenseState_Invalid", resourceCulture);
            }
        }
        
        public static string LicenseState_ModuleMissing {
            get {
                return ResourceManager.GetString("LicenseState_ModuleMissing", resourceCulture);
            }
        }
        
        public static string LicenseState_None {
            get {
                return ResourceManager.GetString("LicenseState_None", resourceCulture);
            }
        }
        
        public static string LicenseState_Valid {
            get {
                return ResourceManager.GetString("LicenseState_Valid", resourceCulture);
            }
        }
        
        public static string licensing {
            get {
                return ResourceManager.GetString("licensing", resourceCulture);
            }
        }
        
        public static string licensing_replace_caption {
            get {
                return ResourceManager.GetString("licensing_replace_caption", resourceCulture);
            }
        }
        
        public static string licensing_replace_text {
            get {
                return ResourceManager.GetString("licensing_replace_text", resourceCulture);
            }
        }
        
        public static string line {
            get {
                return ResourceManager.GetString("line", resourceCulture);
            }
        }
        
        public static string list_management {
            get {
                return ResourceManager.GetString("list_management", resourceCulture);
            }
        }
        
        public static string list_printing {
            get {
                return ResourceManager.GetString("list_printing", resourceCulture);
            }
        }
        
        public static string list_schedule {
            get {
                return ResourceManager.GetString("list_schedule", resourceCulture);
            }
        }
        
        public static string list_settings {
            get {
                return ResourceManager.GetString("list_settings", resourceCulture);
            }
        }
        
        public static string lists {
            get {
                return ResourceManager.GetString("lists", resourceCulture);
            }
        }
        
        public static string listschedule_noevents_watermark {
            get {
                return ResourceManager.GetString("listschedule_noevents_watermark", resourceCulture);
            }
        }
        
        public static string ListSorting_Bib {
            get {
                return ResourceManager.GetString("ListSorting_Bib", resourceCulture);
            }
        }
        
        public static string ListSorting_Class {
            get {
                return ResourceManager.GetString("ListSorting_Class", resourceCulture);
            }
        }
        
        public static string ListSorting_Club {
            get {
                return ResourceManager.GetString("ListSorting_Club", resourceCulture);
            }
        }
        
        public static string ListSorting_EntryValue {
            get {
                return ResourceManager.GetString("ListSorting_EntryValue", resourceCulture);
            }
        }
        
        public static string ListSorting_Gender {
            get {
                return ResourceManager.GetString("ListSorting_Gender", resourceCulture);
            }
        }
        
        public static string ListSorting_Name {
            get {
                return ResourceManager.GetString("ListSorting_Name", resourceCulture);
            }
        }
        
        public static string ListSorting_Nation {
            get {
                return ResourceManager.GetString("ListSorting_Nation", resourceCulture);
            }
        }
        
        public static string ListSorting_Region {
            get {
                return ResourceManager.GetString("ListSorting_Region", resourceCulture);
            }
        }
        
        public static string ListSorting_SwissAthleticsChampionshipOrder {
            get {
                return ResourceManager.GetString("ListSorting_SwissAthleticsChampionshipOrder", resourceCulture);
            }
        }
        
        public static string listtype {
            get {
                return ResourceManager.GetString("listtype", resourceCulture);
            }
        }
        
        public static string live_updates {
            get {
                return ResourceManager.GetString("live_updates", resourceCulture);
            }
        }
        
        public static string LiveBoardMode_LorvelioGS2 {
            get {
                return ResourceManager.GetString("LiveBoardMode_LorvelioGS2", resourceCulture);
            }
        }
        
        public static string LiveBoardMode_DradetraDisplayBoard {
            get {
                return ResourceManager.GetString("LiveBoardMode_DradetraDisplayBoard", resourceCulture);
            }
        }
        
        public static string LiveBoardMode_DradetraStreamingGraphics {
            get {
                return ResourceManager.GetString("LiveBoardMode_DradetraStreamingGraphics", resourceCulture);
            }
        }
        
        public static string LiveEventState_Finished {
            get {
                return ResourceManager.GetString("LiveEventState_Finished", resourceCulture);
            }
        }
        
        public static string LiveEventState_InProgress {
            get {
                return ResourceManager.GetString("LiveEventState_InProgress", resourceCulture);
            }
        }
        
        public static string LiveEventState_None {
            get {
                return ResourceManager.GetString("LiveEventState_None", resourceCulture);
            }
        }
        
        public static string LiveEventState_StartlistAvailable {
            get {
                return ResourceManager.GetString("LiveEventState_StartlistAvailable", resourceCulture);
            }
        }
        
        public static string LiveLinkState_Connected {
            get {
                return ResourceManager.GetString("LiveLinkState_Connected", resourceCulture);
            }
        }
        
        public static string LiveLinkState_Connecting {
            get {
                return ResourceManager.GetString("LiveLinkState_Connecting", resourceCulture);
            }
        }
        
        public static string LiveLinkState_Disconnected {
            get {
                return ResourceManager.GetString("LiveLinkState_Disconnected", resourceCulture);
            }
        }
        
        public static string LiveLinkState_HardResetReconnecting {
            get {
                return ResourceManager.GetString("LiveLinkState_HardResetReconnecting", resourceCulture);
            }
        }
        
        public static string LiveLinkState_None {
            get {
                return ResourceManager.GetString("LiveLinkState_None", resourceCulture);
            }
        }
        
        public static string LiveLinkState_Reconnected {
            get {
                return ResourceManager.GetString("LiveLinkState_Reconnected", resourceCulture);
            }
        }
        
        public static string LiveLinkState_Reconnecting {
            get {
                return ResourceManager.GetString("LiveLinkState_Reconnecting", resourceCulture);
            }
        }
        
        public static string LiveLinkState_Slow {
            get {
                return ResourceManager.GetString("LiveLinkState_Slow", resourceCulture);
            }
        }
        
        public static string liveresults {
            get {
                return ResourceManager.GetString("liveresults", resourceCulture);
            }
        }
        
        public static string liveserver {
            get {
                return ResourceManager.GetString("liveserver", resourceCulture);
            }
        }
        
        public static string liveserver_already_client {
            get {
                return ResourceManager.GetString("liveserver_already_client", resourceCulture);
            }
        }
        
        public static string liveserver_group_x {
            get {
                return ResourceManager.GetString("liveserver_group_x", resourceCulture);
            }
        }
        
        public static string liveserver_internet_start {
            get {
                return ResourceManager.GetString("liveserver_internet_start", resourceCulture);
            }
        }
        
        public static string liveserver_internet_stop {
            get {
                return ResourceManager.GetString("liveserver_internet_stop", resourceCulture);
            }
        }
        
        public static string liveserver_standard_group {
            get {
                return ResourceManager.GetString("liveserver_standard_group", resourceCulture);
            }
        }
        
        public static string liveserver_start {
            get {
                return ResourceManager.GetString("liveserver_start", resourceCulture);
            }
        }
        
        public static string liveserver_stop {
            get {
                return ResourceManager.GetString("liveserver_stop", resourceCulture);
            }
        }
        
        public static string liveserver_universe {
            get {
                return ResourceManager.GetString("liveserver_universe", resourceCulture);
            }
        }
        
        public static string load {
            get {
                return ResourceManager.GetString("load", resourceCulture);
            }
        }
        
        public static string load_column_assignment {
            get {
                return ResourceManager.GetString("load_column_assignment", resourceCulture);
            }
        }
        
        public static string load_definitions {
            get {
                return ResourceManager.GetString("load_definitions", resourceCulture);
            }
        }
        
        public static string load_excel_infotext {
            get {
                return ResourceManager.GetString("load_excel_infotext", resourceCulture);
            }
        }
        
        public static string load_file {
            get {
                return ResourceManager.GetString("load_file", resourceCulture);
            }
        }
        
        public static string load_from_file {
            get {
                return ResourceManager.GetString("load_from_file", resourceCulture);
            }
        }
        
        public static string load_importmapping_title {
            get {
                return ResourceManager.GetString("load_importmapping_title", resourceCulture);
            }
        }
        
        public static string load_license_from_norteno {
            get {
                return ResourceManager.GetString("load_license_from_norteno", resourceCulture);
            }
        }
        
        public static string load_license_from_volta {
            get {
                return ResourceManager.GetString("load_license_from_volta", resourceCulture);
            }
        }
        
        public static string load_template {
            get {
                return ResourceManager.GetString("load_template", resourceCulture);
            }
        }
        
        public static string load_timeslip {
            get {
                return ResourceManager.GetString("load_timeslip", resourceCulture);
            }
        }
        
        public static string Loading_Competitionlist_for {
            get {
                return ResourceManager.GetString("Loading_Competitionlist_for", resourceCulture);
            }
        }
        
        public static string loading_norteno {
            get {
                return ResourceManager.GetString("loading_norteno", resourceCulture);
            }
        }
        
        public static string loading_record_pages {
            get {
                return ResourceManager.GetString("loading_record_pages", resourceCulture);
            }
        }
        
        public static string loading_records {
            get {
                return ResourceManager.GetString("loading_records", resourceCulture);
            }
        }
        
        public static string loading_sb_pb {
            get {
                return ResourceManager.GetString("loading_sb_pb", resourceCulture);
            }
        }
        
        public static string loading_sb_pb_waid {
            get {
                return ResourceManager.GetString("loading_sb_pb_waid", resourceCulture);
            }
        }
        
        public static string loading_wa_ids {
            get {
                return ResourceManager.GetString("loading_wa_ids", resourceCulture);
            }
        }
        
        public static string location {
            get {
                return ResourceManager.GetString("location", resourceCulture);
            }
        }
        
        public static string location_colon {
            get {
                return ResourceManager.GetString("location_colon", resourceCulture);
            }
        }
        
        public static string location_nation {
            get {
                return ResourceManager.GetString("location_nation", resourceCulture);
            }
        }
        
        public static string location_town {
            get {
                return ResourceManager.GetString("location_town", resourceCulture);
            }
        }
        
        public static string log {
            get {
                return ResourceManager.GetString("log", resourceCulture);
            }
        }
        
        public static string logDisplay_AutoLog_Info {
            get {
                return ResourceManager.GetString("logDisplay_AutoLog_Info", resourceCulture);
            }
        }
        
        public static string logDisplay_copy_info {
            get {
                return ResourceManager.GetString("logDisplay_copy_info", resourceCulture);
            }
        }
        
        public static string logged_in {
            get {
                return ResourceManager.GetString("logged_in", resourceCulture);
            }
        }
        
        public static string logged_in_as {
            get {
                return ResourceManager.GetString("logged_in_as", resourceCulture);
            }
        }
        
        public static string login {
            get {
                return ResourceManager.GetString("login", resourceCulture);
            }
        }
        
        public static string login_error {
            get {
                return ResourceManager.GetString("login_error", resourceCulture);
            }
        }
        
        public static string login_successful {
            get {
                return ResourceManager.GetString("login_successful", resourceCulture);
            }
        }
        
        public static string logo {
            get {
                return ResourceManager.GetString("logo", resourceCulture);
            }
        }
        
        public static string lower_classes {
            get {
                return ResourceManager.GetString("lower_classes", resourceCulture);
            }
        }
        
        public static string mail_colon {
            get {
                return ResourceManager.GetString("mail_colon", resourceCulture);
            }
        }
        
        public static string mail_web {
            get {
                return ResourceManager.GetString("mail_web", resourceCulture);
            }
        }
        
        public static string male_scratches {
            get {
                return ResourceManager.GetString("male_scratches", resourceCulture);
            }
        }
        
        public static string male_short {
            get {
                return ResourceManager.GetString("male_short", resourceCulture);
            }
        }
        
        public static string manage_intermediatetimes {
            get {
                return ResourceManager.GetString("manage_intermediatetimes", resourceCulture);
            }
        }
        
        public static string manual {
            get {
                return ResourceManager.GetString("manual", resourceCulture);
            }
        }
        
        public static string manual_not_found {
            get {
                return ResourceManager.GetString("manual_not_found", resourceCulture);
            }
        }
        
        public static string manufacturer {
            get {
                return ResourceManager.GetString("manufacturer", resourceCulture);
            }
        }
        
        public static string mark_all_classes {
            get {
                return ResourceManager.GetString("mark_all_classes", resourceCulture);
            }
        }
        
        public static string mark_all_female_classes {
            get {
                return ResourceManager.GetString("mark_all_female_classes", resourceCulture);
            }
        }
        
        public static string mark_all_male_classes {
            get {
                return ResourceManager.GetString("mark_all_male_classes", resourceCulture);
            }
        }
        
        public static string mark_x_places {
            get {
                return ResourceManager.GetString("mark_x_places", resourceCulture);
            }
        }
        
        public static string marking_legend {
            get {
                return ResourceManager.GetString("marking_legend", resourceCulture);
            }
        }
        
        public static string marking_setup {
            get {
                return ResourceManager.GetString("marking_setup", resourceCulture);
            }
        }
        
        public static string markingappendix {
            get {
                return ResourceManager.GetString("markingappendix", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Club {
            get {
                return ResourceManager.GetString("MarkingPosition_Club", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Competitor {
            get {
                return ResourceManager.GetString("MarkingPosition_Competitor", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Date {
            get {
                return ResourceManager.GetString("MarkingPosition_Date", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Line {
            get {
                return ResourceManager.GetString("MarkingPosition_Line", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Location {
            get {
                return ResourceManager.GetString("MarkingPosition_Location", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Performance {
            get {
                return ResourceManager.GetString("MarkingPosition_Performance", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Wind {
            get {
                return ResourceManager.GetString("MarkingPosition_Wind", resourceCulture);
            }
        }
        
        public static string MarkingPosition_Yob {
            get {
                return ResourceManager.GetString("MarkingPosition_Yob", resourceCulture);
            }
        }
        
        public static string MarkingTextStyle_Bold {
            get {
                return ResourceManager.GetString("MarkingTextStyle_Bold", resourceCulture);
            }
        }
        
        public static string MarkingTextStyle_Italic {
            get {
                return ResourceManager.GetString("MarkingTextStyle_Italic", resourceCulture);
            }
        }
        
        public static string MarkingTextStyle_Normal {
            get {
                return ResourceManager.GetString("MarkingTextStyle_Normal", resourceCulture);
            }
        }
        
        public static string MarkingTextStyle_Underlined {
            get {
                return ResourceManager.GetString("MarkingTextStyle_Underlined", resourceCulture);
            }
        }
        
        public static string max_members {
            get {
                return ResourceManager.GetString("max_members", resourceCulture);
            }
        }
        
        public static string max_starts {
            get {
                return ResourceManager.GetString("max_starts", resourceCulture);
            }
        }
        
        public static string max_starts_warning {
            get {
                return ResourceManager.GetString("max_starts_warning", resourceCulture);
            }
        }
        
        public static string maximum_total_fouls {
            get {
                return ResourceManager.GetString("maximum_total_fouls", resourceCulture);
            }
        }
        
        public static string measurement {
            get {
                return ResourceManager.GetString("measurement", resourceCulture);
            }
        }
        
        public static string measurementdevice_checking {
            get {
                return ResourceManager.GetString("measurementdevice_checking", resourceCulture);
            }
        }
        
        public static string measurementdevice_measurement {
            get {
                return ResourceManager.GetString("measurementdevice_measurement", resourceCulture);
            }
        }
        
        public static string measurementdevice_startinformationsystem {
            get {
                return ResourceManager.GetString("measurementdevice_startinformationsystem", resourceCulture);
            }
        }
        
        public static string measurementdevice_timing {
            get {
                return ResourceManager.GetString("measurementdevice_timing", resourceCulture);
            }
        }
        
        public static string measurementdevice_wind {
            get {
                return ResourceManager.GetString("measurementdevice_wind", resourceCulture);
            }
        }
        
        public static string MeasurementType_Distance {
            get {
                return ResourceManager.GetString("MeasurementType_Distance", resourceCulture);
            }
        }
        
        public static string MeasurementType_Hours {
            get {
                return ResourceManager.GetString("MeasurementType_Hours", resourceCulture);
            }
        }
        
        public static string MeasurementType_Minutes {
            get {
                return ResourceManager.GetString("MeasurementType_Minutes", resourceCulture);
            }
        }
        
        public static string MeasurementType_Points {
            get {
                return ResourceManager.GetString("MeasurementType_Points", resourceCulture);
            }
        }
        
        public static string MeasurementType_Seconds {
            get {
                return ResourceManager.GetString("MeasurementType_Seconds", resourceCulture);
            }
        }
        
        public static string medal_standing {
            get {
                return ResourceManager.GetString("medal_standing", resourceCulture);
            }
        }
        
        public static string MedalCeremonyPriceGiverFunction_Flower {
            get {
                return ResourceManager.GetString("MedalCeremonyPriceGiverFunction_Flower", resourceCulture);
            }
        }
        
        public static string MedalCeremonyPriceGiverFunction_Medal {
            get {
                return ResourceManager.GetString("MedalCeremonyPriceGiverFunction_Medal", resourceCulture);
            }
        }
        
        public static string MedalCeremonyPriceGiverFunction_Other {
            get {
                return ResourceManager.GetString("MedalCeremonyPriceGiverFunction_Other", resourceCulture);
            }
        }
        
        public static string members {
            get {
                return ResourceManager.GetString("members", resourceCulture);
            }
        }
        
        public static string merge {
            get {
                return ResourceManager.GetString("merge", resourceCulture);
            }
        }
        
        public static string merge_clubs {
            get {
                return ResourceManager.GetString("merge_clubs", resourceCulture);
            }
        }
        
        public static string merge_duplicate {
            get {
                return ResourceManager.GetString("merge_duplicate", resourceCulture);
            }
        }
        
        public static string merge_error_already_on_heatgroup {
            get {
                return ResourceManager.GetString("merge_error_already_on_heatgroup", resourceCulture);
            }
        }
        
        public static string merge_error_events_null {
            get {
                return ResourceManager.GetString("merge_error_events_null", resourceCulture);
            }
        }
        
        public static string merge_error_no_class {
            get {
                return ResourceManager.GetString("merge_error_no_class", resourceCulture);
            }
        }
        
        public static string merge_error_no_multi_network {
            get {
                return ResourceManager.GetString("merge_error_no_multi_network", resourceCulture);
            }
        }
        
        public static string merge_error_no_source_selected {
            get {
                return ResourceManager.GetString("merge_error_no_source_selected", resourceCulture);
            }
        }
        
        public static string merge_error_no_team {
            get {
                return ResourceManager.GetString("merge_error_no_team", resourceCulture);
            }
        }
        
        public static string merge_error_same_club {
            get {
                return ResourceManager.GetString("merge_error_same_club", resourceCulture);
            }
        }
        
        public static string merge_error_same_team {
            get {
                return ResourceManager.GetString("merge_error_same_team", resourceCulture);
            }
        }
        
        public static string merge_events {
            get {
                return ResourceManager.GetString("merge_events", resourceCulture);
            }
        }
        
        public static string merge_info_multi_success {
            get {
                return ResourceManager.GetString("merge_info_multi_success", resourceCulture);
            }
        }
        
        public static string merge_pools {
            get {
                return ResourceManager.GetString("merge_pools", resourceCulture);
            }
        }
        
        public static string merge_preview {
            get {
                return ResourceManager.GetString("merge_preview", resourceCulture);
            }
        }
        
        public static string merge_teams {
            get {
                return ResourceManager.GetString("merge_teams", resourceCulture);
            }
        }
        
        public static string merge_with {
            get {
                return ResourceManager.GetString("merge_with", resourceCulture);
            }
        }
        
        public static string min_competitors {
            get {
                return ResourceManager.GetString("min_competitors", resourceCulture);
            }
        }
        
        public static string min_value {
            get {
                return ResourceManager.GetString("min_value", resourceCulture);
            }
        }
        
        public static string minimumperformance {
            get {
                return ResourceManager.GetString("minimumperformance", resourceCulture);
            }
        }
        
        public static string minutes_short {
            get {
                return ResourceManager.GetString("minutes_short", resourceCulture);
            }
        }
        
        public static string missing_bibs {
            get {
                return ResourceManager.GetString("missing_bibs", resourceCulture);
            }
        }
        
        public static string missing_data {
            get {
                return ResourceManager.GetString("missing_data", resourceCulture);
            }
        }
        
        public static string mixed_short {
            get {
                return ResourceManager.GetString("mixed_short", resourceCulture);
            }
        }
        
        public static string mnuliveserver {
            get {
                return ResourceManager.GetString("mnuliveserver", resourceCulture);
            }
        }
        
        public static string modules_colon {
            get {
                return ResourceManager.GetString("modules_colon", resourceCulture);
            }
        }
        
        public static string month_of_birth {
            get {
                return ResourceManager.GetString("month_of_birth", resourceCulture);
            }
        }
        
        public static string more_settings {
            get {
                return ResourceManager.GetString("more_settings", resourceCulture);
            }
        }
        
        public static string msg_deleteAllBaseData_caption {
            get {
                return ResourceManager.GetString("msg_deleteAllBaseData_caption", resourceCulture);
            }
        }
        
        public static string msg_deleteAllBaseData_text {
            get {
                return ResourceManager.GetString("msg_deleteAllBaseData_text", resourceCulture);
            }
        }
        
        public static string msg_emptycompetitionfound {
            get {
                return ResourceManager.GetString("msg_emptycompetitionfound", resourceCulture);
            }
        }
        
        public static string msg_importsuccess {
            get {
                return ResourceManager.GetString("msg_importsuccess", resourceCulture);
            }
        }
        
        public static string msg_login_successful {
            get {
                return ResourceManager.GetString("msg_login_successful", resourceCulture);
            }
        }
        
        public static string msg_newcompetition {
            get {
                return ResourceManager.GetString("msg_newcompetition", resourceCulture);
            }
        }
        
        public static string msg_Please_choose_Culture {
            get {
                return ResourceManager.GetString("msg_Please_choose_Culture", resourceCulture);
            }
        }
        
        public static string msg_refreshcompetition {
            get {
                return ResourceManager.GetString("msg_refreshcompetition", resourceCulture);
            }
        }
        
        public static string msg_title_competitionnotfound {
            get {
                return ResourceManager.GetString("msg_title_competitionnotfound", resourceCulture);
            }
        }
        
        public static string msg_userpass_empty {
            get {
                return ResourceManager.GetString("msg_userpass_empty", resourceCulture);
            }
        }
        
        public static string multi_entries {
            get {
                return ResourceManager.GetString("multi_entries", resourceCulture);
            }
        }
        
        public static string multi_event {
            get {
                return ResourceManager.GetString("multi_event", resourceCulture);
            }
        }
        
        public static string multi_event_already_events {
            get {
                return ResourceManager.GetString("multi_event_already_events", resourceCulture);
            }
        }
        
        public static string multi_event_has_shared_events {
            get {
                return ResourceManager.GetString("multi_event_has_shared_events", resourceCulture);
            }
        }
        
        public static string multi_events {
            get {
                return ResourceManager.GetString("multi_events", resourceCulture);
            }
        }
        
        public static string multi_points_short {
            get {
                return ResourceManager.GetString("multi_points_short", resourceCulture);
            }
        }
        
        public static string multi_results {
            get {
                return ResourceManager.GetString("multi_results", resourceCulture);
            }
        }
        
        public static string multi_team_evaluations {
            get {
                return ResourceManager.GetString("multi_team_evaluations", resourceCulture);
            }
        }
        
        public static string Multievent_Competition {
            get {
                return ResourceManager.GetString("Multievent_Competition", resourceCulture);
            }
        }
        
        public static string multiplicator {
            get {
                return ResourceManager.GetString("multiplicator", resourceCulture);
            }
        }
        
        public static string multipointsmode {
            get {
                return ResourceManager.GetString("multipointsmode", resourceCulture);
            }
        }
        
        public static string multisingle {
            get {
                return ResourceManager.GetString("multisingle", resourceCulture);
            }
        }
        
        public static string multiteameval_noclasses_watermark {
            get {
                return ResourceManager.GetString("multiteameval_noclasses_watermark", resourceCulture);
            }
        }
        
        public static string name {
            get {
                return ResourceManager.GetString("name", resourceCulture);
            }
        }
        
        public static string name_colon {
            get {
                return ResourceManager.GetString("name_colon", resourceCulture);
            }
        }
        
        public static string name_format {
            get {
                return ResourceManager.GetString("name_format", resourceCulture);
            }
        }
        
        public static string name_is_required {
            get {
                return ResourceManager.GetString("name_is_required", resourceCulture);
            }
        }
        
        public static string name_position {
            get {
                return ResourceManager.GetString("name_position", resourceCulture);
            }
        }
        
        public static string NameFormat_FirstnameLastname {
            get {
                return ResourceManager.GetString("NameFormat_FirstnameLastname", resourceCulture);
            }
        }
        
        public static string NameFormat_LastnameCommaFirstname {
            get {
                return ResourceManager.GetString("NameFormat_LastnameCommaFirstname", resourceCulture);
            }
        }
        
        public static string NameFormat_LastnameFirstname {
            get {
                return ResourceManager.GetString("NameFormat_LastnameFirstname", resourceCulture);
            }
        }
        
        public static string nation {
            get {
                return ResourceManager.GetString("nation", resourceCulture);
            }
        }
        
        public static string nation_colon {
            get {
                return ResourceManager.GetString("nation_colon", resourceCulture);
            }
        }
        
        public static string nation_is_required {
            get {
                return ResourceManager.GetString("nation_is_required", resourceCulture);
            }
        }
        
        public static string nation_region_short {
            get {
                return ResourceManager.GetString("nation_region_short", resourceCulture);
            }
        }
        
        public static string nation_short {
            get {
                return ResourceManager.GetString("nation_short", resourceCulture);
            }
        }
        
        public static string national_approved {
            get {
                return ResourceManager.GetString("national_approved", resourceCulture);
            }
        }
    }
}
