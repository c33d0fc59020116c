/*
 * Maps a SendSMS reply that has the status fields plus one country element, not the wrapped list
 * used by CountryResult.
 */
using System.Xml.Serialization;

namespace BrilaRex.Models
{
    [XmlRoot("SendSMS")]
    public class CountrySignResult
    {
        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("MessageIs")]
        public string MessageIs { get; set; }

        [XmlElement("country")]
        public Country Country { get; set; }
    }
}
