namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specify a user’s gender for ad request.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is the first member, so it is the default value.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
