namespace norririo.resources {
    public partial class ui {
        
        public static string please_set_wa_competition_id {
            get {
                return ResourceManager.GetString("please_set_wa_competition_id", resourceCulture);
            }
        }
        
        public static string please_wait_operation {
            get {
                return ResourceManager.GetString("please_wait_operation", resourceCulture);
            }
        }
        
        public static string please_wait_take_time {
            get {
                return ResourceManager.GetString("please_wait_take_time", resourceCulture);
            }
        }
        
        public static string po_split_days {
            get {
                return ResourceManager.GetString("po_split_days", resourceCulture);
            }
        }
        
        public static string points {
            get {
                return ResourceManager.GetString("points", resourceCulture);
            }
        }
        
        public static string points_correction {
            get {
                return ResourceManager.GetString("points_correction", resourceCulture);
            }
        }
        
        public static string points_correction_active {
            get {
                return ResourceManager.GetString("points_correction_active", resourceCulture);
            }
        }
        
        public static string points_correction_value {
            get {
                return ResourceManager.GetString("points_correction_value", resourceCulture);
            }
        }
        
        public static string points_override {
            get {
                return ResourceManager.GetString("points_override", resourceCulture);
            }
        }
        
        public static string points_override_active {
            get {
                return ResourceManager.GetString("points_override_active", resourceCulture);
            }
        }
        
        public static string points_table {
            get {
                return ResourceManager.GetString("points_table", resourceCulture);
            }
        }

        public static string pool_merge_caption
        {
            get
            {
                return ResourceManager.GetString("pool_merge_caption", resourceCulture);
            }
        }

        public static string pool_merge_success
        {
            get
            {
                return ResourceManager.GetString("pool_merge_success", resourceCulture);
            }
        }

        public static string pool_merge_text
        {
            get
            {
                return ResourceManager.GetString("pool_merge_text", resourceCulture);
            }
        }

        public static string pool_merge_this_caption
        {
            get
            {
                return ResourceManager.GetString("pool_merge_this_caption", resourceCulture);
            }
        }

        public static string pool_merge_this_text
        {
            get
            {
                return ResourceManager.GetString("pool_merge_this_text", resourceCulture);
            }
        }

        public static string port {
            get {
                return ResourceManager.GetString("port", resourceCulture);
            }
        }
        
        public static string pos_printer {
            get {
                return ResourceManager.GetString("pos_printer", resourceCulture);
            }
        }
        
        public static string position {
            get {
                return ResourceManager.GetString("position", resourceCulture);
            }
        }
        
        public static string position_short {
            get {
                return ResourceManager.GetString("position_short", resourceCulture);
            }
        }
        
        public static string postfix_colon {
            get {
                return ResourceManager.GetString("postfix_colon", resourceCulture);
            }
        }
        
        public static string prc_close_caption {
            get {
                return ResourceManager.GetString("prc_close_caption", resourceCulture);
            }
        }
        
        public static string prc_close_text {
            get {
                return ResourceManager.GetString("prc_close_text", resourceCulture);
            }
        }
        
        public static string pre_round_result {
            get {
                return ResourceManager.GetString("pre_round_result", resourceCulture);
            }
        }
        
        public static string prefix_colon {
            get {
                return ResourceManager.GetString("prefix_colon", resourceCulture);
            }
        }
        
        public static string preliminary {
            get {
                return ResourceManager.GetString("preliminary", resourceCulture);
            }
        }
        
        public static string preliminaryheat {
            get {
                return ResourceManager.GetString("preliminaryheat", resourceCulture);
            }
        }
        
