using System.Xml;
using System.Xml.Linq;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// Size in three directions, saved as the Width, Length and Height attributes of its element.
    /// </summary>
    public class Specification3
    {
        public int Width { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }

        internal void SetXmlElementAttributes(XmlElement element)
        {
            element.SetAttribute("Width", Width.ToString());
            element.SetAttribute("Length", Length.ToString());
            element.SetAttribute("Height", Height.ToString());
        }

        internal void SetValues(XElement element)
        {
            Width = int.Parse(element.Attribute("Width").Value);
            Length = int.Parse(element.Attribute("Length").Value);
            Height = int.Parse(element.Attribute("Height").Value);
        }
    }
}
