namespace norririo.resources {
    public partial class ui {

        public static string ImportField_Town
        {
            get
            {
                return ResourceManager.GetString("ImportField_Town", resourceCulture);
            }
        }

        public static string ImportField_WorldAthleticsId
        {
            get
            {
                return ResourceManager.GetString("ImportField_WorldAthleticsId", resourceCulture);
            }
        }

        public static string ImportField_WorldRank
        {
            get
            {
                return ResourceManager.GetString("ImportField_WorldRank", resourceCulture);
            }
        }

        public static string ImportField_Yob
        {
            get
            {
                return ResourceManager.GetString("ImportField_Yob", resourceCulture);
            }
        }

        public static string ImportField_Zip
        {
            get
            {
                return ResourceManager.GetString("ImportField_Zip", resourceCulture);
            }
        }

        public static string includeCeremony
        {
            get
            {
                return ResourceManager.GetString("includeCeremony", resourceCulture);
            }
        }

        public static string increase_indent
        {
            get
            {
                return ResourceManager.GetString("increase_indent", resourceCulture);
            }
        }

        public static string increased_fee_short
        {
            get
            {
                return ResourceManager.GetString("increased_fee_short", resourceCulture);
            }
        }

        public static string infix
        {
            get
            {
                return ResourceManager.GetString("infix", resourceCulture);
            }
        }

        public static string infix_colon
        {
            get
            {
                return ResourceManager.GetString("infix_colon", resourceCulture);
            }
        }

        public static string info
        {
            get
            {
                return ResourceManager.GetString("info", resourceCulture);
            }
        }

        public static string info1
        {
            get
            {
                return ResourceManager.GetString("info1", resourceCulture);
            }
        }

        public static string info1_colon
        {
            get
            {
                return ResourceManager.GetString("info1_colon", resourceCulture);
            }
        }

        public static string inner_team_sort_colon
        {
            get
            {
                return ResourceManager.GetString("inner_team_sort_colon", resourceCulture);
            }
        }

        public static string inofficial_winner_time
        {
            get
            {
                return ResourceManager.GetString("inofficial_winner_time", resourceCulture);
            }
        }

        public static string inputbox_input_not_long_enough
        {
            get
            {
                return ResourceManager.GetString("inputbox_input_not_long_enough", resourceCulture);
            }
        }

        public static string InputFolderNotFoundException
        {
            get
            {
                return ResourceManager.GetString("InputFolderNotFoundException", resourceCulture);
            }
        }

        public static string InputFolderNotSetException
        {
            get
            {
                return ResourceManager.GetString("InputFolderNotSetException", resourceCulture);
            }
        }

        public static string insert_above
        {
            get
            {
                return ResourceManager.GetString("insert_above", resourceCulture);
            }
        }

        public static string insert_ukc_number_prompt
        {
            get
            {
                return ResourceManager.GetString("insert_ukc_number_prompt", resourceCulture);
            }
        }

        public static string install_restart_now
        {
            get
            {
                return ResourceManager.GetString("install_restart_now", resourceCulture);
            }
        }

        public static string intermediate_hint
        {
            get
            {
                return ResourceManager.GetString("intermediate_hint", resourceCulture);
            }
        }

        public static string intermediateheat
        {
            get
            {
                return ResourceManager.GetString("intermediateheat", resourceCulture);
            }
        }

        public static string IntermediateTime_delete_caption
        {
            get
            {
                return ResourceManager.GetString("IntermediateTime_delete_caption", resourceCulture);
            }
        }

        public static string IntermediateTime_delete_text
        {
            get
            {
                return ResourceManager.GetString("IntermediateTime_delete_text", resourceCulture);
            }
        }

        public static string intermediatetimes
        {
            get
            {
                return ResourceManager.GetString("intermediatetimes", resourceCulture);
            }
        }

        public static string intermediatetimes_execution_title
        {
            get
            {
                return ResourceManager.GetString("intermediatetimes_execution_title", resourceCulture);
            }
        }

        public static string IntermediateType_Finish
        {
            get
            {
                return ResourceManager.GetString("IntermediateType_Finish", resourceCulture);
            }
        }

        public static string IntermediateType_km
        {
            get
            {
                return ResourceManager.GetString("IntermediateType_km", resourceCulture);
            }
        }

        public static string IntermediateType_Mixed
        {
            get
            {
                return ResourceManager.GetString("IntermediateType_Mixed", resourceCulture);
            }
        }

