namespace TorraVan
{
    /// <summary>
    /// Outline of a shape or text; it starts with the LineBase defaults, a solid black line 1 wide.
    /// </summary>
    public class Border : LineBase
    {
        public Border() { }
    }
}
