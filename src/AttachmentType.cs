/*
 * Kinds of attached element; XML stores the kind by name.
 */
namespace GaiaDrawingEnginee.Attachment
{
    public enum AttachmentType
    {
        Door,
        Window,
        Pass,
        BayWindow,
        FrenchWindow,
        LBayWindow,
        Beam,
        RoomFloorMark,
    }
}
