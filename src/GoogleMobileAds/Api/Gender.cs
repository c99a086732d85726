namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender demographic data for use at request time.
    /// </summary>
	public enum Gender
	{
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female
	}
}
