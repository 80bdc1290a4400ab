namespace QTLPlot
{
    /// <summary>
    /// Mapping method a plot belongs to.
    /// </summary>
    public enum PELVAZOMethod
    {
        NONE
    }

    /// <summary>
    /// The elements of a linkage-map plot. Each name is the formName of one FormPlot.
    /// </summary>
    public enum PlotFormType
    {
        ChromosomeName,
        Chromosome,
        ShortArm,
        Centromere,
        LongArm,
        MarkerCalibrator,
        MarkerNameLine,
        MarkerName,
        MarkerPositionLine,
        MarkerPositionText,
        LODProfile,
        LODAxis,
        LODAxisTitle,
        QTLCalibrator,
        QTLNameLine,
        QTLName,
        Background
    }

    /// <summary>
    /// What an element is drawn as: text, a filled area or a line.
    /// </summary>
    public enum FormType
    {
        String,
        Fill,
        Line
    }

    public enum LineType
    {
        Solid,
        Horizontal,
        Vertical
    }

    public enum FillType
    {
        Solid,
        Horizontal,
        Vertical,
        HorizontalCenterFade,
        VerticalCenterFade
    }

    public enum FontsType
    {
        Solid
    }

    /// <summary>
    /// Side of the chromosome bar that names are written on.
    /// </summary>
    public enum NameDirection
    {
        Left,
        Right
    }

    /// <summary>
    /// How markers are spaced along the bar; Positions puts them at their map positions.
    /// </summary>
    public enum SpaceType
    {
        Positions
    }
}
