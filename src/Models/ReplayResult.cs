/*
 * Maps an XML reply whose root element is Reply into an object holding an error number and
 * message, both kept as strings.
 */
namespace BrilaRex.Models;

using System.Xml.Serialization;


/// <summary>
/// Deserializing needs a root named exactly Reply; a missing child element leaves its property
/// null.
/// </summary>
[XmlRoot("Reply")]
public class ReplayResult
{
    private string _errorNumber;
    private string _errorMsg; 

    [XmlElement("ErrorNumber")]
    public string ErrorNumber
    {
        get => _errorNumber;
        set => _errorNumber = value;
    }
    [XmlElement("ErrorMsg")]
    public string ErrorMsg
    {
        get => _errorMsg;
        set => _errorMsg = value;
    }
}
