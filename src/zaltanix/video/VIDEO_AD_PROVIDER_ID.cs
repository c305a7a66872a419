namespace zaltanix.video
{
    public enum VIDEO_AD_PROVIDER_ID : int
    {
        NONE = -1,
        UADS,               //video ads & rewarded  -> UnityADS (8.4KB)
        CHAR,               //video ads & rewarded  -> Chartboost (22KB)
        FLUR,               //video ads & rewarded  -> Flurry (40KB)
		ADCO,				//video ads				-> AdColony	(51KB) //Fallback in RELEASE
		SSONIC,             //video ads & rewarded  -> Supersonic (904KB)
        /// <summary>
        /// Equals the number of entries above it, since NONE is -1 and UADS starts at 0. New
        /// providers go before this member.
        /// </summary>
        MAX_SERVICE_AD_ID	//Number of services for VideoAds. It's auxiliar in order to check/iterate over all services
    };
}
