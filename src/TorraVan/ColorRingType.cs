namespace TorraVan
{
    /// <summary>
    /// How the chromosome and trait colours are spread: HSL steps the hue, RGB1 fades red into grey.
    /// </summary>
    public enum ColorRingType
    {
        HSL,
        RGB1
    }
}
