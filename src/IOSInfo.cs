/*
 * Exposes the iOS build string by calling a native function that is linked into the app binary
 * through "__Internal".
 */
using System.Runtime.InteropServices;

public class IOSInfo {
	[DllImport("__Internal")]
	private static extern string _GetAppVersion();

	[DllImport("__Internal")]
	private static extern string _GetBuild();

	public static string BundleVersionCode {
		get {
			return _GetBuild();
		}
	}
} // class