        public static string IntermediateType_Other
        {
            get
            {
                return ResourceManager.GetString("IntermediateType_Other", resourceCulture);
            }
        }

        public static string IntermediateType_Round
        {
            get
            {
                return ResourceManager.GetString("IntermediateType_Round", resourceCulture);
            }
        }

        public static string internet_connection
        {
            get
            {
                return ResourceManager.GetString("internet_connection", resourceCulture);
            }
        }

        public static string internet_connection_required
        {
            get
            {
                return ResourceManager.GetString("internet_connection_required", resourceCulture);
            }
        }

        public static string interval
        {
            get
            {
                return ResourceManager.GetString("interval", resourceCulture);
            }
        }

        public static string interview
        {
            get
            {
                return ResourceManager.GetString("interview", resourceCulture);
            }
        }

        public static string interviews
        {
            get
            {
                return ResourceManager.GetString("interviews", resourceCulture);
            }
        }

        public static string invalid_entry_value_x
        {
            get
            {
                return ResourceManager.GetString("invalid_entry_value_x", resourceCulture);
            }
        }

        public static string ipadress
        {
            get
            {
                return ResourceManager.GetString("ipadress", resourceCulture);
            }
        }

        public static string ipc_import_entries_result
        {
            get
            {
                return ResourceManager.GetString("ipc_import_entries_result", resourceCulture);
            }
        }

        public static string ipc_import_sdms_result
        {
            get
            {
                return ResourceManager.GetString("ipc_import_sdms_result", resourceCulture);
            }
        }

        public static string ipc_import_entries_running
        {
            get
            {
                return ResourceManager.GetString("ipc_import_entries_running", resourceCulture);
            }
        }

        public static string ipc_import_performances_result
        {
            get
            {
                return ResourceManager.GetString("ipc_import_performances_result", resourceCulture);
            }
        }

        public static string is_statistics_available
        {
            get
            {
                return ResourceManager.GetString("is_statistics_available", resourceCulture);
            }
        }

        public static string isFinish
        {
            get
            {
                return ResourceManager.GetString("isFinish", resourceCulture);
            }
        }

        public static string isInternationalPrintout
        {
            get
            {
                return ResourceManager.GetString("isInternationalPrintout", resourceCulture);
            }
        }

        public static string isKilometer
        {
            get
            {
                return ResourceManager.GetString("isKilometer", resourceCulture);
            }
        }

        public static string isLap
        {
            get
            {
                return ResourceManager.GetString("isLap", resourceCulture);
            }
        }

        public static string IsMedalEvent
        {
            get
            {
                return ResourceManager.GetString("IsMedalEvent", resourceCulture);
            }
        }

        public static string IsOfficial
        {
            get
            {
                return ResourceManager.GetString("IsOfficial", resourceCulture);
            }
        }

        public static string issuer
        {
            get
            {
                return ResourceManager.GetString("issuer", resourceCulture);
            }
        }

        public static string italic
        {
            get
            {
                return ResourceManager.GetString("italic", resourceCulture);
            }
        }

        public static string italic_colon
        {
            get
            {
                return ResourceManager.GetString("italic_colon", resourceCulture);
            }
        }

        public static string iterator
        {
            get
            {
                return ResourceManager.GetString("iterator", resourceCulture);
            }
        }

        public static string iterator_formula_colon
        {
            get
            {
                return ResourceManager.GetString("iterator_formula_colon", resourceCulture);
            }
        }

        public static string IteratorList_MultiEntries
        {
            get
            {
                return ResourceManager.GetString("IteratorList_MultiEntries", resourceCulture);
            }
        }

        public static string IteratorList_SingleEntries
        {
            get
            {
                return ResourceManager.GetString("IteratorList_SingleEntries", resourceCulture);
            }
        }

        public static string IteratorList_SingleEntriesOnlyFirstRound
        {
            get
            {
                return ResourceManager.GetString("IteratorList_SingleEntriesOnlyFirstRound", resourceCulture);
            }
        }

        public static string IteratorList_SingleEntriesOnlyLastRound
        {
            get
            {
                return ResourceManager.GetString("IteratorList_SingleEntriesOnlyLastRound", resourceCulture);
            }
        }

        public static string IteratorList_SingleEntriesPartOfParent
        {
            get
            {
                return ResourceManager.GetString("IteratorList_SingleEntriesPartOfParent", resourceCulture);
            }
        }

