/*
 * Holds the rooms, walls and attachments of one drawing in plain lists. A GUID lookup returns the
 * first match or null when none matches. Deleting an attachment also marks it deleted.
 */
using System.Collections.Generic;
using System.Linq;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// The rooms, walls and attachments of one drawing, found by GUID.
    /// </summary>
    public class DataContext
    {
        public List<GaiaRoom> Rooms { get; } = new List<GaiaRoom>();
        public List<GaiaWall> Walls { get; } = new List<GaiaWall>();
        public List<DrawingElement> Attachments { get; } = new List<DrawingElement>();

        public GaiaRoom GetRoom(string guid)
        {
            return Rooms.FirstOrDefault(t => t.GUID == guid);
        }

        public List<GaiaRoom> GetRooms()
        {
            return Rooms;
        }

        public GaiaWall GetWall(string guid)
        {
            return Walls.FirstOrDefault(t => t.GUID == guid);
        }

        internal void AddAttachment(DrawingElement attachment)
        {
            Attachments.Add(attachment);
        }

        internal void DeleteAttachment(DrawingElement attachment)
        {
            // Remove takes out only the first equal entry, and IsDeleted is set even when the
            // attachment was not in the list.
            Attachments.Remove(attachment);
            attachment.IsDeleted = true;
        }
    }
}
