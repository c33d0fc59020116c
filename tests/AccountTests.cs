/*
 * Drives the account side of the client library against a running service, and also tests the XML
 * reader on its own. Each test makes its own account through Stand.NewUser and judges answers by
 * their error numbers, with 0 meaning success. Stand.Service is read directly for the stored id
 * and activation codes, and is also used to set points.
 */
using BrilaRex;
using BrilaRex.Activation;
using BrilaRex.ContactUs;
using BrilaRex.Models;
using BrilaRex.Registration;

namespace SmsClient.Tests;

public class AccountTests
{
    readonly Registration registration = new(Stand.Domain, Stand.Api);
    readonly Activation activation = new(Stand.Domain, Stand.Api);
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets fresh clients and a user of
    /// its own, and no test depends on another's account.
    /// </summary>
    readonly string user = Stand.NewUser();

    [Fact]
    public void CreateNewUserAnswersTheIdAndRefusesATakenName()
    {
        Assert.Equal(Stand.Service.Account(user).Id.ToString(), registration.GetUser(user, "pw").User.Id);
        Assert.Equal("102", registration.CreateNewUser(user, "other", "", "", "", "", "").ErrorNumber);
    }

    [Fact]
    public void SearchUserNameTellsATakenNameFromAFreeOne()
    {
        Assert.True(registration.SearchUserName(user));
        Assert.False(registration.SearchUserName(user + "-free"));
    }

    [Fact]
    public void GetUserGivesTheStoredFields()
    {
        Stand.Service.SetPoints(user, 7);
        var got = registration.GetUser(user, "pw").User;
        // The tuple expects Stand.NewUser to register the name Sam, the mobile 0500000000, the
        // mail user name plus @mail.test and the password pw, with both activations still 0 and
        // the points just set.
        Assert.Equal(("Sam", user, user + "@mail.test", "0500000000", "0", "0", "7"),
            (got.Code, got.UserName, got.Email, got.MobileNumber, got.ActivatedEmail, got.ActivatedMobile, got.Credit));
    }

    [Fact]
    public void ActivationNeedsTheCodeSentToTheAccount()
    {
        var account = Stand.Service.Account(user);
        Assert.Equal("105", activation.ActivateEmail(user, "pw", "0").ErrorNumber);
        Assert.Equal("105", activation.ActivateMobile(user, "pw", "0").ErrorNumber);
        Assert.Equal("0", activation.ActivateEmail(user, "pw", account.EmailCode).ErrorNumber);
        Assert.Equal("0", activation.ActivateMobile(user, "pw", account.MobileCode).ErrorNumber);
        var got = registration.GetUser(user, "pw").User;
        Assert.Equal(("1", "1"), (got.ActivatedEmail, got.ActivatedMobile));
    }

    [Fact]
    public void ChangePasswordRefusesTheOldPasswordAfterwards()
    {
        Assert.Equal("0", activation.ChangePassword(user, "pw", "new & secret").ErrorNumber);
        Assert.Equal("101", registration.GetUser(user, "pw").Code);
        Assert.Equal(user, registration.GetUser(user, "new & secret").User.UserName);
    }

    [Fact]
    public void CountriesCitiesAndSigns()
    {
        Assert.Contains(registration.GetCountries(), c => c.Code == "SA" && c.Sign == "+966" && c.Name == "Saudi Arabia");
        Assert.Equal(new[] { "Cairo", "Alexandria" }, registration.GetCities("EG").Select(c => c.Name));
        Assert.Equal("+971", registration.GetCountrySign("AE"));
    }

    [Fact]
    public void ContactUsNeedsAMessage()
    {
        var contact = new Contact(Stand.Domain, Stand.Api);
        Assert.Equal("0", contact.ContactUs("Sam", "sam@mail.test", "question", "Hello", "How do I send?").Code);
        Assert.Equal("106", contact.ContactUs("Sam", "sam@mail.test", "question", "Hello", "").Code);
    }

    [Fact]
    public void ToObjectReadsAReplyWithBreakTags()
    {
        // The <br> is left unclosed, so the text is not well-formed XML; the test expects ToObject
        // still to read it and to drop both break forms, joining the words with nothing between.
        var reply = "<SendSMS><Code>0</Code><MessageIs>one<br>two<br/>three</MessageIs></SendSMS>".ToObject<Result>();
        Assert.Equal("onetwothree", reply.MessageIs);
    }
}