        public static string ivc_close_caption
        {
            get
            {
                return ResourceManager.GetString("ivc_close_caption", resourceCulture);
            }
        }

        public static string ivc_close_text
        {
            get
            {
                return ResourceManager.GetString("ivc_close_text", resourceCulture);
            }
        }

        public static string joker_events
        {
            get
            {
                return ResourceManager.GetString("joker_events", resourceCulture);
            }
        }

        public static string jump_off
        {
            get
            {
                return ResourceManager.GetString("jump_off", resourceCulture);
            }
        }

        public static string keep_endurance_time_mask
        {
            get
            {
                return ResourceManager.GetString("keep_endurance_time_mask", resourceCulture);
            }
        }

        public static string keep_open
        {
            get
            {
                return ResourceManager.GetString("keep_open", resourceCulture);
            }
        }

        public static string kid_data_not_enough
        {
            get
            {
                return ResourceManager.GetString("kid_data_not_enough", resourceCulture);
            }
        }

        public static string kid_id
        {
            get
            {
                return ResourceManager.GetString("kid_id", resourceCulture);
            }
        }

        public static string Kids_Athletic_Competition
        {
            get
            {
                return ResourceManager.GetString("Kids_Athletic_Competition", resourceCulture);
            }
        }

        public static string kila
        {
            get
            {
                return ResourceManager.GetString("kila", resourceCulture);
            }
        }

        public static string kila_team_events
        {
            get
            {
                return ResourceManager.GetString("kila_team_events", resourceCulture);
            }
        }

        public static string KiLaPursuitRunStartlistMode
        {
            get
            {
                return ResourceManager.GetString("KiLaPursuitRunStartlistMode", resourceCulture);
            }
        }

        public static string KiLaRunDistributionStartlistMode
        {
            get
            {
                return ResourceManager.GetString("KiLaRunDistributionStartlistMode", resourceCulture);
            }
        }

        public static string kiLaTeamFeePerAthlete
        {
            get
            {
                return ResourceManager.GetString("kiLaTeamFeePerAthlete", resourceCulture);
            }
        }

        public static string KiLaTecTeamStartlistMode
        {
            get
            {
                return ResourceManager.GetString("KiLaTecTeamStartlistMode", resourceCulture);
            }
        }

        public static string ladv
        {
            get
            {
                return ResourceManager.GetString("ladv", resourceCulture);
            }
        }

        public static string ladv_disable_text
        {
            get
            {
                return ResourceManager.GetString("ladv_disable_text", resourceCulture);
            }
        }

        public static string ladv_discontinue_caption
        {
            get
            {
                return ResourceManager.GetString("ladv_discontinue_caption", resourceCulture);
            }
        }

        public static string ladv_discontinue_text
        {
            get
            {
                return ResourceManager.GetString("ladv_discontinue_text", resourceCulture);
            }
        }

        public static string ladv_export_caption
        {
            get
            {
                return ResourceManager.GetString("ladv_export_caption", resourceCulture);
            }
        }

        public static string ladv_import_caption
        {
            get
            {
                return ResourceManager.GetString("ladv_import_caption", resourceCulture);
            }
        }

        public static string lane
        {
            get
            {
                return ResourceManager.GetString("lane", resourceCulture);
            }
        }

        public static string lane_blocking
        {
            get
            {
                return ResourceManager.GetString("lane_blocking", resourceCulture);
            }
        }

        public static string lane_pos
        {
            get
            {
                return ResourceManager.GetString("lane_pos", resourceCulture);
            }
        }

        public static string lane_short
        {
            get
            {
                return ResourceManager.GetString("lane_short", resourceCulture);
            }
        }

        public static string LaneInfringement
        {
            get
            {
                return ResourceManager.GetString("LaneInfringement", resourceCulture);
            }
        }

        public static string LaneInfringement_Code
        {
            get
            {
                return ResourceManager.GetString("LaneInfringement_Code", resourceCulture);
            }
        }

        public static string lanes
        {
            get
            {
                return ResourceManager.GetString("lanes", resourceCulture);
            }
        }

        public static string bradatro
        {
            get
            {
                return ResourceManager.GetString("bradatro", resourceCulture);
            }
        }

        public static string bradatro_download
        {
            get
            {
                return ResourceManager.GetString("bradatro_download", resourceCulture);
            }
        }

        public static string bradatro_import
        {
            get
            {
                return ResourceManager.GetString("bradatro_import", resourceCulture);
            }
        }

