/*
 * Runs the registration client once against the service at the first argument, or a local one on
 * port 8080 by default, and prints each reply.
 */
using System;
using BrilaRex.Registration;

// Creates an account, checks its name, reads it back and lists the countries with their signs.
var domain = args.Length > 0 ? args[0] : "http://127.0.0.1:8080";
var registration = new Registration(domain, "api");
// Ticks modulo 100000 give a suffix from 0 to 99999, so a rerun usually asks for a name that is
// not yet taken.
var userName = "sam" + DateTime.Now.Ticks % 100000;

var created = registration.CreateNewUser(userName, "secret", "Sam", "SA", "0500000000", "1", "sam@mail.test");
Console.WriteLine($"CreateNewUser: {created.ErrorNumber} {created.ErrorMsg}");
Console.WriteLine($"SearchUserName({userName}): {registration.SearchUserName(userName)}");

var user = registration.GetUser(userName, "secret");
Console.WriteLine($"GetUser: {user.Code} id {user.User.Id}, {user.User.UserName}, {user.User.Email}, mobile {user.User.MobileNumber}, points {user.User.Credit}");

foreach (var country in registration.GetCountries())
    Console.WriteLine($"{country.Code} {country.Name}: {registration.GetCountrySign(country.Code)}");
