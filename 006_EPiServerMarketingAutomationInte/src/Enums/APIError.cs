using System.ComponentModel;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
    public enum APIError
    {
        [Description("* Not an actual engage error. This is the default in case the enum is not filled in.")]
        NoErrorDetfault = 0,     //* Not an actual engage error. This is the default in case the enum is not filled in.
        [Description("FTF_NON_NUMERIC_MAILING_KEY")]
        FTF_NON_NUMERIC_MAILING_KEY = 1, //FTF_NON_NUMERIC_MAILING_KEY
        [Description("FTF_NON_NUMERIC_SENDER_KEY")]
        FTF_NON_NUMERIC_SENDER_KEY = 2, //FTF_NON_NUMERIC_SENDER_KEY
        [Description("FTF_BAD_MAILING")]
        FTF_BAD_MAILING = 3,    //FTF_BAD_MAILING
        [Description("FTF_INVALID_EMAIL_ADDRESS")]
        FTF_INVALID_EMAIL_ADDRESS = 4,      //FTF_INVALID_EMAIL_ADDRESS
        [Description("FTF_INVALID_ENCRYPTED_SENDER_KEY")]
        FTF_INVALID_ENCRYPTED_SENDER_KEY = 5,       //FTF_INVALID_ENCRYPTED_SENDER_KEY
        [Description("FTF_INVALID_COMMENT_SIZE")]
        FTF_INVALID_COMMENT_SIZE = 6,  //FTF_INVALID_COMMENT_SIZE
        [Description("Server Error (typically returned if the API is invoked incorrectly such as no XML passed in the request)")]
        Server_Error_typically_returned_if_the_API_is_invoked_incorrectly = 50,   //Server Error (typically returned if the API is invoked incorrectly such as no XML passed in the request)
        [Description("Invalid XML Request ")]
        Invalid_XML_Request = 51,   //Invalid XML Request
        [Description("Missing XML parameter ")]
        Missing_XML_parameter = 52,     //Missing XML parameter
        [Description("Parameter x was not provided in API call")]
        Parameter_x_was_not_provided_in_API_call = 100,     //Parameter x was not provided in API call
        [Description("Name already in use. Engage cannot rename the template directory.")]
        Name_already_in_use_Engage_cannot_rename_the_template_directory = 101,     //Name already in use. Engage cannot rename the template directory.
        [Description("Directory already exists. ")]
        Directory_already_exists = 102,  //Directory already exists.
        [Description("Parent directory does not exist. ")]
        Parent_directory_does_not_exist = 103,      //Parent directory does not exist.
        [Description("Visibility is not valid.")]
        Visibility_is_not_valid = 104,      //Visibility is not valid.
        [Description("List type is not valid. ")]
        List_type_is_not_valid = 105,       //List type is not valid.
        [Description("List ID is not valid. ")]
        List_ID_is_not_valid = 106,      //List ID is not valid.
        [Description("Mailing ID is not valid. ")]
        Mailing_ID_is_not_valid = 107,      //Mailing ID is not valid.
        [Description("Tracking Level is not valid. ")]
        Tracking_Level_is_not_valid = 108,      //Tracking Level is not valid.
        [Description("Error saving mailing to the database.")]
        Error_saving_mailing_to_the_database = 109,     //Error saving mailing to the database.
        [Description("Retain flag is not valid. ")]
        Retain_flag_is_not_valid = 110,     //Retain flag is not valid.
        [Description("Mailing Type is not valid. ")]
        Mailing_Type_is_not_valid = 111,      //Mailing Type is not valid.
        [Description("Click Through Type is not valid.")]
        Click_Through_Type_is_not_valid = 112,      //Click Through Type is not valid.
        [Description("TextSize is not an integer. ")]
        TextSize_is_not_an_integer = 113,       //TextSize is not an integer.
        [Description("Parameter x was not provided in API call")]
        Parameter_x_was_not_provided_in_API_call2 = 114,     //Parameter x was not provided in API call
        [Description("Name already in use. Engage cannot rename template directory. ")]
        Name_already_in_use_Engage_cannot_rename_template_directory = 115,     //Name already in use. Engage cannot rename template directory.
        [Description("ERR_INVALID_CREATED_FROM")]
        ERR_INVALID_CREATED_FROM = 116,    //ERR_INVALID_CREATED_FROM
        [Description("ERR_INVALID_ALLOW_HTML")]
        ERR_INVALID_ALLOW_HTML = 117,      //ERR_INVALID_ALLOW_HTML
        [Description("ERR_INVALID_SEND_AUTOREPLY")]
        ERR_INVALID_SEND_AUTOREPLY = 118,      //ERR_INVALID_SEND_AUTOREPLY
        [Description("ERR_INVALID_UPDATE_IF_FOUND")]
        ERR_INVALID_UPDATE_IF_FOUND = 119,      //ERR_INVALID_UPDATE_IF_FOUND
        [Description("Error saving recipient to the database.")]
        Error_saving_recipient_to_the_database = 120,      //Error saving recipient to the database.
        [Description("Unable to add recipient. No EMAIL provided. ")]
        Unable_to_add_recipient_No_EMAIL_provided = 121,      //Unable to add recipient. No EMAIL provided.
        [Description("Unable to add recipient. Recipient already exists. ")]
        Unable_to_add_recipient_Recipient_already_exists = 122,       //Unable to add recipient. Recipient already exists.
        [Description("Unable to update recipient / recipient does not exist. ")]
        Unable_to_update_recipient_recipient_does_not_exist = 123,      //Unable to update recipient / recipient does not exist.
        [Description("Recipient ID is not valid. ")]
        Recipient_ID_is_not_valid = 124,      //Recipient ID is not valid.
        [Description("No List ID or Mailing ID provided with the Recipient ID. ")]
        No_List_ID_or_Mailing_ID_provided_with_the_Recipient_ID = 125,     //No List ID or Mailing ID provided with the Recipient ID.
        [Description("Mailing does not exist.")]
        Mailing_does_not_exist = 126,      //Mailing does not exist.
        [Description("Mailing deleted.")]
        Mailing_deleted = 127,      //Mailing deleted.
        [Description("Recipient is not a member of the list.")]
        Recipient_is_not_a_member_of_the_list = 128,       //Recipient is not a member of the list.
        [Description("Recipient has opted out of the list. ")]
        Recipient_has_opted_out_of_the_list = 129,       //Recipient has opted out of the list.
        [Description("Unable to send mailing; Internal error.")]
        Unable_to_send_mailing_Internal_error = 130,      //Unable to send mailing; Internal error.
        [Description("ERR_INVALID_IMPORT_TYPE")]
        ERR_INVALID_IMPORT_TYPE = 131,    //ERR_INVALID_IMPORT_TYPE
        [Description("Unable to create import job. ")]
        Unable_to_create_import_job = 132,      //Unable to create import job.
        [Description("File type is not valid. ")]
        File_type_is_not_valid = 133,      //File type is not valid.
        [Description("File type is not valid. ")]
        File_type_is_not_valid2 = 134,       //File type is not valid.
        [Description("Job ID is not valid. ")]
        Job_ID_is_not_valid = 135,       //Job ID is not valid.
        [Description("Unable to create Delete job. Internal error. ")]
        Unable_to_create_Delete_job_Internal_error = 136,     //Unable to create Delete job. Internal error.
        [Description("Unable to destroy mailing. Internal error.")]
        Unable_to_destroy_mailing_Internal_error = 137,      //Unable to destroy mailing. Internal error.
        [Description("Unable to remove recipient from list. Internal error.")]
        Unable_to_remove_recipient_from_list_Internal_error = 138,       //Unable to remove recipient from list. Internal error.
        [Description("Unable to create DC ruleset export job. ")]
        Unable_to_create_DC_ruleset_export_job = 139,       //Unable to create DC ruleset export job.
        [Description("Editor type is not valid. ")]
        Editor_type_is_not_valid = 140,     //Editor type is not valid.
        [Description("Encoding is not valid.")]
        Encoding_is_not_valid = 141,      //Encoding is not valid.
        [Description("List is a query, cannot delete list query recipients. ")]
        List_is_a_query = 142,      //.	List is a query, cannot delete list query recipients.
        _cannot_delete_list_query_recipients = 143,      //.	..cannot delete list query recipients.
        [Description("Session has expired or is invalid.")]
        Session_has_expired_or_is_invalid = 145,      //Session has expired or is invalid.
        [Description("Invalid default value for List Column type ")]
        Invalid_default_value_for_List_Column_type = 146,      //Invalid default value for List Column type
        [Description("Include All Lists is not valid.")]
        Include_All_Lists_is_not_valid = 147,      //Include All Lists is not valid.
        [Description("Organization permissions prohibit using this API.")]
        Organization_permissions_prohibit_using_this_API = 150,      //Organization permissions prohibit using this API.
        [Description("ERR_LIST_META_DENIED")]
        ERR_LIST_META_DENIED = 151,       //ERR_LIST_META_DENIED
        [Description("Unable to create set column values job. Internal error. ")]
        Unable_to_create_set_column_values_job_Internal_error = 152,     //Unable to create set column values job. Internal error.
        [Description("ERR_EXPORT_NOT_LIST_COLUMN")]
        ERR_EXPORT_NOT_LIST_COLUMN = 153,       //ERR_EXPORT_NOT_LIST_COLUMN
        [Description("Action code is not valid. ")]
        Action_code_is_not_valid = 154,     //Action code is not valid.
        [Description("Ruleset 'x' does not exist ")]
        Ruleset_x_does_not_exist = 155,       //Ruleset 'x' does not exist
        [Description("Unable to create Export job. Internal error. ")]
        Unable_to_create_Export_job_Internal_error = 156,      //Unable to create Export job. Internal error.
        [Description("Can only send Custom Automated Mailings. Please provide the Mailing ID for a Custom Automated Mailing.")]
        Can_only_send_Custom_Automated_Mailings_Please_provide_the_MailingID = 160,     //Can only send Custom Automated Mailings. Please provide the Mailing ID for a Custom Automated Mailing.
        [Description("COLUMN_NAME is not valid for this list. ")]
        COLUMN_NAME_is_not_valid_for_this_list = 161,      //COLUMN_NAME is not valid for this list.
        [Description("Mailing is not active.")]
        Mailing_is_not_active = 162,       //Mailing is not active.
        [Description("SQLException deleting ruleset. ")]
        SQLException_deleting_ruleset = 170,     //SQLException deleting ruleset.
        [Description("Error deleting rule. ")]
        Error_deleting_rule = 171,       //Error deleting rule.
        [Description("Usage was not an integer. ")]
        Usage_was_not_an_integer = 172,      //Usage was not an integer.
        [Description("SQLException listing Dynamic Content ruleset. ")]
        SQLException_listing_Dynamic_Content_ruleset = 173,       //SQLException listing Dynamic Content ruleset.
        [Description("SQLException listing Dynamic Content rulesets for list. ")]
        SQLException_listing_Dynamic_Content_rulesets_for_list = 174,       //SQLException listing Dynamic Content rulesets for list.
        [Description("Unable to check if user exists. Internal error.")]
        Unable_to_check_if_user_exists_Internal_error = 180,      //Unable to check if user exists. Internal error.
        [Description("You cannot schedule Multimatch Mailings through the AP")]
        You_cannot_schedule_Multimatch_Mailings_through_the_API = 181,      //You cannot schedule Multimatch Mailings through the AP
        [Description("A Mailing with the provided name already exists.")]
        A_Mailing_with_the_provided_name_already_exists = 182,      //A Mailing with the provided name already exists.
        [Description("Errors found validating mailing.")]
        Errors_found_validating_mailing = 183,      //Errors found validating mailing.
        [Description("Numerous errors related to dates. ")]
        Numerous_errors_related_to_dates = 184,      //Numerous errors related to dates.
        [Description("Report ID for Behavior is invalid.")]
        Report_ID_for_Behavior_is_invalid = 185,      //Report ID for Behavior is invalid.
        [Description("ERR_INVALID_SENT_MAILING_TYPE")]
        ERR_INVALID_SENT_MAILING_TYPE = 186,       //ERR_INVALID_SENT_MAILING_TYPE
        [Description("RECURSIVE flag is not valid. ")]
        RECURSIVE_flag_is_not_valid = 187,       //RECURSIVE flag is not valid.
        [Description("Cannot use a System field name for a List column.")]
        Cannot_use_a_System_field_name_for_a_List_column = 188,       //Cannot use a System field name for a List column.
        [Description("Unable to locate element in the definition. Unable to continue")]
        Unable_to_locate_element_in_the_definition_Unable_to_continue = 190,       //Unable to locate element in the definition.  Unable to continue
        [Description("Unable to create query. New List name already exists. ")]
        Unable_to_create_query_New_List_name_already_exists = 256,     //Unable to create query. New List name already exists.
        [Description("A Ruleset with the provided name already exists.")]
        A_Ruleset_with_the_provided_name_already_exists = 300,      //A Ruleset with the provided name already exists.
        [Description("A Ruleset with the provided name does not exist. ")]
        A_Ruleset_with_the_provided_name_does_not_exist = 301,      //A Ruleset with the provided name does not exist.
        [Description("Invalid value for Element: LIST_ID. Not an integer. Value: 'x'")]
        Invalid_value_for_Element_LIST_ID_Not_an_integer_Value_x = 310,      //Invalid value for Element: LIST_ID   Not an integer.  Value: 'x'
        [Description("Unable to create Recipient Data Job. Internal error.")]
        Unable_to_create_Recipient_Data_Job_Internal_error = 311,      //Unable to create Recipient Data Job. Internal error.
        [Description("List is not the right type for this API. ")]
        List_is_not_the_right_type_for_this_API = 312,      //List is not the right type for this API.
        [Description("Column is not the right type for this API. ")]
        Column_is_not_the_right_type_for_this_API = 313,      //Column is not the right type for this API.
        [Description("Column 'x' not found in list.")]
        Column_x_not_found_in_list = 314,      //Column 'x' not found in list.
        [Description("Unable to opt out recipient from list. Internal error. ")]
        Unable_to_opt_out_recipient_from_list_Internal_error = 315,     //Unable to opt out recipient from list. Internal error.
        [Description("Invalid XML in request: COLUMN Element found without a NAME. ")]
        Invalid_XML_in_request_COLUMN_Element_found_without_a_NAME = 316,      //Invalid XML in request: COLUMN Element found without a NAME.
        [Description("Both MAILING_ID and LIST_ID provided. Please pick only  one.")]
        Both_MAILING_ID_and_LIST_ID_provided_Please_pick_only_one = 320,      //Both MAILING_ID and LIST_ID provided. Please pick only  one.
        [Description("Export Format is not valid. ")]
        Export_Format_is_not_valid = 321,      //Export Format is not valid.
        [Description("Mailing content archived. ")]
        Mailing_content_archived = 322,      //Mailing content archived.
        [Description("Specified folder ID must be a number. ")]
        Specified_folder_ID_must_be_a_number = 323,      //Specified folder ID must be a number.
        [Description("Visibility of the list and parent folder must match. ")]
        Visibility_of_the_list_and_parent_folder_must_match = 324,      //Visibility of the list and parent folder must match.
        [Description("Specified folder ID does not exist.")]
        Specified_folder_ID_does_not_exist = 325,      //Specified folder ID does not exist.
        [Description("Unable to update recipient's EMAIL. EMAIL is part of Unique Identifier ")]
        Unable_to_update_recipients_EMAIL_EMAIL_is_part_of_Unique_Id = 326,     //Unable to update recipient's EMAIL. EMAIL is part of Unique Identifier
        [Description("SYNC_FIELD Element found without a NAME.")]
        SYNC_FIELD_Element_found_without_a_NAME = 329,       //SYNC_FIELD Element found without a NAME.
        [Description("Detailed report data for this mailing is not available at this time. Please try again later")]
        Detailed_report_data_for_this_mailing_is_not_available = 500,      //Detailed report data for this mailing is not available at this time. Please try again later
        [Description("Error saving query to the database.")]
        Error_saving_query_to_the_database = 600,      //Error saving query to the database.
        [Description("The specified CONTACT_ID is already an active participant in the program.")]
        CONTACT_ID_already_participant_in_program = 651,       //The specified CONTACT_ID is already an active participant in the program.
        [Description("Autoresponder is not active")]
        Autoresponder_is_not_active = 806,      //Autoresponder is not active
        [Description("Recipient Id Not Found in List")]
        Recipient_Id_Not_Found_in_List = 1001,	//Recipient Id Not Found in List
        [Description("Sync Id Not Found in List")]
        Sync_Id_Not_Found_in_List = 1002, //Sync Id Not Found in List
        [Description("Error Saving Recipient ")]
        Error_Saving_Recipient = 1003, //Error Saving Recipient 
        [Description("Error Retrieving Recipient ")]
        Error_Retrieving_Recipient = 1004, //Error Retrieving Recipient 
        [Description("Error Adding Recipient ")]
        Error_Adding_Recipient = 1005, //Error Adding Recipient 
        [Description("Missing Recipient Key Info")]
        Missing_Recipient_Key_Info = 1006, //Missing Recipient Key Info
        [Description("Column Does Not Exist in List")]
        Column_Does_Not_Exist_in_List = 1007, //Column Does Not Exist in List
        [Description("Recipient Not Found in List ")]
        Recipient_Not_Found_in_List = 1008, //Recipient Not Found in List 
        [Description("Recipient Already Deleted in Engage ")]
        Recipient_Already_Deleted_in_Engage = 1009, //Recipient Already Deleted in Engage 
        [Description("Cannot Update System Column")]
        Cannot_Update_System_Column = 1011,
        [Description("Error Merging Recipient ")]
        Error_Merging_Recipient = 1015, //Error Merging Recipient 
        [Description("Missing Required Column Value")]
        Missing_Required_Column_Value = 1016, //Missing Required Column Value
        [Description("Email Address is Invalid")]
        Email_Address_is_Invalid = 1017, //Email Address is Invalid
        [Description("Error Adding Contact; Contact Already Exists in Contact List ")]
        Error_Adding_Contact_Contact_Already_Exists_in_Contact_List = 1018, //Error Adding Contact; Contact Already Exists in Contact List 
    }
}
