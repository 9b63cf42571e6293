using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// Writes and reads a string property, public or not, as the attribute of the same name.
    /// </summary>
    internal static class XmlStringHelper
    {
        private const BindingFlags _Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void SetXmlAttribute(object owner, string propertyName, XmlElement element)
        {
            element.SetAttribute(propertyName, (string)owner.GetType().GetProperty(propertyName, _Flags).GetValue(owner));
        }

        internal static void SetValueFromXml(object owner, string propertyName, XElement element)
        {
            owner.GetType().GetProperty(propertyName, _Flags).SetValue(owner, element.Attribute(propertyName).Value);
        }
    }
}