        public static string bradatro_upload
        {
            get
            {
                return ResourceManager.GetString("bradatro_upload", resourceCulture);
            }
        }

        public static string norteno
        {
            get
            {
                return ResourceManager.GetString("norteno", resourceCulture);
            }
        }

        public static string norteno_basedata_received
        {
            get
            {
                return ResourceManager.GetString("norteno_basedata_received", resourceCulture);
            }
        }

        public static string norteno_connection_error
        {
            get
            {
                return ResourceManager.GetString("norteno_connection_error", resourceCulture);
            }
        }

        public static string norteno_converting
        {
            get
            {
                return ResourceManager.GetString("norteno_converting", resourceCulture);
            }
        }

        public static string norteno_dataflow
        {
            get
            {
                return ResourceManager.GetString("norteno_dataflow", resourceCulture);
            }
        }

        public static string norteno_downloading_competition
        {
            get
            {
                return ResourceManager.GetString("norteno_downloading_competition", resourceCulture);
            }
        }

        public static string norteno_general_error
        {
            get
            {
                return ResourceManager.GetString("norteno_general_error", resourceCulture);
            }
        }

        public static string norteno_idfilteractive
        {
            get
            {
                return ResourceManager.GetString("norteno_idfilteractive", resourceCulture);
            }
        }

        public static string norteno_import_success
        {
            get
            {
                return ResourceManager.GetString("norteno_import_success", resourceCulture);
            }
        }

        public static string norteno_licensing_information
        {
            get
            {
                return ResourceManager.GetString("norteno_licensing_information", resourceCulture);
            }
        }

        public static string norteno_licensing_norights
        {
            get
            {
                return ResourceManager.GetString("norteno_licensing_norights", resourceCulture);
            }
        }

        public static string norteno_licensing_successful
        {
            get
            {
                return ResourceManager.GetString("norteno_licensing_successful", resourceCulture);
            }
        }

        public static string norteno_loading_basedata
        {
            get
            {
                return ResourceManager.GetString("norteno_loading_basedata", resourceCulture);
            }
        }

        public static string norteno_loggedinas
        {
            get
            {
                return ResourceManager.GetString("norteno_loggedinas", resourceCulture);
            }
        }

        public static string norteno_merging_database
        {
            get
            {
                return ResourceManager.GetString("norteno_merging_database", resourceCulture);
            }
        }

        public static string norteno_resetlogin
        {
            get
            {
                return ResourceManager.GetString("norteno_resetlogin", resourceCulture);
            }
        }

        public static string norteno_transfercompetitions
        {
            get
            {
                return ResourceManager.GetString("norteno_transfercompetitions", resourceCulture);
            }
        }

        public static string BradaTroImportMultiSplit_KeepSplit
        {
            get
            {
                return ResourceManager.GetString("BradaTroImportMultiSplit_KeepSplit", resourceCulture);
            }
        }

        public static string BradaTroImportMultiSplit_KeepSplit_Hint
        {
            get
            {
                return ResourceManager.GetString("BradaTroImportMultiSplit_KeepSplit_Hint", resourceCulture);
            }
        }

        public static string BradaTroImportMultiSplit_MergeMulti
        {
            get
            {
                return ResourceManager.GetString("BradaTroImportMultiSplit_MergeMulti", resourceCulture);
            }
        }

        public static string BradaTroImportMultiSplit_MergeMulti_Hint
        {
            get
            {
                return ResourceManager.GetString("BradaTroImportMultiSplit_MergeMulti_Hint", resourceCulture);
            }
        }

        public static string BradaTroServer_Demo
        {
            get
            {
                return ResourceManager.GetString("BradaTroServer_Demo", resourceCulture);
            }
        }

        public static string BradaTroServer_Develop
        {
            get
            {
                return ResourceManager.GetString("BradaTroServer_Develop", resourceCulture);
            }
        }

        public static string BradaTroServer_Live
        {
            get
            {
                return ResourceManager.GetString("BradaTroServer_Live", resourceCulture);
            }
        }

        public static string language
        {
            get
            {
                return ResourceManager.GetString("language", resourceCulture);
            }
        }

        public static string language_change_restart_caption
        {
            get
            {
                return ResourceManager.GetString("language_change_restart_caption", resourceCulture);
            }
        }

        public static string language_change_restart_text
        {
            get
            {
                return ResourceManager.GetString("language_change_restart_text", resourceCulture);
            }
        }

