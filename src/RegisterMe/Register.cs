/*
 * Subscribes or unsubscribes a mobile number in a numbered group on the remote service. Each
 * method builds an escaped query URL, sends it through Utility.CallApi and maps the reply into a
 * RegisterMeResult.
 */
namespace BrilaRex.RegisterMe;

using System;
using Models;

public class Register
{
    private readonly string _domain;
    private readonly string _specialApi;

    public Register(string domain, string specialApi)
    {
        _domain = domain;
        _specialApi = specialApi;   
    }

    /// <summary>
    /// With the default empty subscriberName the query still carries "sName=" with no value.
    /// </summary>
    public RegisterMeResult RegisterMeSubscribtion(int groupCode, string mobile, string subscriberName = "")
    {
        // The "?? \"\"" guards keep Uri.EscapeDataString from throwing on null, and escaping turns
        // "a b&c" into "a%20b%26c", so it can't split the query.
        var myUrl =
            $"{_domain}/{_specialApi}/registerMeSubscrip.php?return=xml&groupCode={groupCode}&mobile={Uri.EscapeDataString(mobile ?? "")}&sName={Uri.EscapeDataString(subscriberName ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<RegisterMeResult>(result);
        return resultModel;
    }
    /// <summary>
    /// Unlike subscribing, this call sends no subscriber name.
    /// </summary>
    public RegisterMeResult RegisterMeUnSubscribtion(int groupCode, string mobile)
    {
        var myUrl =
            $"{_domain}/{_specialApi}/registerMeUnSubscrip.php?return=xml&groupCode={groupCode}&mobile={Uri.EscapeDataString(mobile ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<RegisterMeResult>(result);
        return resultModel;
    }
}
