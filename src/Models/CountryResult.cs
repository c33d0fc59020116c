/*
 * Maps a SendSMS root holding a status Code, MessageIs text and a countries wrapper element whose
 * country children fill Countries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrilaRex.Models
{
    [XmlRoot("SendSMS")]
    public class CountryResult
    {
        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("MessageIs")]
        public string MessageIs { get; set; }

        [XmlArray("countries")]
        [XmlArrayItem("country")]
        public List<Country> Countries { get; set; }
    }
}