        public static string lap_activate_upload
        {
            get
            {
                return ResourceManager.GetString("lap_activate_upload", resourceCulture);
            }
        }

        public static string lap_close_competition
        {
            get
            {
                return ResourceManager.GetString("lap_close_competition", resourceCulture);
            }
        }

        public static string lap_close_competition_no_waid_warning_caption
        {
            get
            {
                return ResourceManager.GetString("lap_close_competition_no_waid_warning_caption", resourceCulture);
            }
        }

        public static string lap_close_competition_no_waid_warning_text
        {
            get
            {
                return ResourceManager.GetString("lap_close_competition_no_waid_warning_text", resourceCulture);
            }
        }

        public static string lap_close_competition_warning_caption
        {
            get
            {
                return ResourceManager.GetString("lap_close_competition_warning_caption", resourceCulture);
            }
        }

        public static string lap_close_competition_warning_text
        {
            get
            {
                return ResourceManager.GetString("lap_close_competition_warning_text", resourceCulture);
            }
        }

        public static string lap_closed_need_reopen
        {
            get
            {
                return ResourceManager.GetString("lap_closed_need_reopen", resourceCulture);
            }
        }

        public static string lap_compclose_error
        {
            get
            {
                return ResourceManager.GetString("lap_compclose_error", resourceCulture);
            }
        }

        public static string lap_competition_closed_success
        {
            get
            {
                return ResourceManager.GetString("lap_competition_closed_success", resourceCulture);
            }
        }

        public static string lap_direct_link
        {
            get
            {
                return ResourceManager.GetString("lap_direct_link", resourceCulture);
            }
        }

        public static string lap_full_upload
        {
            get
            {
                return ResourceManager.GetString("lap_full_upload", resourceCulture);
            }
        }

        public static string lap_general_error
        {
            get
            {
                return ResourceManager.GetString("lap_general_error", resourceCulture);
            }
        }

        public static string lap_header
        {
            get
            {
                return ResourceManager.GetString("lap_header", resourceCulture);
            }
        }

        public static string lap_hideregcardstate
        {
            get
            {
                return ResourceManager.GetString("lap_hideregcardstate", resourceCulture);
            }
        }

        public static string lap_link_not_available
        {
            get
            {
                return ResourceManager.GetString("lap_link_not_available", resourceCulture);
            }
        }

        public static string lap_log
        {
            get
            {
                return ResourceManager.GetString("lap_log", resourceCulture);
            }
        }

        public static string lap_msg_automatic_send_first
        {
            get
            {
                return ResourceManager.GetString("lap_msg_automatic_send_first", resourceCulture);
            }
        }

        public static string lap_msg_send_full
        {
            get
            {
                return ResourceManager.GetString("lap_msg_send_full", resourceCulture);
            }
        }

        public static string lap_msg_send_full_in_progress
        {
            get
            {
                return ResourceManager.GetString("lap_msg_send_full_in_progress", resourceCulture);
            }
        }

        public static string lap_no_connection
        {
            get
            {
                return ResourceManager.GetString("lap_no_connection", resourceCulture);
            }
        }

        public static string lap_push_live_really_proceed
        {
            get
            {
                return ResourceManager.GetString("lap_push_live_really_proceed", resourceCulture);
            }
        }

        public static string lap_reopen_competition
        {
            get
            {
                return ResourceManager.GetString("lap_reopen_competition", resourceCulture);
            }
        }

        public static string lap_sending_fullpush
        {
            get
            {
                return ResourceManager.GetString("lap_sending_fullpush", resourceCulture);
            }
        }

        public static string lap_showcallroomtimes
        {
            get
            {
                return ResourceManager.GetString("lap_showcallroomtimes", resourceCulture);
            }
        }

        public static string lap_timetablemode
        {
            get
            {
                return ResourceManager.GetString("lap_timetablemode", resourceCulture);
            }
        }

        public static string lap_upload
        {
            get
            {
                return ResourceManager.GetString("lap_upload", resourceCulture);
            }
        }

        public static string lap_upload_failed_deactivate
        {
            get
            {
                return ResourceManager.GetString("lap_upload_failed_deactivate", resourceCulture);
            }
        }

        public static string lap_upload_resend
        {
            get
            {
                return ResourceManager.GetString("lap_upload_resend", resourceCulture);
            }
        }

        public static string sellelix
        {
            get
            {
                return ResourceManager.GetString("sellelix", resourceCulture);
            }
        }

