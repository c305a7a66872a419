using Zaltanix.Rings.Config;
using Core.DomainObject;
using System;
using UnityEngine;
using Zenject;

/// <summary>
/// Defines all the variables used for networking process
/// </summary>
public class ConfigNetworking
{
    /// <summary>
    /// URL config for SERVER
    /// </summary>
    public static string urlServerDownload = "http://download.example/";
    
    private static string _urlServerProduction = "http://production.example/";
    private static string urlServerDebug = "http://debug.example/";

    // Represents when the user is coming from an alpha
    public static bool PreviouslyRegistered
    {
        get;
        set;
    }

	/// <summary>
	/// The table is searched in order and the first matching language wins. Country and continent
	/// are read from the same entry, so they always belong together.
	/// </summary>
	private static Region[] regions = new Region[] { 
		new Region(LanguageCode.EN, "US", "NA"),
		new Region(LanguageCode.ES, "ES", "EU"),
		new Region(LanguageCode.DE, "DE", "EU"),
		new Region(LanguageCode.FR, "FR", "EU"),
		new Region(LanguageCode.PT, "PT", "EU"),
		new Region(LanguageCode.IT, "IT", "EU"),
		new Region(LanguageCode.JA, "JP", "AS"),
		new Region(LanguageCode.ZH, "CN", "AS"),
		new Region(LanguageCode.KO, "KR", "AS")
	};

	/// <summary>
	/// This is the fallback for any language not in the table. It is built with the two-argument
	/// constructor, so its languageCode stays at the enum default and is never compared.
	/// </summary>
	private static Region defaultRegion = new Region("US", "NA");

	public static string GetDefaultCountry(){
		var currentLanguage = Language.CurrentLanguage();

		foreach(var region in regions){
			if(region.languageCode == currentLanguage){
				return region.country;
			}
		}

		return defaultRegion.country;
	}

	public static string GetDefaultContinent(){
		var currentLanguage = Language.CurrentLanguage();

		foreach(var region in regions){
			if(region.languageCode == currentLanguage){
				return region.continent;
			}
		}

		return defaultRegion.continent;
	}

	private class Region {
		public LanguageCode languageCode;
		public string country;
		public string continent;

		public Region(LanguageCode _languageCode, string _country, string _continent){
			this.languageCode = _languageCode;
			this.country = _country;
			this.continent = _continent;
		}

		public Region(string _country, string _continent){
			this.country = _country;
			this.continent = _continent;
		}
	}

	/// <summary>
	/// Fuerza a una ip de destino del servidor de Photon para debug.
	/// </summary>
	private static string forcePhotonServer = string.Empty;
	public static string ForcePhotonServer
	{
		set
		{
			forcePhotonServer = value;
		}
		get
		{
			return forcePhotonServer;
		}
	}


    /// <summary>
    /// Checks if the user has already logged in this session at least once
    /// </summary>
    public static bool LoggedIn
    {
        get;
        set;
    }

    /// <summary>
    /// This day is used to control day events (daily bonus, daily shop) 
    /// </summary>
    public static DateTime nextDayDate = new DateTime();

    /// <summary>
    /// H is the 24-hour clock without a leading zero. The second format replaces the space with an
    /// underscore.
    /// </summary>
    public const string DATETIME_FORMAT = "dd-MM-yyyy H:mm:ss";
    public const string DATETIME_FORMAT_WITHOUT_SPACES = "dd-MM-yyyy_H:mm:ss";

    public const string DATA_SEPARATOR = "_=_";
}
