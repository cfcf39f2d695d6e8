namespace PrjPrinter
{
    /// <summary>Print mode of the profile being designed: laser (GDI+), raw dot matrix, dot matrix through the Windows driver.</summary>
    public enum printmode
    {
        Laser,
        DotMatrix,
        DotWindows
    }

    /// <summary>PadRight puts the spaces first (right-aligned text), PadLeft after it.</summary>
    public enum PaddingType
    {
        PadLeft,
        PadRight
    }

    /// <summary>Text alignment shown in the property grid.</summary>
    public enum DrinkDoses
    {
        Left,
        Right,
        Center
    }

    /// <summary>Kind of the selected design item: a field (Label) has editable input, the rest do not.</summary>
    public enum Controltype
    {
        Label,
        InputBox,
        Box,
        Horizontalline,
        Verticalline,
        Summary
    }
}