        public static string sellelix_display
        {
            get
            {
                return ResourceManager.GetString("sellelix_display", resourceCulture);
            }
        }

        public static string LapServer_CymeTia
        {
            get
            {
                return ResourceManager.GetString("LapServer_CymeTia", resourceCulture);
            }
        }

        public static string LapServer_Internal
        {
            get
            {
                return ResourceManager.GetString("LapServer_Internal", resourceCulture);
            }
        }

        public static string LapServer_LapDemo
        {
            get
            {
                return ResourceManager.GetString("LapServer_LapDemo", resourceCulture);
            }
        }

        public static string LapServer_LapLive
        {
            get
            {
                return ResourceManager.GetString("LapServer_LapLive", resourceCulture);
            }
        }

        public static string LapServer_Localhost
        {
            get
            {
                return ResourceManager.GetString("LapServer_Localhost", resourceCulture);
            }
        }

        public static string last
        {
            get
            {
                return ResourceManager.GetString("last", resourceCulture);
            }
        }

        public static string last_change
        {
            get
            {
                return ResourceManager.GetString("last_change", resourceCulture);
            }
        }

        public static string last_round
        {
            get
            {
                return ResourceManager.GetString("last_round", resourceCulture);
            }
        }

        public static string lastname
        {
            get
            {
                return ResourceManager.GetString("lastname", resourceCulture);
            }
        }

        public static string lastname_colon
        {
            get
            {
                return ResourceManager.GetString("lastname_colon", resourceCulture);
            }
        }

        public static string lastname_is_required
        {
            get
            {
                return ResourceManager.GetString("lastname_is_required", resourceCulture);
            }
        }

        public static string late
        {
            get
            {
                return ResourceManager.GetString("late", resourceCulture);
            }
        }

        public static string late_submit
        {
            get
            {
                return ResourceManager.GetString("late_submit", resourceCulture);
            }
        }

        public static string LateConfirmationFee
        {
            get
            {
                return ResourceManager.GetString("LateConfirmationFee", resourceCulture);
            }
        }

        public static string latest_news
        {
            get
            {
                return ResourceManager.GetString("latest_news", resourceCulture);
            }
        }

        public static string LateStartRemark_Caption
        {
            get
            {
                return ResourceManager.GetString("LateStartRemark_Caption", resourceCulture);
            }
        }

        public static string left
        {
            get
            {
                return ResourceManager.GetString("left", resourceCulture);
            }
        }

        public static string legacy_printer
        {
            get
            {
                return ResourceManager.GetString("legacy_printer", resourceCulture);
            }
        }

        public static string legal
        {
            get
            {
                return ResourceManager.GetString("legal", resourceCulture);
            }
        }

        public static string legal_conditions
        {
            get
            {
                return ResourceManager.GetString("legal_conditions", resourceCulture);
            }
        }

        public static string legal_scroll_next
        {
            get
            {
                return ResourceManager.GetString("legal_scroll_next", resourceCulture);
            }
        }

        public static string LegendTags_BigQTech
        {
            get
            {
                return ResourceManager.GetString("LegendTags_BigQTech", resourceCulture);
            }
        }

        public static string LegendTags_smallQTech
        {
            get
            {
                return ResourceManager.GetString("LegendTags_smallQTech", resourceCulture);
            }
        }

        public static string level
        {
            get
            {
                return ResourceManager.GetString("level", resourceCulture);
            }
        }

        public static string libo_add_playlist
        {
            get
            {
                return ResourceManager.GetString("libo_add_playlist", resourceCulture);
            }
        }

        public static string libo_add_preparedInsert
        {
            get
            {
                return ResourceManager.GetString("libo_add_preparedInsert", resourceCulture);
            }
        }

        public static string libo_change_interval
        {
            get
            {
                return ResourceManager.GetString("libo_change_interval", resourceCulture);
            }
        }

        public static string libo_Connect_Feeds
        {
            get
            {
                return ResourceManager.GetString("libo_Connect_Feeds", resourceCulture);
            }
        }

        public static string libo_copy_preparedInsert
        {
            get
            {
                return ResourceManager.GetString("libo_copy_preparedInsert", resourceCulture);
            }
        }

        public static string libo_delete_playlist
        {
            get
            {
                return ResourceManager.GetString("libo_delete_playlist", resourceCulture);
            }
        }

        public static string libo_delete_playlistEntry
        {
            get
            {
                return ResourceManager.GetString("libo_delete_playlistEntry", resourceCulture);
            }
        }

