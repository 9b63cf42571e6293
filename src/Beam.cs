/*
 * Models a beam placed at a 3D position in one room, with a size held in a Specification3.
 * CreateBeam builds and registers it with a DataContext. UpdateSpecification, Move and Delete each
 * refuse to run once IsDeleted is set. WriteToXML and SetValuesFromSelfElement are a matched pair
 * that handle Position, RoomGUID and Specification, then hand the shared attachment fields to the
 * base class.
 */
using System;
using System.Xml;
using System.Xml.Linq;

using UnityEngine;

namespace GaiaDrawingEnginee.Attachment
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://Gaia.Lantavia.com")]
    public class Beam : AttachmentBase
    {
        private const string _XMLElementName = "Beam";

        private GaiaRoom _room = null;

        public override AttachmentType Type
        {
            get
            {
                return AttachmentType.Beam;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Vector3 Position { get; private set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        internal string RoomGUID { get; private set; }

        /// <summary>
        /// Looks up the room on first access and caches it. While GetRoom returns null, the lookup
        /// runs again on every read. Once a room is cached it is kept, even if
        /// SetValuesFromSelfElement later replaces RoomGUID.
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
        /// Takes RoomGUID from room, so room must not be null. Each call assigns a new GUID and
        /// registers the beam with dataContext before returning it.
        /// </summary>
        internal static Beam CreateBeam(DataContext dataContext, GaiaRoom room, Vector3 position, Specification3 specification){
            Beam beam = new Beam()
            {
                Position = position,

                GUID = Guid.NewGuid().ToString(),
                RoomGUID = room.GUID,
                DataContext = dataContext,
                Specification = specification,
            };

            dataContext.AddAttachment(beam);

            return beam;
        }

        /// <summary>
        /// Specification and position are replaced together, and only after the deleted check
        /// passes.
        /// </summary>
        internal void UpdateSpecification(Specification3 specification,Vector3 newPosition){
            if (IsDeleted)
                throw new ExecutionEngineException("Beam has been deleted.");

            Specification = specification;

            Position = newPosition;
        }

        internal void Move (Vector3 newPosition){
            if (IsDeleted)
                throw new ExecutionEngineException("Beam has been deleted.");

            Position = newPosition;
        }

        /// <summary>
        /// Removal is left to DataContext.DeleteAttachment; this method does not set IsDeleted
        /// itself.
        /// </summary>
        internal void Delete(){
            if (IsDeleted)
                throw new ExecutionEngineException("Beam has been deleted.");

            DataContext.DeleteAttachment(this);
        }

        public Beam Clone()
        {
            return CloneExtension.Copy(this);
        }

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            XmlElement positionElement = document.CreateElement("Position");
            selfElement.AppendChild(positionElement);
            Position.SetXmlElementAttributes(positionElement);

            // The same attribute name is read back in SetValuesFromSelfElement, so the two strings
            // must stay in step.
            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);

            XmlElement specification3Element = document.CreateElement("Specification");
            selfElement.AppendChild(specification3Element);
            Specification.SetXmlElementAttributes(specification3Element);

            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            Position = new Vector3();
            Vector3 position = new Vector3();
            // Vector3 is a struct and a property cannot be passed by ref. The values are filled
            // into a local first and then assigned to Position.
            Vector3Extensions.SetValues(ref position, selfElement.Element("Position"));
            Position = position;
            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);

            Specification = new Specification3();
            Specification.SetValues(selfElement.Element("Specification"));

            // Shared fields are read last, matching the order used by WriteToXML.
            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        public Beam() { }
    }
}
