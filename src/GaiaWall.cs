/*
 * A wall known only by its GUID, which attachments point at.
 */
namespace GaiaDrawingEnginee
{
    public class GaiaWall
    {
        public string GUID { get; set; }
    }
}
