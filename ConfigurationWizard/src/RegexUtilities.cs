using System.Text.RegularExpressions;

namespace ConfigurationWizard
{
    public class RegexUtilities
    {
        /// <summary>
        /// A name, '@' and a domain of at least two parts. The name holds no ':' or '/', so an address
        /// with a user name in it, such as https://user@host.example, is not taken for an e-mail.
        /// </summary>
        public bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn, @"^[^@\s:/]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)+$");
        }
    }
}
