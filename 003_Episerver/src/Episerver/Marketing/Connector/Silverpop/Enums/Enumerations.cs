/*
 * Defines the enumerations the Silverpop connector uses for column, list, tracking, click-through,
 * visibility, creation source, mailing encoding and cookie values. It also defines APIError, which
 * pairs most error codes with their message text in a Description attribute. Every member has an
 * explicit value, and many of those values are not contiguous. An integer can be cast straight to
 * one of these types and compared. A value that falls in a gap still casts without error, but
 * Enum.IsDefined reports it as undefined. The System.ComponentModel import is needed for the
 * Description attribute.
 */
using System.ComponentModel;

namespace Episerver.Marketing.Connector.Silverpop.Enums
{

    /// <summary>
    /// This is a list of the valid column types.
    /// </summary>
    public enum ColumnType
    {
        /// <summary>
        /// Text has the value 0, so default(ColumnType) and any ColumnType field that is never
        /// assigned read as Text.
        /// </summary>
        Text = 0,
        YesNo = 1,
        Numeric = 2,
        Date = 3,
        Time = 4,
        Country = 5,
        /// <summary>
        /// The values run without a gap from 0 (Text) to 6 (SelectOne); the numbering breaks only
        /// after this member.
        /// </summary>
        SelectOne = 6,
        /// <summary>
        /// No member has the value 7, so (ColumnType)7 compiles and runs but
        /// Enum.IsDefined(typeof(ColumnType), 7) returns false. The same holds for 9 to 12 and for
        /// 18 and 19.
        /// </summary>
        Segmenting = 8, //not sure why 7 is missing
        SMSOptIn = 13,
        SMSOptedOutDate = 14,
        SMSPhoneNumber = 15,
        PhoneNumber = 16,
        Timestamp = 17,
        /// <summary>
        /// MultiSelect is the highest value at 20, so no integer above 20 maps to a named column
        /// type.
        /// </summary>
        MultiSelect = 20
    };

    /// <summary>
    /// This is a list of valid list types.
    /// </summary>
    public enum ListType
    {
        /// <summary>
        /// A contact list
        /// </summary>
        Database = 0,

        /// <summary>
        /// A segmentation query
        /// </summary>
        Query = 1,

        /// <summary>
        /// A DataList with no query is still a database.
        /// Only exists in the top level folder folder 
        /// call below, which returns contact lists amongst
        /// other items. So, it seems as tho we're the ones 
        /// that have something out of sync, not them.
        /// </summary>
        DatabaseContactListQuery = 2,

        /// <summary>
        /// This is an email list
        /// </summary>
        TestList = 5,

        /// <summary>
        /// This is a dedicated list of email addresses that comprise the members 
        /// of that list for testing purposes.
        /// </summary>
        SeedList = 6,

        /// <summary>
        /// Suppression list of email addresses that should not be mailed to.
        /// </summary>
        SuppressionList = 13,

        /// <summary>
        /// AKA Relational table. It contains information joined the main contacts 
        /// table used when mailing (not through normal segmentation).
        /// </summary>
        RelationalTable = 15,

        /// <summary>
        /// This is not a contact list, but a filter that allows you to filter your 
        /// contact lists to be queried. You cannot target contact ids this way.
        /// </summary>
        ContactList = 18
    }

    /// <summary>
    /// This is a list of valid tracking levels.
    /// </summary>
    public enum TrackingLevel
    {
        /// <summary>
        /// TrackingLevel starts at 1, so default(TrackingLevel), an unassigned field or a cast of 0
        /// all give an unnamed value. A named level must be assigned explicitly.
        /// </summary>
        None = 1,
        OpensOnly = 2,
        Aggregate = 3,
        /// <summary>
        /// The values run from 1 to 4 without gaps, so a range check of 1 through 4 matches exactly
        /// the defined levels.
        /// </summary>
        Unique = 4
    }

    /// <summary>
    /// This is a list of valid click through types.
    /// </summary>
    public enum ClickThroughType
    {
        /// <summary>
        /// ClickThroughType also starts at 1, so its default value 0 has no name. The defined
        /// values 1, 2, 5, 14 and 19 leave gaps, and integers in those gaps cast to undefined
        /// values.
        /// </summary>
        NotTracked = 1,
        RegularClickThrough = 2,
        ClickstreamLink = 5,
        OneClickOptOut = 14,
        CustomOptOut = 19
    }

