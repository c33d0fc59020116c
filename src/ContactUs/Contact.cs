/*
 * Puts five contact-form fields into the query string of contactUs.php under the configured domain
 * and path, each escaped by Encode. It passes the URL to Utility.CallApi and reads the reply as a
 * Result.
 */
using System;
using BrilaRex.Models;

namespace BrilaRex.ContactUs
{
    public class Contact
    {
        private readonly string _domain;
        private readonly string _specialApi;


        public Result ContactUs(string name, string email, string messageType, string messageTitle, string messageBody)
        {
            var url = _domain + "/" + _specialApi + "/contactUs.php?return=xml&name="
                      + Encode(name)
                      + "&email=" + Encode(email) + "&inquiry_type=" + Encode(messageType) +
                      "&subject=" + Encode(messageTitle) + "&message_body=" + Encode(messageBody);
            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }

        /// <summary>
        /// Null fields go out as empty parameters instead of failing.
        /// </summary>
        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        public Contact(string domain, string specialApi)
        {
            _domain = domain;
            _specialApi = specialApi;
        }
    }
}
