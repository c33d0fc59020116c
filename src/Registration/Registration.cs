/*
 * Wraps the remote service's account and lookup calls: city and country lists, country signs,
 * user-name checks, user creation and fetching a user. Every method builds an escaped query URL
 * from the domain and API path given to the constructor. It sends that URL through Utility.CallApi
 * and maps the XML reply with Utility.ToObject. The list and sign lookups then take a member out
 * of the mapped wrapper instead of returning it whole.
 */
namespace BrilaRex.Registration;

using Models;
using System;
using System.Collections.Generic;



public class Registration
{
    #region get cities

   
    /// <summary>
    /// Returns only the Cities list of the mapped CityResult, and reading it throws if the mapping
    /// yields null.
    /// </summary>
    public List<City> GetCities(string countryCode)
    {
        var myUrl = $"{_domain}/{_specialApi}/getCities.php?return=xml&code={Uri.EscapeDataString(countryCode ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<CityResult>(result);
        return resultModel.Cities;
    }

    #endregion
    
    private readonly string _domain;
    private readonly string _specialApi;

    public Registration(string domain, string specialApi)
    {
        _domain = domain;
        _specialApi = specialApi;
    }
    
    /// <summary>
    /// Serch the user name exist or not
    /// </summary>
    public bool SearchUserName(string userName)
    {
        var myUrl = $"{_domain}/{_specialApi}/checkUser.php?userName={Uri.EscapeDataString(userName ?? "")}&return=xml";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<Result>(result);
        
        // Only an exact "102" gives true. Any other code, including null, gives false.
        if (resultModel.Code == "102")
        {
            return true;
        }
        return false;
    }
    
    #region create new user

    
    public ReplayResult CreateNewUser(string userName, string password, string name, string country, string mobile, string cityId,
        string email)
    {
        // Each argument maps to the query key of the same meaning, except cityId, which is sent as
        // "city".
        var myUrl =
            $"{_domain}/{_specialApi}/newuser.php?return=xml&userName={Uri.EscapeDataString(userName ?? "")}&password={Uri.EscapeDataString(password ?? "")}&name={Uri.EscapeDataString(name ?? "")}&country={Uri.EscapeDataString(country ?? "")}&mobile={Uri.EscapeDataString(mobile ?? "")}&city={Uri.EscapeDataString(cityId ?? "")}&email={Uri.EscapeDataString(email ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<ReplayResult>(result);
        return resultModel;
    }
    #endregion

    #region get user function

    
    public GetUserResult GetUser(string userName, string password)
    {
        // This endpoint takes a lowercase "username" key, while checkUser.php takes "userName".
        var myUrl =
            $"{_domain}/{_specialApi}/getUser.php?return=xml&username={Uri.EscapeDataString(userName ?? "")}&password={Uri.EscapeDataString(password ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<GetUserResult>(result);
        return resultModel;
    }

    #endregion
    
    #region get countries function

    
    public List<Country> GetCountries()
    {
        var myUrl = $"{_domain}/{_specialApi}/getCountries.php?return=xml";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<CountryResult>(result);
        // The Countries list is unwrapped the same way as Cities in GetCities.
        return resultModel.Countries;
    }

    #endregion
    
    #region get country sign function

    public string GetCountrySign(string code)
    {
        var myUrl = $"{_domain}/{_specialApi}/getCountrySign.php?return=xml&code={Uri.EscapeDataString(code ?? "")}";
        var result = Utility.CallApi(myUrl);
        var resultModel = Utility.ToObject<CountrySignResult>(result);
        // Two dereferences: a null mapped result or a null Country throws NullReferenceException
        // here.
        return resultModel.Country.Sign;
    }

    #endregion
}
