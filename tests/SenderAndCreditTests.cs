/*
 * Checks sender names, remote control, charge requests, point transfers and the points price
 * through the client classes, against the service that Stand starts. Each test gets a new account.
 * Balances are read with Stand.Points or set with Stand.Service.SetPoints.
 */
using BrilaRex.Credit;
using BrilaRex.PointsCalculator;
using BrilaRex.RemotControl;
using BrilaRex.Submit;

namespace SmsClient.Tests;

public class SenderAndCreditTests
{
    readonly Submit submit = new(Stand.Domain, Stand.Api);
    readonly RemotControl remote = new(Stand.Domain, Stand.Api);
    readonly Credit credit = new(Stand.Domain, Stand.Api);
    readonly string user = Stand.NewUser();

    [Fact]
    public void SenderNamesAreActivatedListedMadeDefaultAndDeleted()
    {
        var waiting = submit.AddSender(user, "pw", "Shop").MessageIs;
        var active = int.Parse(submit.AddSender(user, "pw", "Clinic").MessageIs);
        // A wrong code is refused with 105, and the right one activates the sender.
        Assert.Equal("105", submit.ActivateSenderName(user, "pw", active, "0").Code);
        Assert.Equal("0", submit.ActivateSenderName(user, "pw", active, Stand.Service.SenderCode(active)).Code);
        // The call succeeds even though its third argument is "wrong". The next listing shows
        // Clinic as the default sender.
        Assert.Equal("0", submit.SetDefaultSender(user, "wrong", "pw", active).Code);

        // Filtering with "1" returns only the active default sender. The search word "Sh" finds
        // the waiting one.
        Assert.Equal($"{active} Clinic active default", submit.GetAllSenders(user, "pw", "1").MessageIs);
        Assert.Equal($"{waiting} Shop waiting", submit.GetAllSenders(user, "pw", "", "Sh").MessageIs);
        Assert.Equal($"{active} Clinic active default", submit.GetAllSenders(user, "pw", "", "", "1", "2").MessageIs);
        // After Shop is deleted, the full listing holds only Clinic.
        Assert.Equal("0", submit.DeleteSender(user, "pw", int.Parse(waiting)).Code);
        Assert.Equal($"{active} Clinic active default", submit.GetAllSenders(user, "pw").MessageIs);

        // The & and # characters and the spaces are special in URL query strings. Storing and
        // searching this name checks that they come back unchanged.
        var reserved = submit.AddSender(user, "pw", "Tom & Jerry #1").MessageIs;
        Assert.Equal($"{reserved} Tom & Jerry #1 waiting", submit.GetAllSenders(user, "pw", "", "& Jerry #").MessageIs);
    }

    [Fact]
    public void RemoteControlAddsASenderToAnotherAccount()
    {
        var other = Stand.NewUser();
        // With "0" the sender is active at once. With "1" it waits until the target account
        // activates it with the given code "4321".
        var now = remote.RemotControlAddSender(user, "pw", other, "Now", "0", "").MessageIs;
        var coded = remote.RemotControlAddSender(user, "pw", other, "Coded", "1", "4321").MessageIs;
        Assert.Equal($"{now} Now active\n{coded} Coded waiting", submit.GetAllSenders(other, "pw").MessageIs);
        Assert.Equal("0", submit.ActivateSenderName(other, "pw", int.Parse(coded), "4321").Code);
        // An account that does not exist is refused with 103.
        Assert.Equal("103", remote.RemotControlAddSender(user, "pw", other + "-none", "X", "0", "").Code);
    }

    [Fact]
    public void ASiteClosedWithACodeOpensOnlyWithIt()
    {
        // The site closes with code "7788". Reopening is refused with 105 for any other code and
        // succeeds with 7788.
        Assert.Equal("closed", remote.CloseOpenSite(user, "pw", "0", "1", "7788").MessageIs);
        Assert.Equal("105", remote.CloseOpenSite(user, "pw", "1", "1", "1234").Code);
        Assert.Equal("open", remote.CloseOpenSite(user, "pw", "1", "1", "7788").MessageIs);
    }

    [Fact]
    public void AChargeRequestAndACardAddNoPoints()
    {
        // The charge request is accepted and the card is refused with 103, yet the balance stays
        // at 0.
        Assert.Equal("0", credit.AskForCharge(user, "pw", "100", "1", "Sam", "55", 1, "2026-12-01", "bank", "50").Code);
        Assert.Equal("103", credit.BuyBayCard(user, "pw", "card", "secret").Code);
        Assert.Equal("0", Stand.Points(user));
    }

    [Fact]
    public void TransportPointsMovesThemWithinTheBalance()
    {
        var other = Stand.NewUser();
        Stand.Service.SetPoints(user, 10);
        // The reply is the sender's remaining balance, 10 − 4 = 6. Moving 7 more would exceed it
        // and returns 104.
        Assert.Equal("6", credit.TransportPoints(user, "pw", 4, other).MessageIs);
        Assert.Equal("4", Stand.Points(other));
        Assert.Equal("104", credit.TransportPoints(user, "pw", 7, other).Code);
        Assert.Equal("103", credit.TransportPoints(user, "pw", 1, other + "-none").Code);
        // The refused transfers leave the balance at 6.
        Assert.Equal("6", Stand.Points(user));
    }

    [Fact]
    public void PointsPriceIsPointsTimesThePriceOfOne()
    {
        var calculator = new Calculator(Stand.Domain, Stand.Api);
        // 250 points for 12.50 means one point costs 0.05. Zero points are refused with 106.
        Assert.Equal("12.50", calculator.PointsCalculator(250).Price);
        Assert.Equal("106", calculator.PointsCalculator(0).Code);
    }
}
