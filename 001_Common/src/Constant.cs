/*
 * Holds the shared values used across the program: a date-time pattern, license-service and help
 * addresses, the product name, user-facing message texts and the names of the four view tabs.
 * Every member is a compile-time constant except the last four, which are ordinary static fields.
 */
using System;



namespace Common
{
    public class Constant
    {
        /// <summary>
        /// Custom .NET date-time pattern: two-digit day and month, four-digit year, then 24-hour
        /// hour, minute and second with no separators, so a formatted value is always 14 characters
        /// long.
        /// </summary>
        public const string Format = "ddMMyyyyHHmmss";
        public const string ServiceURL = "http://licensing.example/service/LicenseWebServices.asmx";
        public const string ServiceURL2 = "http://192.168.0.2/service/LicenseWebServices.asmx";
        public const string PRODUCTNAME = "ADOVIEW";
        public const string HELPFILE = "ADOVIEWHELP.pdf";
        public const string ONLINEHELPFILE = "http://vendor.example/products/win-preview-handler-ind.php";
        public const string BUYFROMURL = "http://vendor.example/products/";




        public const string MSG_UNREGISTERSUCESSFUL = "ADOVIEW has been successfully unregistered.";
        public const string MSG_FAILEDTOREGISTER = "Invalid Licence Key.";
        public const string MSG_REGISTERSUCESSFUL = "ADOVIEW has been successfully registered.";
        public const string MSG_TRIALEXPIRED = "ADOVIEW Trial Expired. Please buy a Licence to continue the use.";
        /// <summary>
        /// The embedded \n splits the text into two lines when it is displayed.
        /// </summary>
        public const string MSG_BANNER = "ADOVIEW \n(Preview Handler for InDesign & InCopy document.)";
        public const string MSG_NETWORKCONNFAILED = "ADOVIEW has failed to connect with its License server. Please make sure you are connected with Internet.";
        public const string MSG_FAILEDTOUNREG = "Failed to unregister.";
        public const string MSG_UNREGCONF = "Are you sure you want to unregister ADOVIEW? ";
        public const string MSG_REGCONF = "Register ADOVIEW \n(A Preview Handler for InDesign & InCopy document.)";
        /// <summary>
        /// Begins with a space so it can be appended directly after another message text.
        /// </summary>
        public const string MSG_CONTINUEFAILEDUNREG = " Would you like to Continue anyway.";
 
        /// <summary>
        /// Static fields rather than const, so callers read the current value at run time and any
        /// code may reassign them.
        /// </summary>
        public static String ThumbsView = "Pages";
        public static String Colors = "Colors";
        public static String Fonts = "Fonts";
        public static String Links = "Links";
    }
}
