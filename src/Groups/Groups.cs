using System;
using System.Linq;
using BrilaRex.Models;

namespace BrilaRex.Groups
{
    /// <summary>
    /// Wraps the group and group-number calls. Every method sends the credentials in the query
    /// string and parses the XML answer into a ReplayResult.
    /// </summary>
    public class Groups
    {
        private readonly string _domain;
        private readonly string _specialApi;

        /// <summary>
        /// This Function main use is takes the destination numbers that has been selected and delete them
        /// </summary>
        public  ReplayResult DeleteSelectedNumbers(string userName, string password, string numbersToDelete)
        {
            var url = _domain + "/" + _specialApi +
                      "/deleteNumbersSelected.php?return=xml&username=" +
                      Encode(userName) + "&password=" + Encode(password) + "&numbers=" + Encode(numbersToDelete);
            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }
        /// <summary>
        /// This Api main use is to delete all selected group numbers 
        /// </summary>
        public  ReplayResult DeleteAllGroupNumbers(string userName, string password, int subGroupId, int mainGroupId)
        {

            var url = _domain + "/" + _specialApi + "/deletealgruopnumbers.php?return=xml&username=" + Encode(userName) +
                      "&password=" +
                      Encode(password) + "&id=" + subGroupId + "&parent=" + mainGroupId;
            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;

        }
        /// <summary>
        /// This Funtions main use is to delete the selected sub Group
        /// </summary>
        public  ReplayResult DeleteGroup(string userName, string password, int subGroupId, int mainGroupId)
        {

            var url = _domain + "/" + _specialApi + "/deletegroup.php?return=xml&username="
                      + Encode(userName) + "&password=" + Encode(password) + "&id=" + subGroupId + "&parent=" + mainGroupId;
            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }
        /// <summary>
        /// This Function main use is to delete the selected number from the sub group
        /// </summary>
        public  ReplayResult DeleteNumberFromGroup(string userName, string password, int number_db_id)
        {

            var url = _domain + "/" + _specialApi + "/deleteNumber.php?return=xml&username=" +
                      Encode(userName) + "&password=" + Encode(password)
                      + "&id=" + number_db_id;
            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }

        /// <summary>
        /// This API main use is to edit the selected contact of the group
        /// </summary>
        public  ReplayResult editContact(string userName, string password, string contactName, string mobileNum,
            int contactId, int groupId)
        {

            var url = _domain + "/" + _specialApi + "/editcontact.php?return=xml&username="
                      + Encode(userName) + "&password=" + Encode(password) + "&cName=" + Encode(contactName) +
                      "&mobile=" + Encode(mobileNum) + "&id=" + contactId + "&groupId=" + groupId;

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }
        /// <summary>
        /// This Api main use is to get the group numbers
        /// </summary>
        public  ReplayResult GetGroupNumbers(string userName, string password, string arrangeStyle,
            string searchWord, string maxPerOne, string page)
        {
            var url = _domain + "/" + _specialApi + "/getGroupNumbers.php?return=xml&username=" + Encode(userName) +
                      "&password=" + Encode(password) +
                      "&arrange=" + Encode(arrangeStyle) + "&searchword=" + Encode(searchWord) + "&maxperone=" + Encode(maxPerOne) +
                      "&page=" + Encode(page);

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }
        /// <summary>
        /// This API Main use is to get all the main groups that user had
        /// </summary>
        public  ReplayResult GetMainGroups(string userName, string password)
        {
            var url = _domain + "/" + _specialApi +
                      "/getmaingroups.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password);

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }
       
        /// <summary>
        /// This API main use is to get the sub groups of the main group
        /// </summary>
        public  ReplayResult GetSubGroups(string userName, string password, int maingroupId)
        {
            var url = _domain + "/" + _specialApi +
                      "/getsubgroups.php?return=xml&username=" + Encode(userName) + "&password=" + Encode(password) +
                      "&gid=" + maingroupId;

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }
        /// <summary>
        /// This Api main use is to move the numbers from one group to anoter group
        /// </summary>
        public  ReplayResult moveNumbersToGroup(string userName, string password, string toGroupName, string numbersIds, string delRepeated)
        {

            var url = _domain + "/" + _specialApi + "/moveNumbers.php?return=xml&username=" + Encode(userName) +
                      "&password=" + Encode(password) +
                      "&toGroup=" + Encode(toGroupName) + "&numbersIds=" + Encode(numbersIds) + "&delRepeated=" + Encode(delRepeated);

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;


        }
        /// <summary>
        /// This Api Main Functionality is to rename the selected group
        /// </summary>
        public  ReplayResult RenameGroup(string userName, string password, int groupId,string newGroupName,int? mainGroupId)
        {

            var url = _domain + "/" + _specialApi + "/renamegroup.php?return=xml&username="
            + Encode(userName) + "&password=" + Encode(password) + "&id=" + groupId + "&name=" + Encode(newGroupName) + "&parent=" + mainGroupId;


            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;


        }
        /// <summary>
        /// This api is being used when user want to add sub group
        /// </summary>
        public  ReplayResult AddSubGroup(string userName, string password, string groupName, int parentGroupId)
        {
            var url = _domain + "/" + _specialApi + "/addsubgroups.php?return=xml&username=" + Encode(userName) +
                      "&password=" + Encode(password) + "&name=" + Encode(groupName)
                      + "&parent=" + parentGroupId;

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;
        }
       /// <summary>
       /// This Function main use is to add numbers to the given groups
       /// </summary>
        public  ReplayResult AddNumbersToGroup(string userName, string password, int groupId, string newNumber)
        {

            var url = _domain + "/" + _specialApi + "/addNumbers.php?return=xml&username=" + Encode(userName) + "&password=" +
                      Encode(password) + "&gId=" + groupId + "&numbers=" + Encode(newNumber);


            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;


        }

        /// <summary>
        /// Here "return=xml" is placed last; key order in a query string does not change its
        /// meaning.
        /// </summary>
        public  ReplayResult AddMainGroup(string userName, string password, string groupName)
        {
            var url = _domain + "/" + _specialApi + "/addmaingrups.php?username=" + Encode(userName) + "&password=" +
                      Encode(password) + "&name=" + Encode(groupName) + "&return=xml";

            string answer = Utility.CallApi(url);

            ReplayResult result = Utility.ToObject<ReplayResult>(answer);
            return result;

        }

        /// <summary>
        /// Null becomes an empty string so the query key is still sent.
        /// </summary>
        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        public Groups(string domain, string specialApi)
        {
            _domain = domain;
            _specialApi = specialApi;
        }
    }
}
