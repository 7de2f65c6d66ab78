namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the gender of a user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so it is the enum's default value.
        /// </summary>
        Unknown,    /// Gender is unknown
        Male,       /// Male gender
        Female      /// Female gender
    }
}
