/// <summary>
/// This is just a quick class to mark the current production build, deals with legacy version code to validate version code.
/// </summary>

/*-Summary of bundle versions:

Android:
1 - 1.00
2 - 2.00
3 - 2.01 fix toggle ad cooldown and fix timer resume on menu back not on puzzle.
4 - 2.02 fixed notifications , fixed music to mute sound when phone silent, object pooling in highlight

iOS:
1 - 2.00
2 - 2.01 implementing object pooling, notifications, topcat win video, integrating applovin with ad mediation, fix pause menu resume timer accross sessions
*/
public static class CurrentBundleVersion
{
	/// <summary>
	/// Keep in step with the bundle version code of the current Android production build.
	/// </summary>
	public static readonly string androidBundleVersion = "4";
	
	/// <summary>
	/// Keep in step with the iOS build number of the current production build; the platforms are
	/// numbered separately.
	/// </summary>
	public static readonly string iOSBundleVersion = "2";
}
