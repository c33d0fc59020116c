/*
 * Sends remote-control commands to the service: opening or closing a site and adding a sender for
 * a user. Both methods take the caller's user name and password plus a code pair. They send an
 * escaped query URL through Utility.CallApi and map the reply into a Result. The Result is
 * returned unchanged, so the caller has to read it for the outcome.
 */
namespace BrilaRex.RemotControl;

using System;
using Models;

public class RemotControl
{
    private readonly string _domain;
    private readonly string _specialApi;

    #region Close Open Site Function

    
    public Result CloseOpenSite(string userName, string password, string state, string hasCode, string openCloseCode)
    {
        // The state argument is sent under the key "stata" and openCloseCode under "code". Null
        // arguments become empty values.
        var myUrl = $"{_domain}/{_specialApi}/closeopensite.php?return=xml&username={Uri.EscapeDataString(userName ?? "")}&password={Uri.EscapeDataString(password ?? "")}&stata={Uri.EscapeDataString(state ?? "")}&hascode={Uri.EscapeDataString(hasCode ?? "")}&code={Uri.EscapeDataString(openCloseCode ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<Result>(result);
        return resultModel;
    }
    #endregion
    
    
    /// <summary>
    /// Both fields are set only here, and every request URL is built from them.
    /// </summary>
    public RemotControl(string domain, string specialApi)
    {
        _domain = domain;
        _specialApi = specialApi;
    }
    
    #region remot control add sender function

    
    public Result RemotControlAddSender(string userName, string password, string user, string senderName, string hasCode, string userCode)
    {
        // The caller's credentials go in "username" and "password", while the target account goes
        // in "user" and the sender name in "sender".
        var myUrl = $"{_domain}/{_specialApi}/addsender.php?return=xml&username={Uri.EscapeDataString(userName ?? "")}&password={Uri.EscapeDataString(password ?? "")}&user={Uri.EscapeDataString(user ?? "")}&sender={Uri.EscapeDataString(senderName ?? "")}&hascode={Uri.EscapeDataString(hasCode ?? "")}&code={Uri.EscapeDataString(userCode ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<Result>(result);
        return resultModel;
    }
    #endregion
}