    /// <summary>
    /// This is a list of valid visibilities for lists and mailings.
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// Private is 0, so a Visibility that is never set reads as Private rather than Shared.
        /// </summary>
        Private = 0,
        Shared = 1
    }

    /// <summary>
    /// The member names are upper case with underscores, so ToString() returns text such as
    /// OPTED_IN. Enum.Parse needs that exact spelling unless ignoreCase is passed.
    /// </summary>
    public enum CreationSource
    {
        /// <summary>
        /// IMPORTED is 0, so a CreationSource that is never assigned reads as IMPORTED.
        /// </summary>
        IMPORTED = 0,
        MANUAL = 1,
        OPTED_IN = 2,
        TRACKING_DATABASE = 3
    }

    /// <summary>
    /// This is a list of valid mailing encodings.
    /// </summary>
    public enum MailingEncoding
    {
        /// <summary>
        /// WesternEuropean is 0 and so is the default encoding. The values 0 to 7 are contiguous,
        /// so any integer in that range casts to a named member.
        /// </summary>
        WesternEuropean = 0,
        ChineseSimplified = 1,
        ChineseTraditional = 2,
        JapaneseEuc = 3,
        JapaneseShiftJis = 4,
        Korean = 5,
        Unicode = 6,
        JapaneseJis = 7
    }

    /// <summary>
    /// This is a list of the valid columns for the IMWEBCOOKIE_OPTIONS
    /// attribute of the engage tracking object.
    /// </summary>
    public enum CookieFields
    {
        /// <summary>
        /// The member names are lower case with underscores, so ToString() yields recipient_id,
        /// last_visited_page and imawebcookie_synced exactly as written.
        /// </summary>
        recipient_id = 0,
        last_visited_page = 1,
        /// <summary>
        /// The values 0 to 2 follow declaration order with no gaps.
        /// </summary>
        imawebcookie_synced = 2
    }

    /// <summary>
    /// This is a list of the valid errors returned by
    /// the engage api
    /// </summary>
    public enum APIError
    {
        /// <summary>
        /// Because this member is 0, default(APIError) and any unassigned APIError field equal
        /// NoErrorDetfault. Every other member is 1 or higher, so comparing against this member
        /// separates "no error recorded" from a real code.
        /// </summary>
        [Description("* Not an actual engage error. This is the default in case the enum is not filled in.")]
        NoErrorDetfault = 0,

        /// <summary>
        /// For the FTF_ codes 1 to 6, the Description text is the member name itself, so the
        /// attribute and ToString() give the same string.
        /// </summary>
        [Description("FTF_NON_NUMERIC_MAILING_KEY")]
        FTF_NON_NUMERIC_MAILING_KEY = 1,

        [Description("FTF_NON_NUMERIC_SENDER_KEY")]
        FTF_NON_NUMERIC_SENDER_KEY = 2,

        [Description("FTF_BAD_MAILING")]
        FTF_BAD_MAILING = 3,

        [Description("FTF_INVALID_EMAIL_ADDRESS")]
        FTF_INVALID_EMAIL_ADDRESS = 4,

        [Description("FTF_INVALID_ENCRYPTED_SENDER_KEY")]
        FTF_INVALID_ENCRYPTED_SENDER_KEY = 5,

        [Description("FTF_INVALID_COMMENT_SIZE")]
        FTF_INVALID_COMMENT_SIZE = 6,

        /// <summary>
        /// Codes 50 to 52 concern the request as a whole. Several Description strings from here on
        /// end in a space, for example the one for 51, so exact comparisons against text from
        /// elsewhere may need Trim.
        /// </summary>
        [Description("Server Error (typically returned if the API is invoked incorrectly such as no XML passed in the request)")]
        Server_Error_typically_returned_if_the_API_is_invoked_incorrectly = 50,

        [Description("Invalid XML Request ")]
        Invalid_XML_Request = 51,

        [Description("Missing XML parameter ")]
        Missing_XML_parameter = 52,

        /// <summary>
        /// The Description keeps the placeholder x literally. Nothing in this enum formats it, so
        /// any parameter name must be put in by whatever reads the attribute. The same applies to
        /// 155, 310 and 314.
        /// </summary>
        [Description("Parameter x was not provided in API call")]
        Parameter_x_was_not_provided_in_API_call = 100,

        [Description("Name already in use. Engage cannot rename the template directory.")]
        Name_already_in_use_Engage_cannot_rename_the_template_directory = 101,

        [Description("Directory already exists. ")]
        Directory_already_exists = 102,

        [Description("Parent directory does not exist. ")]
        Parent_directory_does_not_exist = 103,

        [Description("Visibility is not valid.")]
        Visibility_is_not_valid = 104,

        [Description("List type is not valid. ")]
        List_type_is_not_valid = 105,

        [Description("List ID is not valid. ")]
        List_ID_is_not_valid = 106,

        [Description("Mailing ID is not valid. ")]
        Mailing_ID_is_not_valid = 107,

        [Description("Tracking Level is not valid. ")]
        Tracking_Level_is_not_valid = 108,

        [Description("Error saving mailing to the database.")]
        Error_saving_mailing_to_the_database = 109,

        [Description("Retain flag is not valid. ")]
        Retain_flag_is_not_valid = 110,

        [Description("Mailing Type is not valid. ")]
        Mailing_Type_is_not_valid = 111,

        [Description("Click Through Type is not valid.")]
        Click_Through_Type_is_not_valid = 112,

        [Description("TextSize is not an integer. ")]
        TextSize_is_not_an_integer = 113,

        /// <summary>
        /// Because 100 and 114 share identical Description text, as do 133 and 134, a lookup from
        /// message text back to a member cannot tell either pair apart.
        /// </summary>
        [Description("Parameter x was not provided in API call")]     // Yes, 100 and 114 are the same
        Parameter_x_was_not_provided_in_API_call2 = 114,

        [Description("Name already in use. Engage cannot rename template directory. ")]
        Name_already_in_use_Engage_cannot_rename_template_directory = 115,

        [Description("ERR_INVALID_CREATED_FROM")]
        ERR_INVALID_CREATED_FROM = 116,

        [Description("ERR_INVALID_ALLOW_HTML")]
        ERR_INVALID_ALLOW_HTML = 117,

        [Description("ERR_INVALID_SEND_AUTOREPLY")]
        ERR_INVALID_SEND_AUTOREPLY = 118,

        [Description("ERR_INVALID_UPDATE_IF_FOUND")]
        ERR_INVALID_UPDATE_IF_FOUND = 119,

        [Description("Error saving recipient to the database.")]
        Error_saving_recipient_to_the_database = 120,

        [Description("Unable to add recipient. No EMAIL provided. ")]
        Unable_to_add_recipient_No_EMAIL_provided = 121,

        [Description("Unable to add recipient. Recipient already exists. ")]
        Unable_to_add_recipient_Recipient_already_exists = 122,

        [Description("Unable to update recipient / recipient does not exist. ")]
        Unable_to_update_recipient_recipient_does_not_exist = 123,

        [Description("Recipient ID is not valid. ")]
        Recipient_ID_is_not_valid = 124,

        [Description("No List ID or Mailing ID provided with the Recipient ID. ")]
        No_List_ID_or_Mailing_ID_provided_with_the_Recipient_ID = 125,

        [Description("Mailing does not exist.")]
        Mailing_does_not_exist = 126,

        [Description("Mailing deleted.")]
        Mailing_deleted = 127,

        [Description("Recipient is not a member of the list.")]
        Recipient_is_not_a_member_of_the_list = 128,

        [Description("Recipient has opted out of the list. ")]
        Recipient_has_opted_out_of_the_list = 129,

        [Description("Unable to send mailing; Internal error.")]
        Unable_to_send_mailing_Internal_error = 130,

        [Description("ERR_INVALID_IMPORT_TYPE")]
        ERR_INVALID_IMPORT_TYPE = 131,

        [Description("Unable to create import job. ")]
        Unable_to_create_import_job = 132,

        [Description("File type is not valid. ")]
        File_type_is_not_valid = 133,

        [Description("File type is not valid. ")]       // Again, 133 and 134 are the same
        File_type_is_not_valid2 = 134,

        [Description("Job ID is not valid. ")]
        Job_ID_is_not_valid = 135,

        [Description("Unable to create Delete job. Internal error. ")]
        Unable_to_create_Delete_job_Internal_error = 136,

        [Description("Unable to destroy mailing. Internal error.")]
        Unable_to_destroy_mailing_Internal_error = 137,

        [Description("Unable to remove recipient from list. Internal error.")]
        Unable_to_remove_recipient_from_list_Internal_error = 138,

        [Description("Unable to create DC ruleset export job. ")]
        Unable_to_create_DC_ruleset_export_job = 139,

        [Description("Editor type is not valid. ")]
        Editor_type_is_not_valid = 140,

        [Description("Encoding is not valid.")]
        Encoding_is_not_valid = 141,

        [Description("List is a query, cannot delete list query recipients. ")]
        List_is_a_query = 142,
        _cannot_delete_list_query_recipients = 143,

        /// <summary>
        /// The numbering has gaps with no member, such as 144, 148 and 149, and 157 to 159. An
        /// Engage code in a gap still casts to APIError, but it has no Description, and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        [Description("Session has expired or is invalid.")]
        Session_has_expired_or_is_invalid = 145,

        [Description("Invalid default value for List Column type ")]
        Invalid_default_value_for_List_Column_type = 146,

        [Description("Include All Lists is not valid.")]
        Include_All_Lists_is_not_valid = 147,

        [Description("Organization permissions prohibit using this API.")]
        Organization_permissions_prohibit_using_this_API = 150,

        [Description("ERR_LIST_META_DENIED")]
        ERR_LIST_META_DENIED = 151,

        [Description("Unable to create set column values job. Internal error. ")]
        Unable_to_create_set_column_values_job_Internal_error = 152,

        [Description("ERR_EXPORT_NOT_LIST_COLUMN")]
        ERR_EXPORT_NOT_LIST_COLUMN = 153,

        [Description("Action code is not valid. ")]
        Action_code_is_not_valid = 154,

        [Description("Ruleset 'x' does not exist ")]
        Ruleset_x_does_not_exist = 155,

        [Description("Unable to create Export job. Internal error. ")]
        Unable_to_create_Export_job_Internal_error = 156,

        [Description("Can only send Custom Automated Mailings. Please provide the Mailing ID for a Custom Automated Mailing.")]
        Can_only_send_Custom_Automated_Mailings_Please_provide_the_MailingID = 160,

        [Description("COLUMN_NAME is not valid for this list. ")]
        COLUMN_NAME_is_not_valid_for_this_list = 161,

        [Description("Mailing is not active.")]
        Mailing_is_not_active = 162,

        /// <summary>
        /// Codes 170 to 174 form a run for failures involving rulesets and Dynamic Content.
        /// </summary>
        [Description("SQLException deleting ruleset. ")]
        SQLException_deleting_ruleset = 170,

        [Description("Error deleting rule. ")]
        Error_deleting_rule = 171,

        [Description("Usage was not an integer. ")]
        Usage_was_not_an_integer = 172,

        [Description("SQLException listing Dynamic Content ruleset. ")]
        SQLException_listing_Dynamic_Content_ruleset = 173,

        [Description("SQLException listing Dynamic Content rulesets for list. ")]
        SQLException_listing_Dynamic_Content_rulesets_for_list = 174,

        /// <summary>
        /// Codes 180 to 190 form one run with only 189 missing.
        /// </summary>
        [Description("Unable to check if user exists. Internal error.")]
        Unable_to_check_if_user_exists_Internal_error = 180,

        [Description("You cannot schedule Multimatch Mailings through the AP")]
        You_cannot_schedule_Multimatch_Mailings_through_the_API = 181,

        [Description("A Mailing with the provided name already exists.")]
        A_Mailing_with_the_provided_name_already_exists = 182,

        [Description("Errors found validating mailing.")]
        Errors_found_validating_mailing = 183,

        [Description("Numerous errors related to dates. ")]
        Numerous_errors_related_to_dates = 184,

        [Description("Report ID for Behavior is invalid.")]
        Report_ID_for_Behavior_is_invalid = 185,

        [Description("ERR_INVALID_SENT_MAILING_TYPE")]
        ERR_INVALID_SENT_MAILING_TYPE = 186,

        [Description("RECURSIVE flag is not valid. ")]
        RECURSIVE_flag_is_not_valid = 187,

        [Description("Cannot use a System field name for a List column.")]
        Cannot_use_a_System_field_name_for_a_List_column = 188,

        [Description("Unable to locate element in the definition. Unable to continue")]
        Unable_to_locate_element_in_the_definition_Unable_to_continue = 190,

        /// <summary>
        /// The codes jump here from 190 to 256, and then to 300; no value in between is defined.
        /// </summary>
        [Description("Unable to create query. New List name already exists. ")]
        Unable_to_create_query_New_List_name_already_exists = 256,

        [Description("A Ruleset with the provided name already exists.")]
        A_Ruleset_with_the_provided_name_already_exists = 300,

        [Description("A Ruleset with the provided name does not exist. ")]
        A_Ruleset_with_the_provided_name_does_not_exist = 301,

        [Description("Invalid value for Element: LIST_ID. Not an integer. Value: 'x'")]
        Invalid_value_for_Element_LIST_ID_Not_an_integer_Value_x = 310,

        [Description("Unable to create Recipient Data Job. Internal error.")]
        Unable_to_create_Recipient_Data_Job_Internal_error = 311,

        [Description("List is not the right type for this API. ")]
        List_is_not_the_right_type_for_this_API = 312,

        [Description("Column is not the right type for this API. ")]
        Column_is_not_the_right_type_for_this_API = 313,

        [Description("Column 'x' not found in list.")]
        Column_x_not_found_in_list = 314,

        [Description("Unable to opt out recipient from list. Internal error. ")]
        Unable_to_opt_out_recipient_from_list_Internal_error = 315,

        [Description("Invalid XML in request: COLUMN Element found without a NAME. ")]
        Invalid_XML_in_request_COLUMN_Element_found_without_a_NAME = 316,

        /// <summary>
        /// Codes 320 to 326 and 329 follow; 327 and 328 have no member.
        /// </summary>
        [Description("Both MAILING_ID and LIST_ID provided. Please pick only  one.")]
        Both_MAILING_ID_and_LIST_ID_provided_Please_pick_only_one = 320,

        [Description("Export Format is not valid. ")]
        Export_Format_is_not_valid = 321,

        [Description("Mailing content archived. ")]
        Mailing_content_archived = 322,

        [Description("Specified folder ID must be a number. ")]
        Specified_folder_ID_must_be_a_number = 323,

        [Description("Visibility of the list and parent folder must match. ")]
        Visibility_of_the_list_and_parent_folder_must_match = 324,

        [Description("Specified folder ID does not exist.")]
        Specified_folder_ID_does_not_exist = 325,

        [Description("Unable to update recipient's EMAIL. EMAIL is part of Unique Identifier ")]
        Unable_to_update_recipients_EMAIL_EMAIL_is_part_of_Unique_Id = 326,

        [Description("SYNC_FIELD Element found without a NAME.")]
        SYNC_FIELD_Element_found_without_a_NAME = 329,

        /// <summary>
        /// The codes 500, 600, 651 and 806 each stand alone, apart from the numbered blocks around
        /// them.
        /// </summary>
        [Description("Detailed report data for this mailing is not available at this time. Please try again later")]
        Detailed_report_data_for_this_mailing_is_not_available = 500,

        [Description("Error saving query to the database.")]
        Error_saving_query_to_the_database = 600,

        [Description("The specified CONTACT_ID is already an active participant in the program.")]
        CONTACT_ID_already_participant_in_program = 651,

        [Description("Autoresponder is not active")]
        Autoresponder_is_not_active = 806,

        //The below are for retrieve and update API calls that can't logically be inserted
        //with the ids above in regards to sequencing.
        [Description("Recipient Id Not Found in List")]
        Recipient_Id_Not_Found_in_List = 1001,

        /// <summary>
        /// The block from 1001 to 1018 skips 1010 and 1012 to 1014; those values have no member.
        /// </summary>
        [Description("Sync Id Not Found in List")]
        Sync_Id_Not_Found_in_List = 1002,

        [Description("Error Saving Recipient ")]
        Error_Saving_Recipient = 1003,

        [Description("Error Retrieving Recipient ")]
        Error_Retrieving_Recipient = 1004,

        [Description("Error Adding Recipient ")]
        Error_Adding_Recipient = 1005,

        [Description("Missing Recipient Key Info")]
        Missing_Recipient_Key_Info = 1006,

        [Description("Column Does Not Exist in List")]
        Column_Does_Not_Exist_in_List = 1007,

        [Description("Recipient Not Found in List ")]
        Recipient_Not_Found_in_List = 1008,

        [Description("Recipient Already Deleted in Engage ")]
        Recipient_Already_Deleted_in_Engage = 1009,

        [Description("Cannot Update System Column")]
        Cannot_Update_System_Column = 1011,

        [Description("Error Merging Recipient ")]
        Error_Merging_Recipient = 1015,

        [Description("Missing Required Column Value")]
        Missing_Required_Column_Value = 1016,

        [Description("Email Address is Invalid")]
        Email_Address_is_Invalid = 1017,

        /// <summary>
        /// At 1018, this member holds the highest APIError value.
        /// </summary>
        [Description("Error Adding Contact; Contact Already Exists in Contact List ")]
        Error_Adding_Contact_Contact_Already_Exists_in_Contact_List = 1018
    }
}
