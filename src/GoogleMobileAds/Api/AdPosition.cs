namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a the position of the Google Mobile Ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Declaration order gives Top the value 0 through to Center with 6. Reordering changes the
        /// stored values.
        /// </summary>
        Top,            /// Top center.
        Bottom,         /// Bottom center.
        TopLeft,        /// Top left corner.
        TopRight,       /// Top right corner.
        BottomLeft,     /// Bottom left corner.
        BottomRight,    /// Bottom right corner.
        Center          /// In the center of the screen.
    }
}
