using System;
using System.Xml.Serialization;

namespace BrilaRex.Models
{
    // این کلاس مدل می باشد با استفاده از اتربیوت زیر و همچنین استفاده از آن در متد های سریالایز و دسریالایز تغییرات مورد نیاز را پیاده سازی کرده ایم

    [XmlType("user")]
    [Serializable]
    public class User
    {
        /// <summary>
        /// All fields are strings, so numbers and flags arrive as sent and never fail to parse.
        /// </summary>
        [XmlElement("id")]
        public string Id { get; set; }

        [XmlElement("name")]
        public string Code { get; set; }

        [XmlElement("username")]
        public string UserName { get; set; }

        [XmlElement("email")]
        public string Email { get; set; }

        [XmlElement("activeemailstate")]
        public string ActivatedEmail { get; set; }

        [XmlElement("mobilenumber")]
        public string MobileNumber { get; set; }

        [XmlElement("activemobilestate")]
        public string ActivatedMobile { get; set; }

        /// <summary>
        /// Element names must match the reply exactly; a mismatched element leaves its property
        /// null.
        /// </summary>
        [XmlElement("groubid")]
        public string GroubId { get; set; }

        [XmlElement("adminactive")]
        public string ActivatedByAdmin { get; set; }

        [XmlElement("credit")]
        public string Credit { get; set; }
    }
}
