namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// What the geo-IP service tells of the player's address.
    /// </summary>
    public class GeoIpResult
    {
        public string geoplugin_countryCode;
        public string geoplugin_continentCode;
    }
}
