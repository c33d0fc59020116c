// A stand-in of the SMS web service that the library in src/ calls; it is not the service.
// It keeps accounts, groups, numbers, senders and messages in memory and answers each script as
// ../shared/service.md says. Mail and SMS that the service would send are written to the console.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Stubs;

public class Account
{
    public int Id, Points, DefaultSender;
    public string UserName, Password, Name, Country, City, Mobile, Email, EmailCode, MobileCode, SiteCode;
    public bool EmailActive, MobileActive, SiteClosed;
}

class Owned { public int Id; public Account Owner; }
class Group : Owned { public string Name; public Group Parent; }
class Number : Owned { public Group Group; public string Mobile, Name; }
class Sender : Owned { public string Name, Code; public bool Active; }
class Message : Owned { public string Text; public bool Later; public int Points; }

record Answer(string Text, object[] Extra);

class Refusal(int code, string text) : Exception(text) { public readonly int Code = code; }

/// <summary>The query of one call; a key given twice counts with its last value.</summary>
class Query(NameValueCollection values)
{
    public string this[string key] => values.GetValues(key)?.Last() ?? "";
    public bool Has(string key) => values.GetValues(key) != null;
    public int Int(string key) => int.TryParse(this[key], out var n) ? n : 0;
    public string Need(string key) => this[key] != "" ? this[key] : throw SmsService.No(106, key + " is empty");
    public int Positive(string key) => Int(key) > 0 ? Int(key) : throw SmsService.No(106, key + " must be a positive number");
}

public class SmsService
{
    const string OwnAddress = "contact@sms-service";

    static readonly string[] ReplyForm =
    {
        "activateUserEmail.php", "activateUserMobile.php", "newuser.php", "addmaingrups.php", "addsubgroups.php",
        "getmaingroups.php", "getsubgroups.php", "renamegroup.php", "deletegroup.php", "addNumbers.php",
        "getGroupNumbers.php", "editcontact.php", "deleteNumber.php", "deleteNumbersSelected.php",
        "deletealgruopnumbers.php", "moveNumbers.php"
    };

    static readonly (string Sign, string Code, string Name, (int Id, string Name)[] Cities)[] Countries =
    {
        ("+966", "SA", "Saudi Arabia", new[] { (1, "Riyadh"), (2, "Jeddah") }),
        ("+971", "AE", "United Arab Emirates", new[] { (3, "Dubai"), (4, "Abu Dhabi") }),
        ("+20", "EG", "Egypt", new[] { (5, "Cairo"), (6, "Alexandria") })
    };

    static readonly (int Id, int Parent, string Text)[] MainCategories = { (1, 0, "Greetings"), (2, 0, "Occasions") };
    static readonly (int Id, int Parent, string Text)[] SubCategories = { (11, 1, "Morning"), (12, 1, "Thanks"), (21, 2, "Eid") };
    static readonly (int Id, int Parent, string Text)[] ReadyMessages =
    {
        (111, 11, "Good morning, have a nice day"), (112, 11, "Morning greetings from all of us"),
        (121, 12, "Thank you very much"), (211, 21, "Eid Mubarak to you and your family")
    };

    readonly HttpListener listener = new();
    readonly Dictionary<string, Func<Query, Answer>> scripts;
    readonly List<Account> accounts = new();
    readonly List<Group> groups = new();
    readonly List<Number> numbers = new();
    readonly List<Sender> senders = new();
    readonly List<Message> messages = new();
    readonly List<Message> favourites = new();
    readonly List<Query> chargeRequests = new();
    int lastId, contacts;

    /// <summary>The price of one point, which calcPointsPrice.php multiplies.</summary>
    public decimal PointPrice { get; set; } = 0.05m;

