/*
 * XML mapping for one country record, whose Sign, Code and Name come from the lowercase sign, code
 * and name child elements.
 */
using System;
using System.Xml.Serialization;

namespace BrilaRex.Models
{
    [XmlType("country")]
    [Serializable]
    public class Country
    {
        [XmlElement("sign")]
        public string Sign { get; set; }

        [XmlElement("code")]
        public string Code { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }
    }
}
