namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// Kind of a floor mark. The files name no kinds, so only the default is declared:
    /// DataContractSerializer, which Clone goes through, writes declared values only.
    /// </summary>
    public enum RoomFloorMarkType
    {
        None,
    }
}
