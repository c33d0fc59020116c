/*
 * Builds query-string URLs for the sender-name and archive endpoints under a domain and API path,
 * sends each through Utility.CallApi, and passes the reply to Utility.ToObject<Result>. The
 * constructor fixes the domain and path for the instance. Each method is a separate request, and
 * they share nothing else.
 */
using System;
using BrilaRex.Models;

namespace BrilaRex.Submit
{
    public class Submit
    {
        /// <summary>
        /// The base address; every URL joins it to _specialApi with one slash.
        /// </summary>
        private readonly string _domain;
        private readonly string _specialApi;
        public string Name { get; set; }

        public Result ActivateSenderName(string userName, string password, int senderId, string activatioCode)
        {
            // String arguments pass through Encode, while senderId is appended as its decimal
            // text, which needs no escaping.
            var url = _domain + @"/" + _specialApi + @"/ActiveSendername.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password) + "&Snderid=" + senderId + "&Activecode=" + Encode(activatioCode);
            var result = Utility.CallApi(url);
            // The reply is read as the base Result, so only Code and MessageIs are mapped.
            var resultOut = Utility.ToObject<Result>(result);
            return resultOut;
        }
        public Result AddSender(string userName, string password, string senderName)
        {
            var url = _domain + @"/" + _specialApi + @"/addSender.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password) + "&Sendername=" + Encode(senderName);
            var result = Utility.CallApi(url);
            var resultOut = Utility.ToObject<Result>(result);
            return resultOut;
        }
        public Result DeleteSender(string userName, string password, int senderId)
        {
            var url = _domain + @"/" + _specialApi + @"/deleteSender.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password) + "&SenderId=" + senderId;
            var result = Utility.CallApi(url);
            var resultOut = Utility.ToObject<Result>(result);
            return resultOut;
        }
        public Result GetAllSenders(string userName, string password, string senderType = "", string senderSearchName = "", string maxPerOne = "", string page = "")
        {
            // The optional filters default to empty strings, so their keys still appear in the
            // query with empty values, for example "&page=".
            var url = _domain + @"/" + _specialApi + @"/GetAllSenders.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password) + "&SnderType=" + Encode(senderType) + "&SenderSearchname=" + Encode(senderSearchName) + "&maxperone=" + Encode(maxPerOne) + "&page=" + Encode(page);
            var result = Utility.CallApi(url);
            var resultOut = Utility.ToObject<Result>(result);
            return resultOut;
        }
        public Result GetLastArchived(string userName, string password, string returnType, int hangedBalance = 0)
        {
            // Here the return format comes from returnType instead of the fixed "xml" the other
            // calls send, yet the reply is still read as Result.
            var url = _domain + @"/" + _specialApi + @"/getarchivelaster.php?username=" + Encode(userName) + "&password=" + Encode(password) + "&hangedBalance=" + hangedBalance + "&return=" + Encode(returnType);
            var result = Utility.CallApi(url);
            var resultOut = Utility.ToObject<Result>(result);
            return resultOut;
        }

        public Result SetDefaultSender(string userName, string password, string accountPassword, int senderId)
        {
            // The password key appears twice in this query, first with password and then with
            // accountPassword.
            var url = _domain + @"/" + _specialApi + @"/setDefultSender.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password) + "&password=" + Encode(accountPassword) + @"&SenderId=" + senderId;
            var result = Utility.CallApi(url);
            var resultOut = Utility.ToObject<Result>(result);
            return resultOut;
        }

        /// <summary>
        /// Both values are stored only here, and the readonly fields keep them fixed for the life
        /// of the instance.
        /// </summary>
        public Submit(string domain, string specialApi)
        {
            _domain = domain;
            _specialApi = specialApi;
        }

        /// <summary>
        /// Null becomes an empty string. Other values are percent-encoded by Uri.EscapeDataString,
        /// so "a&amp;b" becomes "a%26b" and cannot break into extra query parameters.
        /// </summary>
        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
