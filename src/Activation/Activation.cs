/*
 * Builds request URLs for activating an account by email or mobile and for changing a password.
 * Each URL starts from the domain and path segment stored by the constructor. Each value in the
 * query is escaped by Encode. Every method passes its URL to Utility.CallApi and reads the text
 * reply into a ReplayResult with Utility.ToObject.
 */
using System;
using BrilaRex.Models;

namespace BrilaRex.Activation
{
    public class Activation
    {
        private readonly string _domain;
        private readonly string _specialApi;

        public  ReplayResult ActivateEmail(string userName, string password, string activationCode)
        {

            var url = _domain+ "/" + _specialApi + "/activateUserEmail.php?username="+
                      Encode(userName) + "&password=" + Encode(password) + "&acode=" + Encode(activationCode) + "&return=xml";
            string answer = Utility.CallApi(url);
           
            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }

        public ReplayResult ActivateMobile(string userName, string password, string activationCode)
        {
            var url = _domain + "/" + _specialApi + "/activateUserMobile.php?username="
                      + Encode(userName) + "&password=" + Encode(password) + "&acode=" + Encode(activationCode) + "&return=xml";

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }

        public ReplayResult ChangePassword(string userName, string password, string newPassword)
        {
            var url = _domain + "/" + _specialApi + "/activateUserEmail.php?return=xml&username="
                      + Encode(userName) + "&password=" + Encode(password) + "&newPass=" + Encode(newPassword);

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }



        private static string Encode(string value)
        {
            // A null argument is sent as an empty value instead of throwing. Other values are
            // percent-escaped, so "a b&c" becomes a%20b%26c and cannot split the query.
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        public Activation(string domain, string specialApi)
        {
            _domain = domain;
            _specialApi = specialApi;
        }
    }
}
