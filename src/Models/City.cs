/*
 * Maps an XML reply with root SendSMS to a status code, a message and a list of cities, read from
 * city elements nested inside a country element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrilaRex.Models
{
    [XmlRoot("SendSMS")]
    public class CityResult
    {
        [XmlElement("Code")]
        public string Code { get; set; }

        [XmlElement("MessageIs")]
        public string MessageIs { get; set; }

        [XmlArray("country")]
        [XmlArrayItem("city")]
        public List<City> Cities { get; set; }
    }

    [Serializable]
    [XmlType("city")]
    public class City
    {
        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }
    }
}
