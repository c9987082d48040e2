namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Granular alignment characters within a 3x3 grid.
    /// </summary>
    internal enum TImageAlignment
    {
        /// <summary>
        /// Values run row by row, so value / 3 is the row and value % 3 the column; MiddleRight = 5
        /// is row 1, column 2.
        /// </summary>
        TopLeft = 0,
        TopCenter,
        TopRight,
        MiddleLeft,
        Center,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
