/*
 * Maps a SendSMS-rooted XML reply to a code, a message and currentuserpoints, all held as raw
 * strings.
 */
using System.Xml.Serialization;

namespace BrilaRex.Models
{
    [XmlRoot("SendSMS")]
    public class RegisterMeResult
    {
        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("MessageIs")]
        public string MessageIs { get; set; }

        [XmlElement("currentuserpoints")]
        public string currentuserpoints { get; set; }
    }
}
