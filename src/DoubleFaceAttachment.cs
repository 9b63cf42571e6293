/*
 * Models an opening set in a wall that can face two sides, such as a door, pass, window, bay
 * window, French window or L-shaped bay window. CreateAttachment and CreateAttachmentLWin build
 * and register instances. The attach and detach methods link each side to a wall by GUID and an
 * offset along that wall's line. The update methods replace sizes, height and mirroring, and none
 * of these mutators consult IsDeleted. WriteToXML and SetValuesFromSelfElement persist every data
 * member except the two room-change flags, then defer to the base class for the shared fields.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace GaiaDrawingEnginee.Attachment
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://Gaia.Lantavia.com")]
    public class DoubleFaceAttachment : AttachmentBase
    {
        private const string _XMLElementName = "DoubleFaceAttachment";

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            // The type is stored because, unlike the single-type attachments, this class covers
            // several, and Type reads it back.
            selfElement.SetAttribute("IsEntrance", IsEntrance.ToString());
            selfElement.SetAttribute("AttachmentType", AttachmentType.ToString());

            XmlElement specificationElement = document.CreateElement("Specification");
            selfElement.AppendChild(specificationElement);
            Specification.SetXmlElementAttributes(specificationElement);


            XmlElement displaySpecificationElement = document.CreateElement("displaySpecification");
            selfElement.AppendChild(displaySpecificationElement);
            displaySpecification.SetXmlElementAttributes(displaySpecificationElement);

            XmlElement LWinBSpecificationElement = document.CreateElement("LWinBSpecification");
            selfElement.AppendChild(LWinBSpecificationElement);
            LWinBSpecification.SetXmlElementAttributes(LWinBSpecificationElement);
            XmlElement LWinBDisplaySpecificationElement = document.CreateElement("LWinBDisplaySpecification");
            selfElement.AppendChild(LWinBDisplaySpecificationElement);
            LWinBDisplaySpecification.SetXmlElementAttributes(LWinBDisplaySpecificationElement);

            // A null height is written as an empty string, which SetValuesFromSelfElement turns
            // back into null.
            selfElement.SetAttribute("HeightFromGround", HeightFromGround == null ? "" : HeightFromGround.Value.ToString());
            selfElement.SetAttribute("OffsetOfFaceWallLineStartingPoint", OffsetOfFaceWallLineStartingPoint.ToString());
            selfElement.SetAttribute("OffsetOfBackWallLineStartingPoint", OffsetOfBackWallLineStartingPoint.ToString());
            selfElement.SetAttribute("AttachedWallFaceGUID", AttachedWallFaceGUID);
            selfElement.SetAttribute("AttachedWallBackGUID", AttachedWallBackGUID);
            selfElement.SetAttribute("mirrorX", mirrorX.ToString());
            selfElement.SetAttribute("mirrorZ", mirrorZ.ToString());
            selfElement.SetAttribute("isSetted", isSetted.ToString());
            // DisplayMesawidth is always written, but the reader also accepts files that lack it.
            selfElement.SetAttribute("DisplayMesawidth", DisplayMesawidth.ToString());

            XmlStringHelper.SetXmlAttribute(this, "AttachedWallBackGUID", selfElement);

            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            IsEntrance =   Boolean.Parse(selfElement.Attribute("IsEntrance").Value);
            // Enum.Parse is case-sensitive and throws on a name that AttachmentType does not
            // define. A missing attribute throws earlier, when Value is read on null.
            AttachmentType = (AttachmentType)Enum.Parse(typeof(AttachmentType), selfElement.Attribute("AttachmentType").Value);

            // Each of the four Specification3 children is optional. When one is absent, a new
            // Specification3 with default values is kept instead.
            Specification = new Specification3();
            var specificationElement = selfElement.Element("Specification");
            if (specificationElement != null)
                Specification.SetValues(specificationElement);


            displaySpecification = new Specification3();
            var displaySpecificationElement = selfElement.Element("displaySpecification");
            if (displaySpecificationElement != null)
                displaySpecification.SetValues(displaySpecificationElement);

            LWinBSpecification = new Specification3();
            var lWinBSpecificationElement = selfElement.Element("LWinBSpecification");
            if (lWinBSpecificationElement != null)
                LWinBSpecification.SetValues(lWinBSpecificationElement);
            LWinBDisplaySpecification = new Specification3();
            var lWinBDisplaySpecificationElement = selfElement.Element("LWinBDisplaySpecification");
            if (lWinBDisplaySpecificationElement != null)
                LWinBDisplaySpecification.SetValues(lWinBDisplaySpecificationElement);


            // The attribute must exist even when the height is unset: an empty value means null,
            // and anything else must parse as an Int32.
            if (selfElement.Attribute("HeightFromGround").Value == "")
                HeightFromGround = null;
            else
                HeightFromGround = Int32.Parse(selfElement.Attribute("HeightFromGround").Value);

            AttachedWallFaceGUID = selfElement.Attribute("AttachedWallFaceGUID").Value;
            AttachedWallBackGUID = selfElement.Attribute("AttachedWallBackGUID").Value;

            // The mirror flags and isSetted are only read when present. Otherwise they keep their
            // current values, which are false on a newly constructed instance.
            if (selfElement.Attribute("mirrorX") != null)
            {
                mirrorX = Boolean.Parse(selfElement.Attribute("mirrorX").Value);
            }
            if (selfElement.Attribute("mirrorZ") != null)
            {
                mirrorZ = Boolean.Parse(selfElement.Attribute("mirrorZ").Value);
            }
            if (selfElement.Attribute("isSetted") != null)
            {
                isSetted = Boolean.Parse(selfElement.Attribute("isSetted").Value);
            }
            // 定位到 前 门附加到哪个墙面上的
            OffsetOfFaceWallLineStartingPoint = Int32.Parse(selfElement.Attribute("OffsetOfFaceWallLineStartingPoint").Value);
            OffsetOfBackWallLineStartingPoint = Int32.Parse(selfElement.Attribute("OffsetOfBackWallLineStartingPoint").Value);

            XmlStringHelper.SetValueFromXml(this, "AttachedWallBackGUID", selfElement);
            // A missing DisplayMesawidth falls back to 0.
            if(selfElement.Attribute("DisplayMesawidth") != null){
                DisplayMesawidth = int.Parse(selfElement.Attribute("DisplayMesawidth").Value);
            }else{
                DisplayMesawidth = 0;
            }

            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        AttachmentType AttachmentType { get; set; }
		
		public override AttachmentType Type {
			get { return AttachmentType; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsEntrance { get; private set; }

		[System.Runtime.Serialization.DataMemberAttribute]
        public Specification3 Specification { get; private set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int? HeightFromGround { get; private set; }           // 距离地面高度


        // A 窗户
        [System.Runtime.Serialization.DataMemberAttribute]
        public int OffsetOfFaceWallLineStartingPoint { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool mirrorX { get;private set;}   // 防止翻转的时候 numpad方向错误
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool mirrorZ { get;private set;}
        // B 窗户
        [System.Runtime.Serialization.DataMemberAttribute]
        public int OffsetOfBackWallLineStartingPoint { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public string AttachedWallFaceGUID { get; private set; }	// /附加到墙的GUID
        [System.Runtime.Serialization.DataMemberAttribute]
        public string AttachedWallBackGUID { get; private set; }	// /附加到墙的GUID

        /// <summary>
        /// Looked up through DataContext on every access, with no caching. The result for an unset
        /// GUID depends on GetWall.
        /// </summary>
        public GaiaWall faceWall {
            get { return DataContext.GetWall(AttachedWallFaceGUID); }
        }
        public GaiaWall backWall {
            get { return DataContext.GetWall(AttachedWallBackGUID); }
        }
        // A 窗户，房间信息需要变更
        public bool faceRoomNeedChange { get; set; }
        public bool backRoomNeedChange { get; set; }



        [System.Runtime.Serialization.DataMemberAttribute]
        public bool isSetted { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public Specification3 displaySpecification { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public Specification3 LWinBSpecification { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public Specification3 LWinBDisplaySpecification { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public int DisplayMesawidth { get; private set; }
        /// <summary>
        /// Computed fresh on each read from the A and B specifications. For example, A width 120, A
        /// height 150 and B width 80 give Width 120, Length 80 and Height 150.
        /// </summary>
        public Specification3 LWinCSpecification3
        {
            get
            {
                return new Specification3
                {
                    Width = this.Specification.Width,
                    Length = this.LWinBSpecification.Width,
                    Height = this.Specification.Height
                };
            }
        }

        /// <summary>
        /// Only one face wall at a time: DeleteToFaceWall must clear the GUID first. The offset is
        /// checked before the GUID is set, so a negative offset throws and leaves no wall attached.
        /// </summary>
        internal void AttachToFaceWall(GaiaWall wall, int offsetOfWallStartingPoint) {
            if (!string.IsNullOrEmpty(AttachedWallFaceGUID))
                throw new DrawingEngineeException("已经附加到正面的增上了.");

            UpdateOffsetOfFaceWallStartingPoint(offsetOfWallStartingPoint);
            AttachedWallFaceGUID = wall.GUID;
        }
        /// <summary>
        /// Works like AttachToFaceWall for the back side. Once both sides hold a wall,
        /// canDragToOtherWall returns false.
        /// </summary>
        internal void AttachToBackWall(GaiaWall wall, int offsetOfWallStartingPoint){
            if (!string.IsNullOrEmpty(AttachedWallBackGUID))
                throw new DrawingEngineeException("已经附加到反面的增上了.");

            UpdateOffsetOfBackWallStartingPoint(offsetOfWallStartingPoint);
            AttachedWallBackGUID = wall.GUID;
        }
        // 不需要主动处理反面， GaiaXmlController 直接 设置
        internal void DeleteToFaceWall()
        {
            // Resets the offset to 0 as well as clearing the GUID, so the next AttachToFaceWall
            // starts from a clean state.
            AttachedWallFaceGUID = null;
            OffsetOfFaceWallLineStartingPoint = 0;
        }

        internal void DeleteToBackWall()
        {

            AttachedWallBackGUID = null;
            OffsetOfBackWallLineStartingPoint = 0;
        }


        internal void UpdateSpecificationAndHeightFromGround(Specification3 specification, int? heightFromGround, bool isUserSetting, Specification3 displaySpecification)
        {
            Specification = specification;
            HeightFromGround = heightFromGround;
            this.displaySpecification = displaySpecification;
            // Passing false leaves isSetted as it was. No method shown here ever resets it to
            // false.
            if (isUserSetting)
            {
                isSetted = true;
            }
        }

        /// <summary>
        /// Replaces the A and B sizes and both display sizes in one step, and always marks the
        /// attachment as set by the user.
        /// </summary>
        internal void UpdateLWinSpecificationAndHeightFromGround(Specification3 Aspecification, int? heightFromGround, Specification3 AdisplaySpecification, Specification3 Bspecification, Specification3 BdisplaySpecification)
        {
            Specification = Aspecification;
            HeightFromGround = heightFromGround;
            displaySpecification = AdisplaySpecification;
            LWinBSpecification = Bspecification;
            LWinBDisplaySpecification = BdisplaySpecification;
            isSetted = true;
        }
        /// <param name="offsetOfWallStartingPoint">在FaceWallLine 上标记开始位置 Facewall</param>
        internal void UpdateOffsetOfFaceWallStartingPoint(int offsetOfWallStartingPoint){
			// Zero is accepted as the wall-line start; only negative values are rejected, and
			// there is no upper bound.
			if (offsetOfWallStartingPoint < 0)
                throw new DrawingEngineeException("Invalid OffsetOfFaceWallLineStartingPoint (" + offsetOfWallStartingPoint + ").");

            OffsetOfFaceWallLineStartingPoint = offsetOfWallStartingPoint;
        }
        /// <param name="offsetOfWallStartingPoint">在BackWallLine 上标记开始位置 Backwall</param>
        internal void UpdateOffsetOfBackWallStartingPoint(int offsetOfWallStartingPoint)
        {
            if (offsetOfWallStartingPoint < 0)
                throw new DrawingEngineeException("Invalid OffsetOfBackWallLineStartingPoint (" + offsetOfWallStartingPoint + ").");

            OffsetOfBackWallLineStartingPoint = offsetOfWallStartingPoint;
        }

        /// <summary>
        /// Both flags are replaced together, with no check on the attachment's state.
        /// </summary>
        internal void UpdateMirror(bool mX, bool mZ){

            mirrorX = mX;
            mirrorZ = mZ;
        }

		internal static DoubleFaceAttachment CreateAttachment(DataContext dataContext,AttachmentType type, Specification3 specification, int heightFromGround,bool isEntrance,bool mirrorX,bool mirrorZ, Specification3 displaySpecification){

            // LBayWindow is not accepted here; CreateAttachmentLWin is the only method shown that
            // creates it.
            if (type != AttachmentType.Door && type != AttachmentType.Pass && type != AttachmentType.Window && type != AttachmentType.BayWindow && type != AttachmentType.FrenchWindow)
			    throw new DrawingEngineeException("只有门，窗户，哑口才可以调这这个函数.(DoubleFaceAttachment.CreateAttachment)");

            if (isEntrance && type != AttachmentType.Door)
                throw new DrawingEngineeException("只有门,才可以设置是否为入门附件.(DoubleFaceAttachment.CreateAttachment)");

            // The default display size is each dimension times ten. For example, 90 × 24 × 210
            // becomes 900 × 240 × 2100. A non-null displaySpecification replaces this whole
            // object.
            Specification3 newDisplaySpecification = new Specification3
            {
                Width = specification.Width * 10,
                Length = specification.Length * 10,
                Height = specification.Height * 10,
            };
            if(displaySpecification != null){
                newDisplaySpecification = displaySpecification;
            }

            DoubleFaceAttachment attachment = new DoubleFaceAttachment()
			{
				Specification = specification,
				HeightFromGround = heightFromGround,

				GUID = System.Guid.NewGuid().ToString(),
				DataContext = dataContext,

				AttachmentType = type,
				IsEntrance = isEntrance,

                mirrorX = mirrorX,
                mirrorZ = mirrorZ,
                isSetted = false,
                displaySpecification = newDisplaySpecification,
                LWinBDisplaySpecification = new Specification3 { Height = 0, Length = 0, Width = 0 },
                LWinBSpecification = new Specification3 { Height = 0, Length = 0, Width = 0 },
                DisplayMesawidth = newDisplaySpecification.Width
            };
			dataContext.AddAttachment(attachment);

			return attachment;
		}
        // LWindow 专属
        internal static DoubleFaceAttachment CreateAttachmentLWin(DataContext dataContext, Specification3 WinA_Specification , Specification3 WinB_Specification , int heightFromGround )
        {
            // No type or entrance checks are needed, because the type is fixed to LBayWindow and
            // IsEntrance to false.
            DoubleFaceAttachment attachment = new DoubleFaceAttachment()
            {
                Specification = WinA_Specification,
                HeightFromGround = heightFromGround,

                GUID = System.Guid.NewGuid().ToString(),
                DataContext = dataContext,

                AttachmentType = AttachmentType.LBayWindow,
                IsEntrance = false,

                mirrorX = false,
                mirrorZ = false,
                isSetted = false,
                displaySpecification = new Specification3
                {
                    Width = WinA_Specification.Width * 10,
                    Length = WinA_Specification.Length * 10,
                    Height = WinA_Specification.Height * 10
                },
                LWinBDisplaySpecification = new Specification3
                {
                    Width = WinB_Specification.Width * 10,
                    Length = WinB_Specification.Length * 10,
                    Height = WinB_Specification.Height * 10
                },
                LWinBSpecification = WinB_Specification,
                DisplayMesawidth = WinB_Specification.Width
            };
            dataContext.AddAttachment(attachment);

            return attachment;
        }

        /// <summary>
        /// False for an entrance and for an attachment held by both a face and a back wall; any
        /// other can be dragged to another wall.
        /// </summary>
        public bool canDragToOtherWall()
        {
            bool canDrag = true;
            if (IsEntrance)
            {
                canDrag = false;
            }else{
                if(
                    !string.IsNullOrEmpty(AttachedWallFaceGUID) &&
                    !string.IsNullOrEmpty(AttachedWallBackGUID)
                ){
                    canDrag = false;
                }
            }
            return canDrag;
        }
        internal void Delete()
        {
            // Unlike the other attachments, this sets IsDeleted itself and does not check it first
            // before calling DeleteAttachment.
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        public DoubleFaceAttachment Clone()
        {
            return CloneExtension.Copy(this);
        }

        public DoubleFaceAttachment () { }
	}
}
