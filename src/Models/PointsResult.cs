/*
 * Maps a SendSMS-rooted XML reply to a status code, a message and a Price kept as text.
 */
using System.Xml.Serialization;

namespace BrilaRex.Models
{
    [XmlRoot("SendSMS")]
    public class PointsResult
    {
        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("MessageIs")]
        public string MessageIs { get; set; }

        [XmlElement("Price")]
        public string Price { get; set; }
    }
}