    public static void Main(string[] args)
    {
        var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
        new SmsService(prefix).Start();
        Console.WriteLine("SMS service stand-in listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }

    public SmsService(string prefix)
    {
        listener.Prefixes.Add(prefix);
        scripts = new()
        {
            ["newuser.php"] = NewUser,
            ["checkUser.php"] = q => accounts.Any(a => a.UserName == q["userName"]) ? throw No(102, "user name taken") : Done("user name free"),
            ["getUser.php"] = q =>
            {
                var a = Auth(q);
                return Done("user", E("user", E("id", a.Id), E("name", a.Name), E("username", a.UserName), E("email", a.Email),
                    E("activeemailstate", a.EmailActive ? 1 : 0), E("activemobilestate", a.MobileActive ? 1 : 0),
                    E("mobilenumber", a.Mobile), E("credit", a.Points)));
            },
            ["activateUserEmail.php"] = q =>
            {
                var a = Auth(q);
                if (q.Has("newPass"))
                {
                    a.Password = q.Need("newPass");
                    return Done("password changed");
                }
                if (q["acode"] != a.EmailCode) throw No(105, "wrong activation code");
                a.EmailActive = true;
                return Done("email activated");
            },
            ["activateUserMobile.php"] = q =>
            {
                var a = Auth(q);
                if (q["acode"] != a.MobileCode) throw No(105, "wrong activation code");
                a.MobileActive = true;
                return Done("mobile activated");
            },
            ["getCountries.php"] = q => Done("countries", E("countries", Countries.Select(c => CountryElement(c.Code)))),
            ["getCities.php"] = q => Done("cities", E("country", FindCountry(q["code"]).Cities.Select(c => E("city", E("id", c.Id), E("name", c.Name))))),
            ["getCountrySign.php"] = q => Done("country", CountryElement(q["code"])),
            ["contactUs.php"] = q =>
            {
                var from = q.Need("email");
                var body = q.Need("message_body");
                Send(OwnAddress, $"from {q["name"]} <{from}> [{q["inquiry_type"]}] {q["subject"]}: {body}");
                return Done((++contacts).ToString());
            },

            ["addmaingrups.php"] = q => Done(Add(groups, new Group { Owner = Auth(q), Name = q.Need("name") }).Id.ToString()),
            ["addsubgroups.php"] = q =>
            {
                var a = Auth(q);
                var name = q.Need("name");
                var parent = Own(groups, q.Int("parent"), a);
                if (parent.Parent != null) throw No(103, "no such main group");
                return Done(Add(groups, new Group { Owner = a, Name = name, Parent = parent }).Id.ToString());
            },
            ["getmaingroups.php"] = q =>
            {
                var a = Auth(q);
                return Lines(groups.Where(g => g.Owner == a && g.Parent == null), g => $"{g.Id} {g.Name}");
            },
            ["getsubgroups.php"] = q =>
            {
                var main = Own(groups, q.Int("gid"), Auth(q));
                return Lines(groups.Where(g => g.Parent == main), g => $"{g.Id} {g.Name}");
            },
            ["renamegroup.php"] = q =>
            {
                var g = Own(groups, q.Int("id"), Auth(q));
                g.Name = q.Need("name");
                return Done("renamed");
            },
            ["deletegroup.php"] = q =>
            {
                var g = Own(groups, q.Int("id"), Auth(q));
                groups.RemoveAll(x => x == g || x.Parent == g);
                numbers.RemoveAll(n => !groups.Contains(n.Group));
                return Done("deleted");
            },
            ["addNumbers.php"] = q =>
            {
                var a = Auth(q);
                var g = Own(groups, q.Int("gId"), a);
                var added = Split(q.Need("numbers")).Select(m => Add(numbers, new Number { Owner = a, Group = g, Mobile = m, Name = "" }).Id);
                return Done(string.Join(",", added));
            },
            ["getGroupNumbers.php"] = q =>
            {
                var a = Auth(q);
                var found = numbers.Where(n => n.Owner == a && (n.Name.Contains(q["searchword"]) || n.Mobile.Contains(q["searchword"])));
                found = q["arrange"] switch
                {
                    "name" => found.OrderBy(n => n.Name, StringComparer.Ordinal),
                    "mobile" => found.OrderBy(n => n.Mobile, StringComparer.Ordinal),
                    _ => found.OrderBy(n => n.Id)
                };
                return Lines(Page(found, q), n => $"{n.Id} {n.Mobile} {n.Name}");
            },
            ["editcontact.php"] = q =>
            {
                var a = Auth(q);
                var n = Own(numbers, q.Int("id"), a);
                var g = Own(groups, q.Int("groupId"), a);
                n.Mobile = q.Need("mobile");
                n.Name = q["cName"];
                n.Group = g;
                return Done("edited");
            },
            ["deleteNumber.php"] = q =>
            {
                numbers.Remove(Own(numbers, q.Int("id"), Auth(q)));
                return Done("deleted");
            },
            ["deleteNumbersSelected.php"] = q =>
            {
                var a = Auth(q);
                var ids = Split(q.Need("numbers"));
                return Done(numbers.RemoveAll(n => n.Owner == a && ids.Contains(n.Id.ToString())).ToString());
            },
            ["deletealgruopnumbers.php"] = q =>
            {
                var g = Own(groups, q.Int("id"), Auth(q));
                return Done(numbers.RemoveAll(n => n.Group == g).ToString());
            },
            ["moveNumbers.php"] = q =>
            {
                var a = Auth(q);
                var to = groups.FirstOrDefault(g => g.Owner == a && g.Name == q["toGroup"]) ?? throw No(103, "no such group");
                var ids = Split(q.Need("numbersIds"));
                var moved = 0;
                foreach (var n in numbers.Where(n => n.Owner == a && n.Group != to && ids.Contains(n.Id.ToString())).ToList())
                {
                    if (q["delRepeated"] == "1" && numbers.Any(x => x.Group == to && x.Mobile == n.Mobile))
                        numbers.Remove(n);
                    else
                    {
                        n.Group = to;
                        moved++;
                    }
                }
                return Done(moved.ToString());
            },

            ["registerMeSubscrip.php"] = q =>
            {
                var g = GroupByCode(q);
                var n = Add(numbers, new Number { Owner = g.Owner, Group = g, Mobile = q.Need("mobile"), Name = q["sName"] });
                return Done(n.Id.ToString(), E("currentuserpoints", g.Owner.Points));
            },
            ["registerMeUnSubscrip.php"] = q =>
            {
                var g = GroupByCode(q);
                numbers.Remove(numbers.FirstOrDefault(n => n.Group == g && n.Mobile == q["mobile"]) ?? throw No(103, "no such number"));
                return Done("unsubscribed", E("currentuserpoints", g.Owner.Points));
            },

            ["addSender.php"] = q =>
            {
                var a = Auth(q);
                var s = Add(senders, new Sender { Owner = a, Name = q.Need("Sendername"), Code = NewCode() });
                Send(a.Mobile, $"the activation code of sender {s.Name} is {s.Code}");
                return Done(s.Id.ToString());
            },
            ["ActiveSendername.php"] = q =>
            {
                var s = Own(senders, q.Int("Snderid"), Auth(q));
                if (q["Activecode"] != s.Code) throw No(105, "wrong activation code");
                s.Active = true;
                return Done("sender active");
            },
            ["deleteSender.php"] = q =>
            {
                senders.Remove(Own(senders, q.Int("SenderId"), Auth(q)));
                return Done("deleted");
            },
            ["setDefultSender.php"] = q =>
            {
                var a = Auth(q);
                a.DefaultSender = Own(senders, q.Int("SenderId"), a).Id;
                return Done("default sender set");
            },
            ["GetAllSenders.php"] = q =>
            {
                var a = Auth(q);
                var type = q["SnderType"];
                var found = senders.Where(s => s.Owner == a && s.Name.Contains(q["SenderSearchname"]) && (type == "1" ? s.Active : type != "0" || !s.Active));
                return Lines(Page(found, q), s => $"{s.Id} {s.Name} {(s.Active ? "active" : "waiting")}{(s.Id == a.DefaultSender ? " default" : "")}");
            },
            ["addsender.php"] = q =>
            {
                Auth(q);
                var owner = Named(q["user"]);
                var waiting = q["hascode"] == "1";
                var s = new Sender { Owner = owner, Name = q.Need("sender"), Active = !waiting, Code = waiting ? q.Need("code") : null };
                return Done(Add(senders, s).Id.ToString());
            },
            ["closeopensite.php"] = q =>
            {
                var a = Auth(q);
                switch (q["stata"])
                {
                    case "0":
                        a.SiteCode = q["hascode"] == "1" ? q.Need("code") : null;
                        a.SiteClosed = true;
                        return Done("closed");
                    case "1":
                        if (a.SiteCode != null && q["code"] != a.SiteCode) throw No(105, "wrong code");
                        a.SiteCode = null;
                        a.SiteClosed = false;
                        return Done("open");
                    default:
                        throw No(106, "stata must be 0 or 1");
                }
            },

            ["askforcharge.php"] = q =>
            {
                Auth(q);
                q.Positive("points");
                chargeRequests.Add(q);
                return Done(chargeRequests.Count.ToString());
            },
            ["buyBayCart.php"] = q =>
            {
                Auth(q);
                throw No(103, "no such card");
            },
            ["transportpoints.php"] = q =>
            {
                var a = Auth(q);
                var points = q.Positive("pointswant");
                var to = Named(q["User"]);
                if (points > a.Points) throw No(104, "not enough points");
                a.Points -= points;
                to.Points += points;
                return Done(a.Points.ToString());
            },
            ["calcPointsPrice.php"] = q => Done("price", E("Price", (q.Positive("pointswant") * PointPrice).ToString("0.00", CultureInfo.InvariantCulture))),

            ["countSMSPoints.php"] = q =>
            {
                Auth(q);
                return Done((Parts(q["message"]) * Split(q["numbers"]).Length).ToString());
            },
            ["ApiSendGroup.php"] = q =>
            {
                var a = Auth(q);
                var text = q.Need("message");
                var g = Own(groups, q.Int("gid"), a);
                if (!senders.Any(s => s.Owner == a && s.Active && s.Name == q["sender"])) throw No(103, "no such active sender");
                var to = numbers.Where(n => n.Group == g).ToList();
                var points = Parts(text) * to.Count;
                if (points > a.Points) throw No(104, "not enough points");
                a.Points -= points;
                var later = DateTime.TryParse(q["datetime"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var at) && at > DateTime.Now;
                Add(messages, new Message { Owner = a, Text = text, Later = later, Points = points });
                if (!later) to.ForEach(n => Send(n.Mobile, $"{q["sender"]}: {text}"));
                return Done(points.ToString());
            },
            ["getarchive.php"] = q =>
            {
                var a = Auth(q);
                return Lines(messages.Where(m => m.Owner == a), m => $"{m.Id} {(m.Later ? "later" : "sent")} {m.Text}");
            },
            ["deletesmslater.php"] = q =>
            {
                var a = Auth(q);
                var m = Own(messages, q.Int("msgid"), a);
                if (!m.Later) throw No(103, "no such later message");
                messages.Remove(m);
                a.Points += m.Points;
                return Done(m.Points.ToString());
            },
            ["getarchivelaster.php"] = q =>
            {
                var a = Auth(q);
                var later = messages.Where(m => m.Owner == a && m.Later).ToList();
                var lines = later.Select(m => $"{m.Id} {m.Text}");
                if (q["hangedBalance"] == "1") lines = lines.Append($"held {later.Sum(m => m.Points)}");
                return Done(string.Join("\n", lines));
            },
            ["addfavorSMS.php"] = q => Done(Add(favourites, new Message { Owner = Auth(q), Text = q.Need("textmsg") }).Id.ToString()),
            ["updatefavorSMS.php"] = q =>
            {
                var m = Own(favourites, q.Int("msgid"), Auth(q));
                m.Text = q.Need("textmsg");
                return Done("updated");
            },
            ["deletefavorMSG.php"] = q =>
            {
                favourites.Remove(Own(favourites, q.Int("msgid"), Auth(q)));
                return Done("deleted");
            },
            ["favoutsms_get.php"] = q =>
            {
                var a = Auth(q);
                return Lines(Page(favourites.Where(m => m.Owner == a && m.Text.Contains(q["SenderSearchname"])), q), m => $"{m.Id} {m.Text}");
            },
            ["getreadymsgmaincats.php"] = q =>
            {
                Auth(q);
                return Lines(MainCategories, c => $"{c.Id} {c.Text}");
            },
            ["getreadymsgsub.php"] = q =>
            {
                Auth(q);
                return Lines(Below(SubCategories, q.Int("gid"), MainCategories), c => $"{c.Id} {c.Text}");
            },
            ["getreadymsg.php"] = q =>
            {
                Auth(q);
                var found = Below(ReadyMessages, q.Int("gsubid"), SubCategories).Where(m => m.Text.Contains(q["searchword"]));
                return Lines(Page(found, q), m => $"{m.Id} {m.Text}");
            }
        };
    }

    public SmsService Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        return this;
    }

    public void Stop() => listener.Close();

    /// <summary>The account of that name, with its activation codes, or null.</summary>
    public Account Account(string userName)
    {
        lock (this) return accounts.FirstOrDefault(a => a.UserName == userName);
    }

    public void SetPoints(string userName, int points)
    {
        lock (this) Account(userName).Points = points;
    }

    public string SenderCode(int senderId)
    {
        lock (this) return senders.First(s => s.Id == senderId).Code;
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            var script = context.Request.Url.Segments.Last();
            var raw = context.Request.RawUrl;
            var query = new Query(HttpUtility.ParseQueryString(raw.Contains('?') ? raw[(raw.IndexOf('?') + 1)..] : ""));
            var body = Array.Empty<byte>();
            if (scripts.TryGetValue(script, out var handler))
                lock (this) body = Encoding.UTF8.GetBytes(Reply(script, handler, query));
            else
                context.Response.StatusCode = 404;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }
    }

    static string Reply(string script, Func<Query, Answer> handler, Query query)
    {
        var code = 0;
        Answer answer;
        try
        {
            answer = handler(query);
        }
        catch (Refusal refusal)
        {
            code = refusal.Code;
            answer = new Answer(refusal.Message, Array.Empty<object>());
        }
        var reply = ReplyForm.Contains(script)
            ? E("Reply", E("ErrorNumber", code), E("ErrorMsg", answer.Text))
            : E("SendSMS", E("Code", code), E("MessageIs", answer.Text), answer.Extra);
        return reply.ToString();
    }

    Answer NewUser(Query q)
    {
        var userName = q.Need("userName");
        var password = q.Need("password");
        if (accounts.Any(a => a.UserName == userName)) throw No(102, "user name taken");
        var account = new Account
        {
            Id = ++lastId, UserName = userName, Password = password, Name = q["name"], Country = q["country"], Mobile = q["mobile"],
            City = q["city"], Email = q["email"], EmailCode = NewCode(), MobileCode = NewCode()
        };
        accounts.Add(account);
        Send(account.Email, "your email activation code is " + account.EmailCode);
        Send(account.Mobile, "your mobile activation code is " + account.MobileCode);
        return Done(account.Id.ToString());
    }

    Account Auth(Query q) =>
        accounts.FirstOrDefault(a => a.UserName == q["username"] && a.Password == q["password"]) ?? throw No(101, "wrong user name or password");

    Account Named(string userName) => accounts.FirstOrDefault(a => a.UserName == userName) ?? throw No(103, "no such user");

    Group GroupByCode(Query q) => groups.FirstOrDefault(g => g.Id == q.Int("groupCode")) ?? throw No(103, "no such group");

    T Add<T>(List<T> items, T item) where T : Owned
    {
        item.Id = ++lastId;
        items.Add(item);
        return item;
    }

    static T Own<T>(List<T> items, int id, Account owner) where T : Owned =>
        items.FirstOrDefault(x => x.Id == id && x.Owner == owner) ?? throw No(103, "no such " + typeof(T).Name.ToLowerInvariant());

    static IEnumerable<(int Id, int Parent, string Text)> Below((int Id, int Parent, string Text)[] items, int parent, (int Id, int Parent, string Text)[] parents) =>
        parents.Any(p => p.Id == parent) ? items.Where(x => x.Parent == parent) : throw No(103, "no such category");

    static (string Sign, string Code, string Name, (int Id, string Name)[] Cities) FindCountry(string code) =>
        Countries.FirstOrDefault(c => c.Code == code) is var c && c.Code != null ? c : throw No(103, "no such country");

    static XElement CountryElement(string code)
    {
        var c = FindCountry(code);
        return E("country", E("sign", c.Sign), E("code", c.Code), E("name", c.Name));
    }

    /// <summary>Parts of a text: 160 characters a part when all are ASCII, else 70; at least 1.</summary>
    static int Parts(string text) => Math.Max(1, (int)Math.Ceiling(text.Length / (text.All(c => c < 128) ? 160.0 : 70.0)));

    static IEnumerable<T> Page<T>(IEnumerable<T> items, Query q)
    {
        int perPage = q.Int("maxperone"), page = Math.Max(1, q.Int("page"));
        return perPage > 0 ? items.Skip((page - 1) * perPage).Take(perPage) : items;
    }

    static string[] Split(string list) => list.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    static string NewCode() => Random.Shared.Next(1000, 10000).ToString();

    static void Send(string address, string text) => Console.WriteLine($"to {address}: {text}");

    static Answer Done(string text, params object[] extra) => new(text, extra);

    static Answer Lines<T>(IEnumerable<T> items, Func<T, string> line) => Done(string.Join("\n", items.Select(line)));

    static XElement E(string name, params object[] content) => new(name, content);

    internal static Refusal No(int code, string text) => new(code, text);
}
