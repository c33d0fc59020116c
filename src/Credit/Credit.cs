/*
 * Wraps three remote account operations. Each method joins the configured domain and API segment
 * into an endpoint URL, appends its arguments as escaped query parameters, passes the URL to
 * Utility.CallApi and converts the response into a Result. The two path parts are set only by the
 * constructor, so every call depends on them.
 */
using System;
using BrilaRex.Models;

namespace BrilaRex.Credit
{
    public class Credit
    {
        private readonly string _domain;
        private readonly string _specialApi;

        /// <summary>
        /// The integer depositType goes in without escaping. The notes default to a single space,
        /// which Encode sends as %20.
        /// </summary>
        public Result AskForCharge(string userName, string password, string points, string doDeposit, string depositerName,
            string depositNumber, int depositType, string depositDate, string depositTo, string depositValue, string depositNotes = " ")
        {
            // The query order differs from the parameter order: notes are sent as depositnot
            // before depositvalue.
            var url = _domain + "/" + _specialApi + "/askforcharge.php?return=xml" + "&username=" + Encode(userName) + "&password=" +
                      Encode(password) + "&points=" + Encode(points) + "&dodeposit=" + Encode(doDeposit) + "&depositername=" + Encode(depositerName) +
                      "&depositnumber=" + Encode(depositNumber) + "&deposittype=" + depositType + "&depositdate=" + Encode(depositDate) +
                      "&depositto=" + Encode(depositTo) + "&depositnot=" + Encode(depositNotes) + "&depositvalue=" + Encode(depositValue);
            var result = Utility.CallApi(url);
            return result.ToObject<Result>();
        }

        /// <summary>
        /// The card's credentials are sent as CUsername and Cpassword next to the account's own
        /// username and password.
        /// </summary>
        public Result BuyBayCard(string userName, string password, string cardUserName, string cardPassword)
        {
            var url = _domain + "/" + _specialApi + "/buyBayCart.php?return=xml" + "&username=" + Encode(userName) + "&password=" + Encode(password) +
                      "&CUsername=" + Encode(cardUserName) + "&Cpassword=" + Encode(cardPassword);
            var result = Utility.CallApi(url);
            return result.ToObject<Result>();
        }

        public string Name { get; set; }

        public Credit(string domain, string specialApi)
        {
            _domain = domain;
            _specialApi = specialApi;
        }

        public Result TransportPoints(string userName, string password, int pointsToTransfer, string user)
        {
            // Here return=xml comes last instead of first. pointsToTransfer is an int, so it needs
            // no escaping.
            var url = _domain + "/" + _specialApi + "/transportpoints.php?username=" + Encode(userName) + "&password=" + Encode(password) +
                      "&pointswant=" + pointsToTransfer + "&User=" + Encode(user) + "&return=xml";
            var result = Utility.CallApi(url);
            return result.ToObject<Result>();
        }

        /// <summary>
        /// A null value becomes an empty parameter instead of throwing. For example, "a b&amp;c"
        /// becomes "a%20b%26c".
        /// </summary>
        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
