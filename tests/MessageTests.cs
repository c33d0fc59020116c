/*
 * Runs the message client against the service that Stand starts: point counting, group sends now
 * and later, the archive with deletion and refund, favourites, and ready-made messages. Each test
 * gets a new account from Stand.NewUser. Replies are checked through their MessageIs or Code
 * fields, and balances are read back with Stand.Points.
 */
using System.Globalization;
using BrilaRex.Groups;
using BrilaRex.Messages;
using BrilaRex.Submit;

namespace SmsClient.Tests;

public class MessageTests
{
    readonly Messages messages = new(Stand.Domain, Stand.Api);
    /// <summary>
    /// xUnit makes a new class instance for each test, so every test gets its own account with an
    /// empty balance.
    /// </summary>
    readonly string user = Stand.NewUser();

    [Fact]
    public void CountingPointsUsesPartsOf160AsciiOr70OtherCharacters()
    {
        // 161 ASCII characters need two 160-character parts, and three numbers make 2 × 3 = 6
        // points. Nine non-ASCII characters fit one 70-character part, so two numbers cost 2.
        // Seventy-one non-ASCII characters need two parts for one number, which also costs 2.
        Assert.Equal("6", messages.CountSmsPoints(user, "pw", new string('a', 161), "0501,0502,0503").MessageIs);
        Assert.Equal("2", messages.CountSmsPoints(user, "pw", "مرحبا بكم", "0501,0502").MessageIs);
        Assert.Equal("2", messages.CountSmsPoints(user, "pw", new string('م', 71), "0501").MessageIs);
    }

    [Fact]
    public void SendingToAGroupNowOrLaterTakesPointsAndALaterOneGivesThemBack()
    {
        var submit = new Submit(Stand.Domain, Stand.Api);
        var groups = new Groups(Stand.Domain, Stand.Api);
        var sender = int.Parse(submit.AddSender(user, "pw", "Shop").MessageIs);
        // The sender can only be used once it is activated with the code Stand.Service keeps for
        // it.
        submit.ActivateSenderName(user, "pw", sender, Stand.Service.SenderCode(sender));
        // This reply carries the new group's id in ErrorMsg.
        var group = int.Parse(groups.AddMainGroup(user, "pw", "Clients").ErrorMsg);
        groups.AddNumbersToGroup(user, "pw", group, "0501,0502");
        // Five points cover two sends to the two numbers, at 2 points each.
        Stand.Service.SetPoints(user, 5);
        string Send(DateTime at) => messages.SendMessageToGroup(user, "pw", "0", "Sale today", "Shop", 1, at, 0, "", group, 0).MessageIs;

        Assert.Equal("2", Send(DateTime.Now));
        var culture = CultureInfo.CurrentCulture;
        // Under ar-SA the scheduled date is sent while the current culture's default calendar is
        // not Gregorian.
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
        Assert.Equal("2", Send(DateTime.Now.AddDays(1)));
        CultureInfo.CurrentCulture = culture;
        // 5 − 2 − 2 = 1 point is left, so the next send, which needs 2, is refused with code 104.
        Assert.Equal("1", Stand.Points(user));
        Assert.Equal("104", messages.SendMessageToGroup(user, "pw", "0", "Again", "Shop", 1, DateTime.Now, 0, "", group, 0).Code);

        var archive = messages.GetArchivedMessages(user, "pw").MessageIs.Split('\n');
        // Each archive line is "id status text". Dropping the id shows the sent message first and
        // the scheduled one second.
        Assert.Equal(new[] { "sent Sale today", "later Sale today" }, archive.Select(line => line[(line.IndexOf(' ') + 1)..]));
        var later = archive[1].Split(' ')[0];
        Assert.Equal($"{later} Sale today\nheld 2", submit.GetLastArchived(user, "pw", "xml", 1).MessageIs);
        Assert.Equal("103", messages.DelteLastMessage(user, "pw", int.Parse(archive[0].Split(' ')[0])).Code);
        // Deleting the scheduled message gives back its 2 points, so the balance is 1 + 2 = 3. The
        // message already sent is refused with 103.
        Assert.Equal("2", messages.DelteLastMessage(user, "pw", int.Parse(later)).MessageIs);
        Assert.Equal("3", Stand.Points(user));
        Assert.Equal("", submit.GetLastArchived(user, "pw", "xml").MessageIs);
    }

    [Fact]
    public void FavouritesAreSearchedPagedUpdatedAndDeleted()
    {
        var first = messages.AddFavoritSMS(user, "pw", "Happy birthday").MessageIs;
        var second = messages.AddFavoritSMS(user, "pw", "Happy new year").MessageIs;
        messages.AddFavoritSMS(user, "pw", "See you");
        // Empty text is refused with code 106.
        Assert.Equal("106", messages.AddFavoritSMS(user, "pw", "").Code);

        // With the paging arguments "1" and "2", only the second of the two "Happy" favourites is
        // returned.
        Assert.Equal($"{second} Happy new year", messages.GetFavoriteMessages(user, "pw", "", "Happy", "1", "2").MessageIs);
        Assert.Equal("0", messages.UpdateFavoritMessage(user, "pw", int.Parse(first), "Happy Eid").Code);
        Assert.Equal("0", messages.DelteFavoritMessage(user, "pw", int.Parse(second)).Code);
        // After the update and the deletion, only the renamed first favourite matches "Happy".
        Assert.Equal($"{first} Happy Eid", messages.GetFavoriteMessages(user, "pw", "", "Happy").MessageIs);
    }

    [Fact]
    public void ReadyMessagesComeByCategoryAndSearchWord()
    {
        Assert.Equal("1 Greetings\n2 Occasions", messages.GetReadySmsMainCatigories(user, "pw").MessageIs);
        Assert.Equal("11 Morning\n12 Thanks", messages.GetReadySmsSubCatigories(user, "pw", 1).MessageIs);
        Assert.Equal("111 Good morning, have a nice day", messages.GetReadyMessage(user, "pw", "11", "nice").MessageIs);
        // Category "1" with an empty search word returns code 103.
        Assert.Equal("103", messages.GetReadyMessage(user, "pw", "1", "").Code);
    }
}
