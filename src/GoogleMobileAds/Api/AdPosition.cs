namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Position where an ad should be placed within the screen.
    /// </summary>
    public enum AdPosition
    {
        // Positions the ad at the top of the screen.
        Top,

        // Positions the ad at the bottom of the screen.
        Bottom,
    }
}
