/*
 * Reads the app's Android version code through Unity's Java bridge, walking from the Unity
 * player's current activity to its package information on every read of the property.
 */
using UnityEngine;

public static class AndroidInfo {
    public static int bundleVersionCode	{
        get {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");     //< wrapper for Unity Player
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"); //< get a reference to "currentActivity"
            AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
            AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
            string packageName = context.Call<string>("getPackageName");
            // Flags 0 asks for the basic package info of the app's own package, which is enough to
            // read versionCode.
            AndroidJavaObject pInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);

            return pInfo.Get<int>("versionCode");
        }
    }
}
