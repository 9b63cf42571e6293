using System.Xml;
using System.Xml.Linq;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// Base of every element of a drawing: its GUID, whether it has been deleted, and the data
    /// context it belongs to, which is not serialized and is handed on by CloneExtension.Copy.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://Gaia.Lantavia.com")]
    public abstract class DrawingElement
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public string GUID { get; internal set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsDeleted { get; internal set; }

        public DataContext DataContext { get; internal set; }

        internal void WriteToXML(XmlElement selfElement)
        {
            selfElement.SetAttribute("GUID", GUID);
        }

        internal void _SetValuesFromXmlElement(XElement selfElement, DataContext dataContext)
        {
            GUID = selfElement.Attribute("GUID").Value;
            DataContext = dataContext;
        }
    }
}
