/*
 * Checks group and contact handling through the Groups client, and subscription through Register,
 * with each test on a fresh account using password pw. Replies pass through Done, which fails the
 * test unless the error number is 0. Done then hands back the message text, where new ids, counts
 * or newline-joined item lines arrive.
 */
using BrilaRex.Groups;
using BrilaRex.Models;
using BrilaRex.RegisterMe;

namespace SmsClient.Tests;

public class GroupTests
{
    readonly Groups groups = new(Stand.Domain, Stand.Api);
    readonly string user = Stand.NewUser();

    static string Done(ReplayResult reply)
    {
        Assert.Equal("0", reply.ErrorNumber);
        return reply.ErrorMsg;
    }

    int AddMain(string name) => int.Parse(Done(groups.AddMainGroup(user, "pw", name)));

    /// <summary>
    /// Empty strings leave arrangement, search and paging unset, so the tests expect every number
    /// of the account, whatever its group.
    /// </summary>
    string Numbers(string arrange = "", string search = "", string maxPerOne = "", string page = "") =>
        Done(groups.GetGroupNumbers(user, "pw", arrange, search, maxPerOne, page));

    [Fact]
    public void MainAndSubGroupsAreListedRenamedAndDeletedTogether()
    {
        var main = AddMain("Family");
        var sub = int.Parse(Done(groups.AddSubGroup(user, "pw", "Cousins", main)));
        Done(groups.AddNumbersToGroup(user, "pw", sub, "0501"));
        Done(groups.RenameGroup(user, "pw", sub, "Kin", main));
        Assert.Equal($"{main} Family", Done(groups.GetMainGroups(user, "pw")));
        Assert.Equal($"{sub} Kin", Done(groups.GetSubGroups(user, "pw", main)));

        // Deleting the main group is expected to take the renamed sub group and its number along,
        // so both lists come back empty.
        Done(groups.DeleteGroup(user, "pw", main, 0));
        Assert.Equal("", Done(groups.GetMainGroups(user, "pw")));
        Assert.Equal("", Numbers());
    }

    [Fact]
    public void NumbersAreSearchedOrderedPagedEditedAndDeleted()
    {
        var group = AddMain("Work");
        var ids = Done(groups.AddNumbersToGroup(user, "pw", group, "0503,0501,0502")).Split(',');
        Done(groups.editContact(user, "pw", "Amy", "0509", int.Parse(ids[0]), group));
        Done(groups.editContact(user, "pw", "Zed", "0501", int.Parse(ids[1]), group));
        Done(groups.editContact(user, "pw", "Bob", "0502", int.Parse(ids[2]), group));

        // After the edits the mobiles sort as 0501 Zed, 0502 Bob, 0509 Amy. With two per page,
        // page 1 holds Zed and Bob and page 2 holds Amy alone. Name order gives Amy, Bob, Zed.
        Assert.Equal($"{ids[1]} 0501 Zed\n{ids[2]} 0502 Bob", Numbers("mobile", "", "2", "1"));
        Assert.Equal($"{ids[0]} 0509 Amy", Numbers("mobile", "", "2", "2"));
        Assert.Equal($"{ids[0]} 0509 Amy\n{ids[2]} 0502 Bob\n{ids[1]} 0501 Zed", Numbers("name"));
        Assert.Equal($"{ids[2]} 0502 Bob", Numbers("", "Bo"));

        Done(groups.DeleteNumberFromGroup(user, "pw", int.Parse(ids[0])));
        Assert.Equal("1", Done(groups.DeleteSelectedNumbers(user, "pw", ids[1])));
        Assert.Equal("1", Done(groups.DeleteAllGroupNumbers(user, "pw", group, 0)));
        Assert.Equal("", Numbers());
    }

    [Fact]
    public void MovingNumbersByGroupNameDropsAMobileTheTargetHolds()
    {
        var from = AddMain("From");
        var to = AddMain("To");
        Done(groups.AddNumbersToGroup(user, "pw", to, "0501"));
        var ids = Done(groups.AddNumbersToGroup(user, "pw", from, "0501,0502"));

        // With delRepeated set, 0501 already sits in To, so the copy in From is dropped rather
        // than moved and only 0502 counts. To then holds 0501 and 0502, and From is left empty.
        Assert.Equal("1", Done(groups.moveNumbersToGroup(user, "pw", "To", ids, "1")));
        Assert.Equal("2", Done(groups.DeleteAllGroupNumbers(user, "pw", to, 0)));
        Assert.Equal("", Numbers());
    }

    [Fact]
    public void SubscriptionByGroupCodeShowsTheOwnersPoints()
    {
        var register = new Register(Stand.Domain, Stand.Api);
        var group = AddMain("Club");
        Stand.Service.SetPoints(user, 9);

        // Subscription goes by the group id alone, without a login. The reply carries the owner's
        // 9 points and gives the new number's id as MessageIs.
        var joined = register.RegisterMeSubscribtion(group, "0555", "Ann");
        Assert.Equal(("0", "9"), (joined.Code, joined.currentuserpoints));
        Assert.Equal($"{joined.MessageIs} 0555 Ann", Numbers());
        Assert.Equal("0", register.RegisterMeUnSubscribtion(group, "0555").Code);
        Assert.Equal("", Numbers());
        Assert.Equal("103", register.RegisterMeUnSubscribtion(group, "0555").Code);
    }

    [Fact]
    public void WrongPasswordOtherAccountsGroupAndEmptyNameAreRefused()
    {
        var othersGroup = int.Parse(Done(groups.AddMainGroup(Stand.NewUser(), "pw", "Theirs")));
        Assert.Equal("101", groups.GetMainGroups(user, "wrong").ErrorNumber);
        Assert.Equal("103", groups.RenameGroup(user, "pw", othersGroup, "Mine", null).ErrorNumber);
        Assert.Equal("106", groups.AddMainGroup(user, "pw", "").ErrorNumber);
    }
}
