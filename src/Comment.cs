/*
 * Models a text note that belongs to one room, with separate positions for the text and for the
 * point it refers to. CreateComment registers a new note with a DataContext. Update, Move and
 * Delete all throw once IsDeleted is set. Move also rejects a text position that falls inside any
 * room other than the owning one. WriteToXML and SetValuesFromSelfElement write and read Content,
 * both positions and RoomGUID, then defer to the base element for the shared fields.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace GaiaDrawingEnginee.Attachment
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://Gaia.Lantavia.com")]
    public class Comment : DrawingElement
    {
        private const string _XMLElementName = "Comment";

        internal void WriteToXML(XmlDocument document, XmlElement selfElement) {
            XmlStringHelper.SetXmlAttribute(this, "Content", selfElement);

            XmlElement contentPositionElement = document.CreateElement("ContentPosition");
            selfElement.AppendChild(contentPositionElement);
            ContentPosition.SetXmlElementAttributes(contentPositionElement);

            XmlElement anchorPositionElement = document.CreateElement("AnchorPosition");
            selfElement.AppendChild(anchorPositionElement);
            AnchorPosition.SetXmlElementAttributes(anchorPositionElement);

            // RoomGUID is written with a direct ToString call, so it must be non-null here or the
            // call throws.
            selfElement.SetAttribute("RoomGUID", RoomGUID.ToString());

            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext) {
            XmlStringHelper.SetValueFromXml(this, "Content", selfElement);

            Vector3 position = new Vector3();
            // Both positions are read through one local Vector3, which works because each
            // assignment to the property copies the struct.
            Vector3Extensions.SetValues(ref position, selfElement.Element("ContentPosition"));
            ContentPosition = position;
            Vector3Extensions.SetValues(ref position, selfElement.Element("AnchorPosition"));
            AnchorPosition = position;

            // Unlike Content, RoomGUID is read directly. If the attribute is missing, Attribute
            // returns null and reading Value throws.
            RoomGUID = selfElement.Attribute("RoomGUID").Value;

            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Content { get; private set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Vector3 ContentPosition { get; private set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Vector3 AnchorPosition { get; private set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        internal string RoomGUID { get; private set; }     //属于那个房间 Room_GUID

        private GaiaRoom _room = null;
        /// <summary>
        /// Caches the room after the first successful lookup and retries while the result is null.
        /// A RoomGUID reloaded later does not clear the cache.
        /// </summary>
        public GaiaRoom Room {
            get {
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                    _room = DataContext.GetRoom(RoomGUID);

                return _room;
            }
        }


        /// <summary>
        /// room must not be null because its GUID becomes RoomGUID. A fresh GUID is generated on
        /// every call, and the note is added to dataContext before it is returned.
        /// </summary>
        public static Comment CreateComment (DataContext dataContext, GaiaRoom room, string content, Vector3 contentPosition, Vector3 anchorPosition) {
            var comment = new Comment()
            {
                RoomGUID = room.GUID,
                DataContext = dataContext,

                ContentPosition = contentPosition,
                AnchorPosition = anchorPosition,
                GUID = System.Guid.NewGuid().ToString(),
                Content = content,
            };
            dataContext.AddAttachment(comment);

            return comment;
        }

        internal void Update(string newContent) {
            if (IsDeleted)
                throw new System.ExecutionEngineException("Comment has been deleted.");

            // The text is replaced as given; no check is made on its value.
            this.Content = newContent;
        }

        internal void Move(Vector3 newContentPosition,Vector3 newAnchorPosition) {
            if (IsDeleted)
                throw new System.ExecutionEngineException("Comment has been deleted.");

            // The owning room is left out, so moving within it or into open space is allowed. For
            // example, with rooms A (the owner) and B, a content position inside B throws.
            var otherRooms = DataContext.GetRooms().Where(t => t.GUID != RoomGUID).ToList();
            otherRooms.ForEach(room => {
                if(newContentPosition.IsInRoom(room)){
                    throw new DrawingEngineeException("Comment 不能放到其他房间里面");
                }
            });

            // Both positions are assigned only after every other room has been checked. A throw
            // therefore leaves the note where it was. AnchorPosition itself is never tested
            // against rooms.
            ContentPosition = newContentPosition;
            AnchorPosition = newAnchorPosition;
        }

        // 在 data中 remove
        internal void Delete() {
            // Does not set IsDeleted itself; that is left to DataContext.DeleteAttachment.
            if (IsDeleted)
                throw new System.ExecutionEngineException("Comment has been deleted.");

            DataContext.DeleteAttachment(this);
        }

        public Comment Clone() {
            return CloneExtension.Copy(this);
        }

        public Comment () { }
    }
}