        public static string present_elements {
            get {
                return ResourceManager.GetString("present_elements", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string previous {
            get {
                return ResourceManager.GetString("previous", resourceCulture);
            }
        }
        
        public static string print {
            get {
                return ResourceManager.GetString("print", resourceCulture);
            }
        }
        
        public static string print_borders {
            get {
                return ResourceManager.GetString("print_borders", resourceCulture);
            }
        }
        
        public static string print_break_after_club {
            get {
                return ResourceManager.GetString("print_break_after_club", resourceCulture);
            }
        }
        
        public static string print_certificate {
            get {
                return ResourceManager.GetString("print_certificate", resourceCulture);
            }
        }
        
        public static string print_certificate_render_error {
            get {
                return ResourceManager.GetString("print_certificate_render_error", resourceCulture);
            }
        }
        
        public static string print_dispatcher {
            get {
                return ResourceManager.GetString("print_dispatcher", resourceCulture);
            }
        }
        
        public static string print_empty_column {
            get {
                return ResourceManager.GetString("print_empty_column", resourceCulture);
            }
        }
        
        public static string print_error {
            get {
                return ResourceManager.GetString("print_error", resourceCulture);
            }
        }
        
        public static string print_error_no_children {
            get {
                return ResourceManager.GetString("print_error_no_children", resourceCulture);
            }
        }
        
        public static string print_executionlist {
            get {
                return ResourceManager.GetString("print_executionlist", resourceCulture);
            }
        }
        
        public static string print_exportentryinfos {
            get {
                return ResourceManager.GetString("print_exportentryinfos", resourceCulture);
            }
        }
        
        public static string print_Feelist_no_content_Warning {
            get {
                return ResourceManager.GetString("print_Feelist_no_content_Warning", resourceCulture);
            }
        }
        
        public static string print_gridlines {
            get {
                return ResourceManager.GetString("print_gridlines", resourceCulture);
            }
        }
        
        public static string print_no_elements_warning {
            get {
                return ResourceManager.GetString("print_no_elements_warning", resourceCulture);
            }
        }
        
        public static string print_no_round_from_to {
            get {
                return ResourceManager.GetString("print_no_round_from_to", resourceCulture);
            }
        }
        
        public static string print_no_round_single {
            get {
                return ResourceManager.GetString("print_no_round_single", resourceCulture);
            }
        }
        
        public static string print_part_points {
            get {
                return ResourceManager.GetString("print_part_points", resourceCulture);
            }
        }
        
        public static string print_part_rank {
            get {
                return ResourceManager.GetString("print_part_rank", resourceCulture);
            }
        }
        
        public static string print_part_results {
            get {
                return ResourceManager.GetString("print_part_results", resourceCulture);
            }
        }
        
        public static string print_pdf_error {
            get {
                return ResourceManager.GetString("print_pdf_error", resourceCulture);
            }
        }
        
        public static string print_pdf_no_document {
            get {
                return ResourceManager.GetString("print_pdf_no_document", resourceCulture);
            }
        }
        
        public static string print_pdf_success {
            get {
                return ResourceManager.GetString("print_pdf_success", resourceCulture);
            }
        }
        
        public static string print_progress_info {
            get {
                return ResourceManager.GetString("print_progress_info", resourceCulture);
            }
        }
        
        public static string print_ReceiptCopy_for_canceledStarts {
            get {
                return ResourceManager.GetString("print_ReceiptCopy_for_canceledStarts", resourceCulture);
            }
        }
        
        public static string print_results {
            get {
                return ResourceManager.GetString("print_results", resourceCulture);
            }
        }
        
        public static string print_splash_load_blocks {
            get {
                return ResourceManager.GetString("print_splash_load_blocks", resourceCulture);
            }
        }
        
        public static string print_startlist {
            get {
                return ResourceManager.GetString("print_startlist", resourceCulture);
            }
        }
        
        public static string print_teamrelays {
            get {
                return ResourceManager.GetString("print_teamrelays", resourceCulture);
            }
        }
        
        public static string print_year {
            get {
                return ResourceManager.GetString("print_year", resourceCulture);
            }
        }
        
        public static string printall {
            get {
                return ResourceManager.GetString("printall", resourceCulture);
            }
        }
        
        public static string printAllClubsInOverview {
            get {
                return ResourceManager.GetString("printAllClubsInOverview", resourceCulture);
            }
        }
        
        public static string printAppendCompetitionReport {
            get {
                return ResourceManager.GetString("printAppendCompetitionReport", resourceCulture);
            }
        }
        
        public static string PrintBib {
            get {
                return ResourceManager.GetString("PrintBib", resourceCulture);
            }
        }
        
        public static string printblanko {
            get {
                return ResourceManager.GetString("printblanko", resourceCulture);
            }
        }
        
        public static string printcallroomtime {
            get {
                return ResourceManager.GetString("printcallroomtime", resourceCulture);
            }
        }

        public static string printRegistrationTimeHeader {
            get {
                return ResourceManager.GetString("printRegistrationTimeHeader", resourceCulture);
            }
        }

        public static string printCallroomTimeHeader
        {
            get
            {
                return ResourceManager.GetString("printCallroomTimeHeader", resourceCulture);
            }
        }
        
        public static string printclasscolumn {
            get {
                return ResourceManager.GetString("printclasscolumn", resourceCulture);
            }
        }
        
        public static string PrintClub {
            get {
                return ResourceManager.GetString("PrintClub", resourceCulture);
            }
        }
        
        public static string printcode {
            get {
                return ResourceManager.GetString("printcode", resourceCulture);
            }
        }
        
        public static string printcount {
            get {
                return ResourceManager.GetString("printcount", resourceCulture);
            }
        }
        
        public static string printcount_enduranceteam {
            get {
                return ResourceManager.GetString("printcount_enduranceteam", resourceCulture);
            }
        }
        
        public static string printcount_multi {
            get {
                return ResourceManager.GetString("printcount_multi", resourceCulture);
            }
        }
        
        public static string printcount_relay {
            get {
                return ResourceManager.GetString("printcount_relay", resourceCulture);
            }
        }
        
        public static string printcount_run {
            get {
                return ResourceManager.GetString("printcount_run", resourceCulture);
            }
        }
        
        public static string printcount_single {
            get {
                return ResourceManager.GetString("printcount_single", resourceCulture);
            }
        }
        
        public static string printcount_team {
            get {
                return ResourceManager.GetString("printcount_team", resourceCulture);
            }
        }
        
        public static string printcriteria_colon {
            get {
                return ResourceManager.GetString("printcriteria_colon", resourceCulture);
            }
        }
        
        public static string PrintEmptyEntryValue {
            get {
                return ResourceManager.GetString("PrintEmptyEntryValue", resourceCulture);
            }
        }
        
        public static string printemptylanes {
            get {
                return ResourceManager.GetString("printemptylanes", resourceCulture);
            }
        }
        
        public static string printemptytechpositions {
            get {
                return ResourceManager.GetString("printemptytechpositions", resourceCulture);
            }
        }
        
        public static string printEntryExecutionInfo {
            get {
                return ResourceManager.GetString("printEntryExecutionInfo", resourceCulture);
            }
        }
        
        public static string PrintEntryValue {
            get {
                return ResourceManager.GetString("PrintEntryValue", resourceCulture);
            }
        }
        
        public static string printer {
            get {
                return ResourceManager.GetString("printer", resourceCulture);
            }
        }
        
        public static string printer_error_exception {
            get {
                return ResourceManager.GetString("printer_error_exception", resourceCulture);
            }
        }
        
        public static string printEventExecutionInfo {
            get {
                return ResourceManager.GetString("printEventExecutionInfo", resourceCulture);
            }
        }
        
        public static string PrintEventType_All {
            get {
                return ResourceManager.GetString("PrintEventType_All", resourceCulture);
            }
        }
        
        public static string PrintEventType_HorizontalJump {
            get {
                return ResourceManager.GetString("PrintEventType_HorizontalJump", resourceCulture);
            }
        }
        
        public static string PrintEventType_Multi {
            get {
                return ResourceManager.GetString("PrintEventType_Multi", resourceCulture);
            }
        }
        
        public static string PrintEventType_OnlySingle {
            get {
                return ResourceManager.GetString("PrintEventType_OnlySingle", resourceCulture);
            }
        }
        
        public static string PrintEventType_Run {
            get {
                return ResourceManager.GetString("PrintEventType_Run", resourceCulture);
            }
        }
        
        public static string PrintEventType_Technical {
            get {
                return ResourceManager.GetString("PrintEventType_Technical", resourceCulture);
            }
        }
        
        public static string PrintEventType_Throw {
            get {
                return ResourceManager.GetString("PrintEventType_Throw", resourceCulture);
            }
        }
        
        public static string PrintEventType_VerticalJump {
            get {
                return ResourceManager.GetString("PrintEventType_VerticalJump", resourceCulture);
            }
        }
        
        public static string printexplicitwind {
            get {
                return ResourceManager.GetString("printexplicitwind", resourceCulture);
            }
        }
        
        public static string printExtraEntryInfos {
            get {
                return ResourceManager.GetString("printExtraEntryInfos", resourceCulture);
            }
        }
        
        public static string PrintFeeReceipt {
            get {
                return ResourceManager.GetString("PrintFeeReceipt", resourceCulture);
            }
        }
        
        public static string printfromto {
            get {
                return ResourceManager.GetString("printfromto", resourceCulture);
            }
        }
        
        public static string printHipNumber {
            get {
                return ResourceManager.GetString("printHipNumber", resourceCulture);
            }
        }

        public static string printing {
            get {
                return ResourceManager.GetString("printing", resourceCulture);
            }
        }

        public static string printing_centerblock_image {
            get {
                return ResourceManager.GetString("printing_centerblock_image", resourceCulture);
            }
        }

        public static string printing_centerblock_text {
            get {
                return ResourceManager.GetString("printing_centerblock_text", resourceCulture);
            }
        }
        
        public static string printing_header_firstline
        {
            get {
                return ResourceManager.GetString("printing_header_firstline", resourceCulture);
            }
        }

        public static string printing_header_secondline
        {
            get {
                return ResourceManager.GetString("printing_header_secondline", resourceCulture);
            }
        }

        public static string printing_lastname_uppercase
        {
            get {
                return ResourceManager.GetString("printing_lastname_uppercase", resourceCulture);
            }
        }

        public static string printing_leftblock_image {
            get {
                return ResourceManager.GetString("printing_leftblock_image", resourceCulture);
            }
        }

        public static string printing_leftblock_text {
            get {
                return ResourceManager.GetString("printing_leftblock_text", resourceCulture);
            }
        }
        
        public static string printing_overheader_image {
            get {
                return ResourceManager.GetString("printing_overheader_image", resourceCulture);
            }
        }

        public static string printing_rightblock_image {
            get {
                return ResourceManager.GetString("printing_rightblock_image", resourceCulture);
            }
        }

        public static string printing_rightblock_text {
            get {
                return ResourceManager.GetString("printing_rightblock_text", resourceCulture);
            }
        }

        public static string printing_topblock_image {
            get {
                return ResourceManager.GetString("printing_topblock_image", resourceCulture);
            }
        }

        public static string printing_topblock_text {
            get {
                return ResourceManager.GetString("printing_topblock_text", resourceCulture);
            }
        }

        public static string printing_underfooter_image {
            get {
                return ResourceManager.GetString("printing_underfooter_image", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_Croatian {
            get {
                return ResourceManager.GetString("PrintingLanguage_Croatian", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_Dutch {
            get {
                return ResourceManager.GetString("PrintingLanguage_Dutch", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_English {
            get {
                return ResourceManager.GetString("PrintingLanguage_English", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_French {
            get {
                return ResourceManager.GetString("PrintingLanguage_French", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_German {
            get {
                return ResourceManager.GetString("PrintingLanguage_German", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_Italian {
            get {
                return ResourceManager.GetString("PrintingLanguage_Italian", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_Norwegian {
            get {
                return ResourceManager.GetString("PrintingLanguage_Norwegian", resourceCulture);
            }
        }

        public static string PrintingLanguage_Russian
        {
            get
            {
                return ResourceManager.GetString("PrintingLanguage_Russian", resourceCulture);
            }
        }

        public static string PrintingLanguage_Slovenian {
            get {
                return ResourceManager.GetString("PrintingLanguage_Slovenian", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_Swedish {
            get {
                return ResourceManager.GetString("PrintingLanguage_Swedish", resourceCulture);
            }
        }
        
        public static string PrintingLanguage_SwissGerman {
            get {
                return ResourceManager.GetString("PrintingLanguage_SwissGerman", resourceCulture);
            }
        }
        
        public static string printintermediatetimes {
            get {
                return ResourceManager.GetString("printintermediatetimes", resourceCulture);
            }
        }
        
        public static string printlandscape {
            get {
                return ResourceManager.GetString("printlandscape", resourceCulture);
            }
        }
        
        public static string printlayout {
            get {
                return ResourceManager.GetString("printlayout", resourceCulture);
            }
        }
        
        public static string printlisttype {
            get {
                return ResourceManager.GetString("printlisttype", resourceCulture);
            }
        }
        
        public static string printmultievals {
            get {
                return ResourceManager.GetString("printmultievals", resourceCulture);
            }
        }
        
        public static string printOnlyOneAthlete {
            get {
                return ResourceManager.GetString("printOnlyOneAthlete", resourceCulture);
            }
        }
        
        public static string printpivotcolorbars {
            get {
                return ResourceManager.GetString("printpivotcolorbars", resourceCulture);
            }
        }
        
        public static string printpoints {
            get {
                return ResourceManager.GetString("printpoints", resourceCulture);
            }
        }
        
        public static string printpreview {
            get {
                return ResourceManager.GetString("printpreview", resourceCulture);
            }
        }

        public static string printRaceAnalysis
        {
            get {
                return ResourceManager.GetString("printRaceAnalysis", resourceCulture);
            }
        }
        
        public static string printrange {
            get {
                return ResourceManager.GetString("printrange", resourceCulture);
            }
        }
        
        public static string printranks {
            get {
                return ResourceManager.GetString("printranks", resourceCulture);
            }
        }
        
        public static string printranks_colon {
            get {
                return ResourceManager.GetString("printranks_colon", resourceCulture);
            }
        }
        
        public static string printReactionTimes {
            get {
                return ResourceManager.GetString("printReactionTimes", resourceCulture);
            }
        }
        
        public static string PrintReceiptCopy {
            get {
                return ResourceManager.GetString("PrintReceiptCopy", resourceCulture);
            }
        }
        
        public static string printRecordHeader {
            get {
                return ResourceManager.GetString("printRecordHeader", resourceCulture);
            }
        }
        
        public static string printRegion {
            get {
                return ResourceManager.GetString("printRegion", resourceCulture);
            }
        }
        
        public static string PrintRegistrationCard {
            get {
                return ResourceManager.GetString("PrintRegistrationCard", resourceCulture);
            }
        }
        
        public static string PrintRelayMembers {
            get {
                return ResourceManager.GetString("PrintRelayMembers", resourceCulture);
            }
        }
        
        public static string PrintRelayMembersDetailed {
            get {
                return ResourceManager.GetString("PrintRelayMembersDetailed", resourceCulture);
            }
        }
        
        public static string printresolvecategories {
            get {
                return ResourceManager.GetString("printresolvecategories", resourceCulture);
            }
        }
        
        public static string printsbpb {
            get {
                return ResourceManager.GetString("printsbpb", resourceCulture);
            }
        }
        
        public static string printsingle {
            get {
                return ResourceManager.GetString("printsingle", resourceCulture);
            }
        }
        
        public static string printsort {
            get {
                return ResourceManager.GetString("printsort", resourceCulture);
            }
        }
        
        public static string printsort_colon {
            get {
                return ResourceManager.GetString("printsort_colon", resourceCulture);
            }
        }
        
        public static string printsplitclasses {
            get {
                return ResourceManager.GetString("printsplitclasses", resourceCulture);
            }
        }
        
        public static string printsplittechnical {
            get {
                return ResourceManager.GetString("printsplittechnical", resourceCulture);
            }
        }
        
        public static string printsquadcolumn {
            get {
                return ResourceManager.GetString("printsquadcolumn", resourceCulture);
            }
        }
        
        public static string printStandLine {
            get {
                return ResourceManager.GetString("printStandLine", resourceCulture);
            }
        }
        
        public static string printtimetableheatgroups {
            get {
                return ResourceManager.GetString("printtimetableheatgroups", resourceCulture);
            }
        }
        
        public static string Printtypes_AltEval {
            get {
                return ResourceManager.GetString("Printtypes_AltEval", resourceCulture);
            }
        }
        
        public static string Printtypes_Appeallist {
            get {
                return ResourceManager.GetString("Printtypes_Appeallist", resourceCulture);
            }
        }
        
        public static string Printtypes_CompetitionEnduranceReport {
            get {
                return ResourceManager.GetString("Printtypes_CompetitionEnduranceReport", resourceCulture);
            }
        }
        
        public static string Printtypes_CompetitionReport {
            get {
                return ResourceManager.GetString("Printtypes_CompetitionReport", resourceCulture);
            }
        }
        
        public static string Printtypes_CompetitorList {
            get {
                return ResourceManager.GetString("Printtypes_CompetitorList", resourceCulture);
            }
        }
        
        public static string Printtypes_EnduranceResults {
            get {
                return ResourceManager.GetString("Printtypes_EnduranceResults", resourceCulture);
            }
        }
        
        public static string Printtypes_EnduranceTeamResults {
            get {
                return ResourceManager.GetString("Printtypes_EnduranceTeamResults", resourceCulture);
            }
        }
        
        public static string Printtypes_Entrylist {
            get {
                return ResourceManager.GetString("Printtypes_Entrylist", resourceCulture);
            }
        }
        
        public static string Printtypes_EntryOverview {
            get {
                return ResourceManager.GetString("Printtypes_EntryOverview", resourceCulture);
            }
        }
        
        public static string Printtypes_Executionlist {
            get {
                return ResourceManager.GetString("Printtypes_Executionlist", resourceCulture);
            }
        }
        
        public static string Printtypes_Feelist {
            get {
                return ResourceManager.GetString("Printtypes_Feelist", resourceCulture);
            }
        }
        
        public static string Printtypes_FlashQuotes {
            get {
                return ResourceManager.GetString("Printtypes_FlashQuotes", resourceCulture);
            }
        }
        
        public static string Printtypes_InternationalConfirmationlist {
            get {
                return ResourceManager.GetString("Printtypes_InternationalConfirmationlist", resourceCulture);
            }
        }
        
        public static string Printtypes_Medalstanding {
            get {
                return ResourceManager.GetString("Printtypes_Medalstanding", resourceCulture);
            }
        }
        
        public static string Printtypes_MultiAltEval {
            get {
                return ResourceManager.GetString("Printtypes_MultiAltEval", resourceCulture);
            }
        }
        
        public static string Printtypes_MultiAppeallist {
            get {
                return ResourceManager.GetString("Printtypes_MultiAppeallist", resourceCulture);
            }
        }
        
        public static string Printtypes_MultiEntrylist {
            get {
                return ResourceManager.GetString("Printtypes_MultiEntrylist", resourceCulture);
            }
        }
        
        public static string Printtypes_MultievaluationResults {
            get {
                return ResourceManager.GetString("Printtypes_MultievaluationResults", resourceCulture);
            }
        }
        
        public static string Printtypes_MultiTeamResults {
            get {
                return ResourceManager.GetString("Printtypes_MultiTeamResults", resourceCulture);
            }
        }
        
        public static string Printtypes_Pivotchart {
            get {
                return ResourceManager.GetString("Printtypes_Pivotchart", resourceCulture);
            }
        }
        
        public static string Printtypes_Presslist {
            get {
                return ResourceManager.GetString("Printtypes_Presslist", resourceCulture);
            }
        }
        
        public static string Printtypes_RecordsSet {
            get {
                return ResourceManager.GetString("Printtypes_RecordsSet", resourceCulture);
            }
        }
        
        public static string Printtypes_ResultOverview {
            get {
                return ResourceManager.GetString("Printtypes_ResultOverview", resourceCulture);
            }
        }
        
        public static string Printtypes_ResultsQR {
            get {
                return ResourceManager.GetString("Printtypes_ResultsQR", resourceCulture);
            }
        }
        
        public static string Printtypes_RoundCounter {
            get {
                return ResourceManager.GetString("Printtypes_RoundCounter", resourceCulture);
            }
        }
        
        public static string Printtypes_SingleResults {
            get {
                return ResourceManager.GetString("Printtypes_SingleResults", resourceCulture);
            }
        }
        
        public static string Printtypes_Squadlist {
            get {
                return ResourceManager.GetString("Printtypes_Squadlist", resourceCulture);
            }
        }
        
        public static string Printtypes_Startlist {
            get {
                return ResourceManager.GetString("Printtypes_Startlist", resourceCulture);
            }
        }
        
        public static string Printtypes_Statistics {
            get {
                return ResourceManager.GetString("Printtypes_Statistics", resourceCulture);
            }
        }
        
        public static string Printtypes_SwissStartFee {
            get {
                return ResourceManager.GetString("Printtypes_SwissStartFee", resourceCulture);
            }
        }
        
        public static string Printtypes_Teamlist {
            get {
                return ResourceManager.GetString("Printtypes_Teamlist", resourceCulture);
            }
        }
        
        public static string Printtypes_Timetable {
            get {
                return ResourceManager.GetString("Printtypes_Timetable", resourceCulture);
            }
        }
        
        public static string Printtypes_TotalResult {
            get {
                return ResourceManager.GetString("Printtypes_TotalResult", resourceCulture);
            }
        }
        
        public static string printuntilevent {
            get {
                return ResourceManager.GetString("printuntilevent", resourceCulture);
            }
        }
        
        public static string printuntilevent_colon {
            get {
                return ResourceManager.GetString("printuntilevent_colon", resourceCulture);
            }
        }
        
        public static string printvalueselection_colon {
            get {
                return ResourceManager.GetString("printvalueselection_colon", resourceCulture);
            }
        }
        
        public static string printWithOverview {
            get {
                return ResourceManager.GetString("printWithOverview", resourceCulture);
            }
        }
        
        public static string priority {
            get {
                return ResourceManager.GetString("priority", resourceCulture);
            }
        }
        
        public static string project {
            get {
                return ResourceManager.GetString("project", resourceCulture);
            }
        }
        
        public static string protest_overlay {
            get {
                return ResourceManager.GetString("protest_overlay", resourceCulture);
            }
        }
        
        public static string publish {
            get {
                return ResourceManager.GetString("publish", resourceCulture);
            }
        }
        
        public static string publish_on_lap {
            get {
                return ResourceManager.GetString("publish_on_lap", resourceCulture);
            }
        }
        
        public static string publish_on_lap_question {
            get {
                return ResourceManager.GetString("publish_on_lap_question", resourceCulture);
            }
        }
        
        public static string publish_on_lap_successful_prompt {
            get {
                return ResourceManager.GetString("publish_on_lap_successful_prompt", resourceCulture);
            }
        }
        
        public static string pull_digiregman {
            get {
                return ResourceManager.GetString("pull_digiregman", resourceCulture);
            }
        }
        
        public static string digiregman_no_connection {
            get {
                return ResourceManager.GetString("digiregman_no_connection", resourceCulture);
            }
        }
        
        public static string digiregman_no_connection_caption
        {
            get
            {
                return ResourceManager.GetString("digiregman_no_connection_caption", resourceCulture);
            }
        }
        
        public static string pull_sb_pb {
            get {
                return ResourceManager.GetString("pull_sb_pb", resourceCulture);
            }
        }
        
        public static string punchclasses {
            get {
                return ResourceManager.GetString("punchclasses", resourceCulture);
            }
        }
        
        public static string push_competitionreport {
            get {
                return ResourceManager.GetString("push_competitionreport", resourceCulture);
            }
        }
        
        public static string push_competitorlist {
            get {
                return ResourceManager.GetString("push_competitorlist", resourceCulture);
            }
        }
        
        public static string push_documents {
            get {
                return ResourceManager.GetString("push_documents", resourceCulture);
            }
        }
        
        public static string push_entrylist {
            get {
                return ResourceManager.GetString("push_entrylist", resourceCulture);
            }
        }
        
        public static string push_resultlist {
            get {
                return ResourceManager.GetString("push_resultlist", resourceCulture);
            }
        }
        
        public static string qr_code {
            get {
                return ResourceManager.GetString("qr_code", resourceCulture);
            }
        }
        
        public static string quali_type {
            get {
                return ResourceManager.GetString("quali_type", resourceCulture);
            }
        }
        
        public static string qualification {
            get {
                return ResourceManager.GetString("qualification", resourceCulture);
            }
        }
        
        public static string qualification_counts {
            get {
                return ResourceManager.GetString("qualification_counts", resourceCulture);
            }
        }
        
        public static string qualification_overview {
            get {
                return ResourceManager.GetString("qualification_overview", resourceCulture);
            }
        }
        
        public static string qualification_settings {
            get {
                return ResourceManager.GetString("qualification_settings", resourceCulture);
            }
        }
        
        public static string qualification_short {
            get {
                return ResourceManager.GetString("qualification_short", resourceCulture);
            }
        }
        
        public static string QualificationInfo_best_of_heat {
            get {
                return ResourceManager.GetString("QualificationInfo_best_of_heat", resourceCulture);
            }
        }
        
        public static string QualificationInfo_fastest {
            get {
                return ResourceManager.GetString("QualificationInfo_fastest", resourceCulture);
            }
        }
        
        public static string QualificationInfo_min_competitors {
            get {
                return ResourceManager.GetString("QualificationInfo_min_competitors", resourceCulture);
            }
        }
        
        public static string QualificationInfo_min_value {
            get {
                return ResourceManager.GetString("QualificationInfo_min_value", resourceCulture);
            }
        }
        
        public static string QualificationInfo_nothing_set {
            get {
                return ResourceManager.GetString("QualificationInfo_nothing_set", resourceCulture);
            }
        }
        
        public static string qualified {
            get {
                return ResourceManager.GetString("qualified", resourceCulture);
            }
        }
        
        public static string qualified_by_draw {
            get {
                return ResourceManager.GetString("qualified_by_draw", resourceCulture);
            }
        }
        
        public static string qualified_by_jury {
            get {
                return ResourceManager.GetString("qualified_by_jury", resourceCulture);
            }
        }
        
        public static string qualified_by_referee {
            get {
                return ResourceManager.GetString("qualified_by_referee", resourceCulture);
            }
        }
        
        public static string qualified_for_next_round {
            get {
                return ResourceManager.GetString("qualified_for_next_round", resourceCulture);
            }
        }

        public static string quick_search {
            get {
                return ResourceManager.GetString("quick_search", resourceCulture);
            }
        }

        public static string quickSetTeamSM
        {
            get
            {
                return ResourceManager.GetString("quickSetTeamSM", resourceCulture);
            }
        }

        public static string radius {
            get {
                return ResourceManager.GetString("radius", resourceCulture);
            }
        }
        
        public static string random {
            get {
                return ResourceManager.GetString("random", resourceCulture);
            }
        }
        
        public static string rank {
            get {
                return ResourceManager.GetString("rank", resourceCulture);
            }
        }

        public static string rank_colon {
            get {
                return ResourceManager.GetString("rank_colon", resourceCulture);
            }
        }

        public static string rank_short {
            get {
                return ResourceManager.GetString("rank_short", resourceCulture);
            }
        }

        public static string ranks {
            get {
                return ResourceManager.GetString("ranks", resourceCulture);
            }
        }

        public static string reaction_time {
            get {
                return ResourceManager.GetString("reaction_time", resourceCulture);
            }
        }
        
        public static string reaction_times {
            get {
                return ResourceManager.GetString("reaction_times", resourceCulture);
            }
        }
        
        public static string reaction_times_execution_title {
            get {
                return ResourceManager.GetString("reaction_times_execution_title", resourceCulture);
            }
        }
        
        public static string reactiontime {
            get {
                return ResourceManager.GetString("reactiontime", resourceCulture);
            }
        }
        
        public static string reactiontime_short {
            get {
                return ResourceManager.GetString("reactiontime_short", resourceCulture);
            }
        }
        
        public static string reactiontimes {
            get {
                return ResourceManager.GetString("reactiontimes", resourceCulture);
            }
        }

        public static string read_from_globals
        {
            get
            {
                return ResourceManager.GetString("read_from_globals", resourceCulture);
            }
        }

        public static string real_start_time
        {
            get
            {
                return ResourceManager.GetString("real_start_time", resourceCulture);
            }
        }

        public static string really_add_all_classes_prompt {
            get {
                return ResourceManager.GetString("really_add_all_classes_prompt", resourceCulture);
            }
        }
        
        public static string really_add_all_classes_title {
            get {
                return ResourceManager.GetString("really_add_all_classes_title", resourceCulture);
            }
        }
        
        public static string really_close_liveboard {
            get {
                return ResourceManager.GetString("really_close_liveboard", resourceCulture);
            }
        }
        
        public static string really_close_registrationManager {
            get {
                return ResourceManager.GetString("really_close_registrationManager", resourceCulture);
            }
        }
    }
}
