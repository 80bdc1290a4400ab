namespace TorraVan
{
    /// <summary>
    /// Kinds of shapes on the ring. The names match the class names, because the control finds
    /// shapes by looking for these names in their type names.
    /// </summary>
    public enum DrawObjType
    {
        ArcObj,
        LineObj,
        MarkPointObj,
        LegendObj,
        BackgroundObj
    }
}
