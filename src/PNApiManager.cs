using System;

/// <summary>
/// Server API types. There is no server here; this holds the ad settings shape that
/// GameModel.SetGlobalSettings reads.
/// </summary>
public class PNApiManager {
	[Serializable]
	public class SettingsApiResponse {
		public int RunVideoAdAfter = 1;
		public int PlaysToDisableAdsForHelpers = 3;
		public int EnableAdTypeVideo = 0;
	}
}
