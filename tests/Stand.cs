using System.Net;
using System.Net.Sockets;
using BrilaRex.Registration;
using Stubs;

namespace SmsClient.Tests;

/// <summary>The service's stand-in, started once in-process on a free loopback port.</summary>
public static class Stand
{
    public const string Api = "api";
    public static readonly string Domain;
    public static readonly SmsService Service;

    static Stand()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Domain = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Service = new SmsService(Domain + "/").Start();
    }

    /// <summary>Creates an account through the library; its password is "pw".</summary>
    public static string NewUser()
    {
        var userName = "u" + Guid.NewGuid().ToString("N")[..12];
        var reply = new Registration(Domain, Api).CreateNewUser(userName, "pw", "Sam", "SA", "0500000000", "1", userName + "@mail.test");
        Assert.Equal("0", reply.ErrorNumber);
        return userName;
    }

    /// <summary>The account's points as GetUser reads them.</summary>
    public static string Points(string userName) => new Registration(Domain, Api).GetUser(userName, "pw").User.Credit;
}
