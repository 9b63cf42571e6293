using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    internal static class Vector3Extensions
    {
        internal static void SetXmlElementAttributes(this Vector3 vector, XmlElement element)
        {
            element.SetAttribute("x", XmlConvert.ToString(vector.x));
            element.SetAttribute("y", XmlConvert.ToString(vector.y));
            element.SetAttribute("z", XmlConvert.ToString(vector.z));
        }

        internal static void SetValues(ref Vector3 vector, XElement element)
        {
            vector.x = XmlConvert.ToSingle(element.Attribute("x").Value);
            vector.y = XmlConvert.ToSingle(element.Attribute("y").Value);
            vector.z = XmlConvert.ToSingle(element.Attribute("z").Value);
        }

        /// <summary>
        /// Tests the point on the floor plane (x and z) against the room's outline: a ray along x
        /// crosses the outline an odd number of times when the point is inside.
        /// </summary>
        internal static bool IsInRoom(this Vector3 point, GaiaRoom room)
        {
            bool inside = false;
            var outline = room.Outline;
            for (int i = 0, j = outline.Count - 1; i < outline.Count; j = i++)
            {
                Vector2 a = outline[i], b = outline[j];
                if ((a.y > point.z) != (b.y > point.z) &&
                    point.x < (b.x - a.x) * (point.z - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }
}
