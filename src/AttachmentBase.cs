namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// Base of the elements that are attached to a room or a wall; each names its kind by Type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://Gaia.Lantavia.com")]
    public abstract class AttachmentBase : DrawingElement
    {
        public abstract AttachmentType Type { get; }
    }
}
