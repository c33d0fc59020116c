/*
 * Result maps the status elements shared by SendSMS replies, and GetUserResult adds one user
 * element under the same root.
 */
using System.Xml.Serialization;

namespace BrilaRex.Models
{

    [XmlRoot("SendSMS")]
    public class Result
    {
        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("MessageIs")]
        public string MessageIs { get; set; }

    }

    [XmlRoot("SendSMS")]
    public class GetUserResult : Result
    {
        [XmlElement("user")]
        public User User { get; set; }

    }
}
