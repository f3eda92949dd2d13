/*
 * Holds the English captions for the options screen as settable strings. One shared instance is
 * reached through Current, and the tests compare the form's captions against it. Every caption can
 * be replaced at run time.
 */
namespace Obsalin
{
    public class CT
    {
        /// <summary>
        /// Anything that reads captions through Current sees a replacement made here. The initial
        /// instance carries the defaults set in the constructor.
        /// </summary>
        public static CT Current { get; set; } = new CT();

        public string Options { get; set; }
        public string Filters { get; set; }

        public string Login { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        public string IsSaveOnlyHasPhone { get; set; }

        public string Interval { get; set; }
        public string GetList { get; set; }
        public string NextPage { get; set; }
        public string GetDetail { get; set; }
        public string Seconds { get; set; }

        public string FilterBlockedUrls { get; set; }
        public string ResetDefault { get; set; }
        public string PhoneInitial { get; set; }

        public CT()
        {
            Options = "Options";
            Filters = "Filters";

            Login = "Login";
            Username = "Username";
            Password = "Password";

            // This caption sits beside the check box that limits saving to leads with a phone.
            IsSaveOnlyHasPhone = "Save only leads that have a phone";

            Interval = "Interval";
            GetList = "Get list";
            NextPage = "Next page";
            GetDetail = "Get detail";
            Seconds = "seconds";

            FilterBlockedUrls = "Blocked URLs (separated by comma)";
            ResetDefault = "Reset to default";
            // This caption follows the list of kept prefixes in the hint, as in "628+ or 08+
            // (phone numbers that are kept)".
            PhoneInitial = "(phone numbers that are kept)";
        }
    }
}
