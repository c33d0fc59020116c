using System;
using System.Globalization;
using System.Linq;
using BrilaRex.Models;

namespace BrilaRex.Messages
{
    /// <summary>
    /// Wraps message sending, favourite and ready-made message calls, cost counting and the
    /// archive, each parsed into a Result.
    /// </summary>
    public class Messages
    {
        private readonly string _domain;
        private readonly string _specialApi;

        /// <summary>
        /// This API main use is to send message to group
        /// </summary>
        public Result SendMessageToGroup(string userName, string password, string uniCode, string messageText,
            string senderName, int returnType, DateTime dateTime, int timeOffset, string timeZone, int groupId, int mids,
            string operatingsystem = "", int removeDoulication = 0, string recieverPhone = "")
        {

            // The date is written in the invariant culture ("03/04/2024 13:05:00"), whatever the
            // machine's culture, so the service reads the same instant everywhere.
            var url = _domain + "/" + _specialApi + "/ApiSendGroup.php?return=xml&username=" + Encode(userName) +
                      "&password="
                      + Encode(password) + "&Unicode=" + Encode(uniCode) + "&message=" + Encode(messageText) +
                      "&sender=" + Encode(senderName) + "&datetime=" + Encode(dateTime.ToString(CultureInfo.InvariantCulture)) + "&offset=" + timeOffset + "&zoneis=" +
                      Encode(timeZone) + "&gid=" + groupId + "&mids=" + mids;


            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }
        /// <summary>
        /// This API is being used when user want to update the favorite message
        /// </summary>
        public Result UpdateFavoritMessage(string userName, string password, int messageId, string newMessageText)
        {
            var url = _domain + "/" + _specialApi + "/updatefavorSMS.php?return=xml&username=" + Encode(userName) +
                      "&password=" + Encode(password) + "&msgid=" + messageId + "&textmsg=" + Encode(newMessageText);

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }


        /// <summary>
        /// This API main use is to count the SMS points given numbers and MessageText
        /// </summary>
        public Result CountSmsPoints(string userName, string password, string messageText, string numbers)
        {
            var url = _domain + "/" + _specialApi + "/countSMSPoints.php?return=xml&username=" +
                      Encode(userName) + "&password=" + Encode(password) + "&message=" + Encode(messageText) + "&numbers=" + Encode(numbers);

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }
        /// <summary>
        /// This API main use to to get the ready messages
        /// </summary>
        public Result GetReadyMessage(string userName, string password, string subGroupId, string searchWord, string maxPerOne ="", string page ="")
        {

            var url = _domain + "/" + _specialApi + "/getreadymsg.php?return=xml&username=" + Encode(userName) +
                      "&password=" +
                      Encode(password) + "&gsubid=" + Encode(subGroupId) + "&searchword=" + Encode(searchWord) + "&maxperone=" + Encode(maxPerOne) +
                      "&page=" + Encode(page);

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }
        /// <summary>
        /// This Api main use is to return the messages archive in xml format
        /// </summary>
        public Result GetArchivedMessages(string userName, string password)
        {
            var url = _domain + "/" + _specialApi +
                      "/getarchive.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password);

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }
        /// <summary>
        /// This API main use is to get the favorite message
        /// </summary>
        public Result GetFavoriteMessages(string userName, string password, string senderType, string senderSearchName, string maxPerOne = "", string page = "")
        {
            var url = _domain + "/" + _specialApi + "/favoutsms_get.php?return=xml&username=" + Encode(userName) +
                      "&password=" + Encode(password) + "&SnderType=" +
                      Encode(senderType) + "&SenderSearchname=" + Encode(senderSearchName) + "&maxperone=" + Encode(maxPerOne) + "&page=" + Encode(page);

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }
        /// <summary>
        /// This Api main use is to delete the last message
        /// </summary>
        public Result DelteLastMessage(string userName, string password, int messageId)
        {

            var url = _domain + "/" + _specialApi + "/deletesmslater.php?return=xml&username=" +
                      Encode(userName)
                      + "&password=" + Encode(password) + "&msgid=" + messageId;


            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }

        /// <summary>
        /// This Api main use is to delete the favorite message from the user list of favorite messages
        /// </summary>
        public Result DelteFavoritMessage(string userName, string password, int messageId)
        {

            var url = _domain + "/" + _specialApi + "/deletefavorMSG.php?return=xml&username=" +
                      Encode(userName) + "&password=" + Encode(password) + "&msgid=" + messageId;

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;

        }
        /// <summary>
        /// This API is being used to the add the message to the favorite message list
        /// </summary>
        public Result AddFavoritSMS(string userName, string password, string messageText)
        {

            var url = _domain + "/" + _specialApi + "/addfavorSMS.php?return=xml&username=" +
                      Encode(userName) + "&password=" + Encode(password) + "&textmsg=" + Encode(messageText);

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;


        }
        /// <summary>
        /// This Api main usage is to get all the ready messages main categories
        /// </summary>
        public Result GetReadySmsMainCatigories(string userName, string password)
        {
            var url = _domain + "/" + _specialApi +
            "/getreadymsgmaincats.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password);

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }
        /// <summary>
        /// This API main use is to get all sub categories on given main category id
        /// </summary>
        public Result GetReadySmsSubCatigories(string userName, string password, int mainGroupId)
        {
            var url = _domain + "/" + _specialApi +
                      "/getreadymsgsub.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password) + "&gid=" +
                      mainGroupId;

            string answer = Utility.CallApi(url);

            Result result = Utility.ToObject<Result>(answer);
            return result;
        }




        /// <summary>
        /// Null becomes an empty string so the query key is still sent.
        /// </summary>
        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        public Messages(string domain, string specialApi)
        {
            _domain = domain;
            _specialApi = specialApi;
        }
    }
}
