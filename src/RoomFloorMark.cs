/*
 * Models a floor marker of a given RoomFloorMarkType placed at a 3D position in one room, with a
 * size in a Specification3. CreateRoomFloorMark builds and registers it with a DataContext.
 * UpdateSpecification, Move and Delete each throw once IsDeleted is set. WriteToXML and
 * SetValuesFromSelfElement persist the marker type, Position, RoomGUID and Specification, then
 * defer to the base class. PositionToV2 gives the marker's floor-plane coordinates.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Linq;

namespace GaiaDrawingEnginee.Attachment
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://Gaia.Lantavia.com")]
    public class RoomFloorMark : AttachmentBase
    {
        private const string _XMLElementName = "RoomFloorMark";

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            // The enum name is written as text, and SetValuesFromSelfElement parses it back by
            // that name.
            selfElement.SetAttribute("RoomFloorMarkType", RoomFloorMarkType.ToString());

            XmlElement positionElement = document.CreateElement("Position");
            selfElement.AppendChild(positionElement);
            Position.SetXmlElementAttributes(positionElement);

            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);

            XmlElement specification3Element = document.CreateElement("Specification");
            selfElement.AppendChild(specification3Element);
            Specification.SetXmlElementAttributes(specification3Element);

            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            // Parsing is case-sensitive and throws on an unknown name. A missing attribute throws
            // because Value is read from null.
            RoomFloorMarkType = (RoomFloorMarkType)Enum.Parse(typeof(RoomFloorMarkType), selfElement.Attribute("RoomFloorMarkType").Value);

            Position = new Vector3();
            Vector3 position = new Vector3();
            // The values are filled into a local because a struct property cannot be passed by
            // ref. The earlier assignment of a new Vector3 is then replaced.
            Vector3Extensions.SetValues(ref position, selfElement.Element("Position"));
            Position = position;
            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);

            Specification = new Specification3();
            // A new Specification3 is created before SetValues, so the property never keeps a
            // shared instance from before the load.
            Specification.SetValues(selfElement.Element("Specification"));

            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        public override AttachmentType Type {
            get { return AttachmentType.RoomFloorMark; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
		public RoomFloorMarkType RoomFloorMarkType { get; private set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Vector3 Position { get; private set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        internal string RoomGUID { get; private set; }

        private GaiaRoom _room = null;
        /// <summary>
        /// Caches the room after the first non-null lookup and looks it up again while the result
        /// is null. Reloading RoomGUID does not clear a room already cached.
        /// </summary>
        public GaiaRoom Room
        {
            get
            {
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                    _room = DataContext.GetRoom(RoomGUID);

                return _room;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Specification3 Specification { get;  private set; }

        /// <summary>
        /// Drops the height and maps x and z onto the 2D plane. For example, (1, 2, 3) becomes (1,
        /// 3).
        /// </summary>
        public Vector2 PositionToV2(){
            return new Vector2(Position.x, Position.z);
        }

        /// <summary>
        /// room must not be null because its GUID is copied. Every call generates a new GUID and
        /// registers the marker with dataContext before returning it.
        /// </summary>
        internal static RoomFloorMark CreateRoomFloorMark(DataContext dataContext, GaiaRoom room, RoomFloorMarkType markerType, Vector3 position, Specification3 specification){
            RoomFloorMark floorMark = new RoomFloorMark()
            {
                Position = position,
				RoomFloorMarkType = markerType,

				GUID = Guid.NewGuid().ToString(),
                RoomGUID = room.GUID,
				DataContext = dataContext,

                Specification = specification,
            };

            dataContext.AddAttachment(floorMark);

            return floorMark;
        }

        internal void UpdateSpecification(Specification3 specification){
			if (IsDeleted)
				throw new ExecutionEngineException("RoomFloorMark has been deleted.");

			// Only the size changes here; use Move to change the position.
			Specification = specification;
        }

        internal void Move (Vector3 newPosition){
			if (IsDeleted)
				throw new ExecutionEngineException("RoomFloorMark has been deleted.");

			Position = newPosition;
        }

        // 在 data中 remove
        internal void Delete(){
			if (IsDeleted)
				throw new ExecutionEngineException("RoomFloorMark has been deleted.");

            // IsDeleted is not set here; DataContext.DeleteAttachment is left to do that.
            DataContext.DeleteAttachment(this);
        }

        public RoomFloorMark Clone()
        {
            return CloneExtension.Copy(this);
        }

        public RoomFloorMark() { }
	}
}