        public static string libo_delete_playlistEntry_caption
        {
            get
            {
                return ResourceManager.GetString("libo_delete_playlistEntry_caption", resourceCulture);
            }
        }

        public static string libo_delete_playlistEntry_text
        {
            get
            {
                return ResourceManager.GetString("libo_delete_playlistEntry_text", resourceCulture);
            }
        }

        public static string libo_delete_preparedInsert
        {
            get
            {
                return ResourceManager.GetString("libo_delete_preparedInsert", resourceCulture);
            }
        }

        public static string libo_delete_preparedInserts_caption
        {
            get
            {
                return ResourceManager.GetString("libo_delete_preparedInserts_caption", resourceCulture);
            }
        }

        public static string libo_delete_preparedInserts_text
        {
            get
            {
                return ResourceManager.GetString("libo_delete_preparedInserts_text", resourceCulture);
            }
        }

        public static string libo_Disconnect_Feeds
        {
            get
            {
                return ResourceManager.GetString("libo_Disconnect_Feeds", resourceCulture);
            }
        }

        public static string libo_displayBoard
        {
            get
            {
                return ResourceManager.GetString("libo_displayBoard", resourceCulture);
            }
        }

        public static string libo_edit_group
        {
            get
            {
                return ResourceManager.GetString("libo_edit_group", resourceCulture);
            }
        }

        public static string libo_edit_playlist
        {
            get
            {
                return ResourceManager.GetString("libo_edit_playlist", resourceCulture);
            }
        }

        public static string libo_edit_preparedInsert
        {
            get
            {
                return ResourceManager.GetString("libo_edit_preparedInsert", resourceCulture);
            }
        }

        public static string libo_EventRecords
        {
            get
            {
                return ResourceManager.GetString("libo_EventRecords", resourceCulture);
            }
        }

        public static string libo_EventTitleHeat
        {
            get
            {
                return ResourceManager.GetString("libo_EventTitleHeat", resourceCulture);
            }
        }

        public static string libo_EventTitleRound
        {
            get
            {
                return ResourceManager.GetString("libo_EventTitleRound", resourceCulture);
            }
        }

        public static string libo_feed_label_output
        {
            get
            {
                return ResourceManager.GetString("libo_feed_label_output", resourceCulture);
            }
        }

        public static string libo_feed_label_preview
        {
            get
            {
                return ResourceManager.GetString("libo_feed_label_preview", resourceCulture);
            }
        }

        public static string libo_Feed1
        {
            get
            {
                return ResourceManager.GetString("libo_Feed1", resourceCulture);
            }
        }

        public static string libo_feeds
        {
            get
            {
                return ResourceManager.GetString("libo_feeds", resourceCulture);
            }
        }

        public static string libo_file_path
        {
            get
            {
                return ResourceManager.GetString("libo_file_path", resourceCulture);
            }
        }

        public static string libo_freetextTV_isMini
        {
            get
            {
                return ResourceManager.GetString("libo_freetextTV_isMini", resourceCulture);
            }
        }

        public static string libo_getEvent
        {
            get
            {
                return ResourceManager.GetString("libo_getEvent", resourceCulture);
            }
        }

        public static string libo_group_name
        {
            get
            {
                return ResourceManager.GetString("libo_group_name", resourceCulture);
            }
        }

        public static string libo_isMuted
        {
            get
            {
                return ResourceManager.GetString("libo_isMuted", resourceCulture);
            }
        }

        public static string libo_layout_caption
        {
            get
            {
                return ResourceManager.GetString("libo_layout_caption", resourceCulture);
            }
        }

        public static string libo_layout_header
        {
            get
            {
                return ResourceManager.GetString("libo_layout_header", resourceCulture);
            }
        }

        public static string libo_layout_text
        {
            get
            {
                return ResourceManager.GetString("libo_layout_text", resourceCulture);
            }
        }

        public static string libo_layout_textInfo
        {
            get
            {
                return ResourceManager.GetString("libo_layout_textInfo", resourceCulture);
            }
        }

        public static string libo_live_data
        {
            get
            {
                return ResourceManager.GetString("libo_live_data", resourceCulture);
            }
        }

        public static string libo_liveMultiView
        {
            get
            {
                return ResourceManager.GetString("libo_liveMultiView", resourceCulture);
            }
        }

        public static string libo_max_rank_colon
        {
            get
            {
                return ResourceManager.GetString("libo_max_rank_colon", resourceCulture);
            }
        }

