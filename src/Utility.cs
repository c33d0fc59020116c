/*
 * Sends an empty form-encoded POST to a URL and returns the response body as text, and separately
 * turns XML text into an object of a chosen type.
 */
namespace BrilaRex;

using System;
using System.IO;
using System.Net;

using System.Xml.Serialization;

public static class Utility
{
    public static string CallApi(string apiUrl)
    {
        var myParameters = "";

        var myUri = new Uri(apiUrl);
        var myReq = WebRequest.Create(myUri);

        myReq.Method = "POST";
        // The body is empty, so the length is zero and no request stream is written.
        myReq.ContentLength = myParameters.Length;
        myReq.ContentType = "application/x-www-form-urlencoded";

        using var wr = myReq.GetResponse();
        using var strm = new StreamReader(wr.GetResponseStream());
        return strm.ReadToEnd();
    }
    
    public static T ToObject<T>(this string xmlStr)
    {
        // An unclosed break tag would make the text invalid XML, so both forms are removed first.
        xmlStr = xmlStr.Replace("<br>", "");
        xmlStr = xmlStr.Replace("<br/>", "");
        var mySerializer = new XmlSerializer(typeof(T));
        var myStringReader = new StringReader(xmlStr);

        return (T)mySerializer.Deserialize(myStringReader);
    }
}
