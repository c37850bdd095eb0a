using System;

/// <summary>
/// The raw result of a Facebook share, as JSON: an error message or the posted flag.
/// </summary>
[Serializable]
public class FBShareResult {
	public string error = string.Empty;
	public bool posted = false;
}