        public static string libo_mode
        {
            get
            {
                return ResourceManager.GetString("libo_mode", resourceCulture);
            }
        }

        public static string libo_Output1
        {
            get
            {
                return ResourceManager.GetString("libo_Output1", resourceCulture);
            }
        }

        public static string libo_Output2
        {
            get
            {
                return ResourceManager.GetString("libo_Output2", resourceCulture);
            }
        }

        public static string libo_playlist
        {
            get
            {
                return ResourceManager.GetString("libo_playlist", resourceCulture);
            }
        }

        public static string libo_playlist_add_insert
        {
            get
            {
                return ResourceManager.GetString("libo_playlist_add_insert", resourceCulture);
            }
        }

        public static string libo_playlist_name
        {
            get
            {
                return ResourceManager.GetString("libo_playlist_name", resourceCulture);
            }
        }

        public static string libo_playlistEntry_duration
        {
            get
            {
                return ResourceManager.GetString("libo_playlistEntry_duration", resourceCulture);
            }
        }

        public static string libo_PlaylistEntry_moveUp
        {
            get
            {
                return ResourceManager.GetString("libo_PlaylistEntry_moveUp", resourceCulture);
            }
        }

        public static string libo_playlists
        {
            get
            {
                return ResourceManager.GetString("libo_playlists", resourceCulture);
            }
        }

        public static string libo_preparedInsert
        {
            get
            {
                return ResourceManager.GetString("libo_preparedInsert", resourceCulture);
            }
        }

        public static string libo_preparedInserts
        {
            get
            {
                return ResourceManager.GetString("libo_preparedInserts", resourceCulture);
            }
        }

        public static string libo_really_delete_preparedInsertsGroup
        {
            get
            {
                return ResourceManager.GetString("libo_really_delete_preparedInsertsGroup", resourceCulture);
            }
        }

        public static string libo_really_delete_preparedInsertsPlaylist
        {
            get
            {
                return ResourceManager.GetString("libo_really_delete_preparedInsertsPlaylist", resourceCulture);
            }
        }

        public static string libo_records
        {
            get
            {
                return ResourceManager.GetString("libo_records", resourceCulture);
            }
        }

        public static string libo_remove_liveHG_caption
        {
            get
            {
                return ResourceManager.GetString("libo_remove_liveHG_caption", resourceCulture);
            }
        }

        public static string libo_remove_liveHG_text
        {
            get
            {
                return ResourceManager.GetString("libo_remove_liveHG_text", resourceCulture);
            }
        }

        public static string libo_repeat
        {
            get
            {
                return ResourceManager.GetString("libo_repeat", resourceCulture);
            }
        }

        public static string libo_reset_time
        {
            get
            {
                return ResourceManager.GetString("libo_reset_time", resourceCulture);
            }
        }

        public static string libo_resultData
        {
            get
            {
                return ResourceManager.GetString("libo_resultData", resourceCulture);
            }
        }

        public static string libo_resultList
        {
            get
            {
                return ResourceManager.GetString("libo_resultList", resourceCulture);
            }
        }

        public static string libo_roundData_view
        {
            get
            {
                return ResourceManager.GetString("libo_roundData_view", resourceCulture);
            }
        }

        public static string libo_rt_background
        {
            get
            {
                return ResourceManager.GetString("libo_rt_background", resourceCulture);
            }
        }

        public static string libo_run_heats
        {
            get
            {
                return ResourceManager.GetString("libo_run_heats", resourceCulture);
            }
        }

        public static string libo_secondaryTime_short
        {
            get
            {
                return ResourceManager.GetString("libo_secondaryTime_short", resourceCulture);
            }
        }

        public static string libo_select_all
        {
            get
            {
                return ResourceManager.GetString("libo_select_all", resourceCulture);
            }
        }

        public static string libo_select_current
        {
            get
            {
                return ResourceManager.GetString("libo_select_current", resourceCulture);
            }
        }

        public static string libo_select_none
        {
            get
            {
                return ResourceManager.GetString("libo_select_none", resourceCulture);
            }
        }

        public static string libo_settings_display
        {
            get
            {
                return ResourceManager.GetString("libo_settings_display", resourceCulture);
            }
        }

        public static string libo_settings_eventTitle
        {
            get
            {
                return ResourceManager.GetString("libo_settings_eventTitle", resourceCulture);
            }
        }
    }
}
