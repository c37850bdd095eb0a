/*
 * Wraps the Facebook SDK for initialization, login and link sharing. Awake starts the SDK, or
 * reactivates it if it is already running, and IsFBReady turns true once that finishes. Login
 * results reach the caller through GetLoginStatus as a user ID and a flag. Share results reach the
 * caller through GetSharedStatus as a flag and a user-facing message. The token string from the
 * latest successful login is kept in the static FACEBOOK_TOKEN_STRING.
 */
using UnityEngine;

using Facebook.Unity;
using System;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
    public static string LOGIN_STATUS_LOGGED_IN = "Status : Logged In";
    public static string LOGIN_STATUS_NO_NETWORK = "An internet connection is required for Facebook Login, please check your connection and try again.";
    public static string LOGIN_STATUS_NOT_LOGGED_IN = "Status : User Cancelled Login";

    const string TEXT_COULD_NOT_POST = "Could not post your message. Your device maybe offline.";
    const string TEXT_COULD_POST = "Your message has been posted.";
    const string TEXT_CANCELLED_POST = "You cancelled the share request.";

    /// <summary>
    /// The caller sets this before LoginToFB; every login path invokes it without a null check, so
    /// it must be assigned.
    /// </summary>
    public delegate void LoginStatusDelegate(string UserID, bool LoggedIn);
    public LoginStatusDelegate GetLoginStatus;

    public delegate void SharedStatusDelegate(bool successful, string message);
    public SharedStatusDelegate GetSharedStatus;

    /// <summary>
    /// Overwritten with the token string on each successful login.
    /// </summary>
    public static string FACEBOOK_TOKEN_STRING = "invalid-token-1234";

    bool _loginCompleted = false;
    public bool LoginCompleted
    {
        get
        {
            return _loginCompleted;
        }
        set
        {
        }
    }

    bool _isFBReady = false;
    /// <summary>
    /// Set true when initialization finishes, whether or not the SDK came up, so it only means the
    /// wait is over.
    /// </summary>
    public bool IsFBReady
    {
        get
        {
            return _isFBReady;
        }
        set
        {
            _isFBReady = value;
        }
    }

    public bool IsFBUserLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
        set
        {
        }
    }

    void Awake()
    {
        if (!FB.IsInitialized)
        {
            // InitCallback runs when initialization ends, and OnHideUnity runs when Facebook UI
            // covers or uncovers the game.
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized
            FB.ActivateApp();

            IsFBReady = true;
        }
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("FacebookManager - InitCallback() - Failed to Initialize the Facebook SDK");
            }
        }

        IsFBReady = true;
    }

    void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 freezes time-scaled updates while the game is hidden, and 1 resumes
        // them.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public void LoginToFB()
    {
        if (!FB.IsLoggedIn)
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("---- FacebookManager - LoginToFB() - User is not logged in");
            }

            // These read permissions are requested at login, and AuthCallback handles the answer.
            List<string> permissions = new List<string>();
            permissions.Add("public_profile");
            permissions.Add("email");
            permissions.Add("user_friends");

            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
        else
        {
            // When the user is already logged in, no dialog is shown and the cached token answers
            // GetLoginStatus at once.
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            FACEBOOK_TOKEN_STRING = aToken.TokenString;

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("---- FacebookManager - LoginToFB() - User is already logged in. FB Token " + aToken.UserId);
            }

            _loginCompleted = true;

            GetLoginStatus(aToken.UserId, _loginCompleted);
        }
    }

    public void LogoutFB()
    {
        FB.LogOut();
    }

    void AuthCallback(ILoginResult result)
    {
        // Login state is read from FB.IsLoggedIn rather than from result, so a cancel and an error
        // both land in the else branch with an empty user ID.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;

            // Print current access token's User ID
            Debug.Log("------- AuthCallback : Token UserID:" + aToken.UserId);

            FACEBOOK_TOKEN_STRING = aToken.TokenString;

            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }

            _loginCompleted = true;

            GetLoginStatus(aToken.UserId, _loginCompleted);
        }
        else
        {
            Debug.Log("------- User cancelled login");
  
            // The sign-in is answered, though not signed in, so the scene goes on.
            _loginCompleted = true;

            GetLoginStatus(string.Empty, false);
        }
    }

    public void ShareToFB(string fbUserID, string description)
    {
        if (FB.IsLoggedIn)
        {
            // Share the Game Link
            string shareLink = GameModel.URL_TALBELIX_SUDOKU_FEEDBACK;

            // debug exception temporary link
            shareLink = GameModel.URL_TALBELIX_SUDOKU_FEEDBACK;

            // Nothing happens when the user is not logged in, and no share callback fires then.
            FB.ShareLink(
                new Uri(shareLink),
                "Number Grid Puzzles",
                description,
                new Uri("http://share.example/ShareImage.png"),
                ShareFeedCallback
                );
        }
    }

    private void ShareFeedCallback(IShareResult result)
    {
        // this may evalute to false when sharing, but works when it posts.
        bool sharedSuccessfully = false;
        string shareMessage = string.Empty;

        //convert raw result to json object
        FBShareResult resultObject = JsonUtility.FromJson<FBShareResult>(result.RawResult);

        // The parsed error and posted fields logged here decide the outcome below.
        Debug.Log("ShareFeedCallback - Cancelled: '" + result.Cancelled + "' RawResult: " + result.RawResult
            + " error: '" + resultObject.error + "'" + " posted:'" + resultObject.posted + "'");

        //check if there is an error for not sharing
        if (resultObject.error != null && resultObject.error != string.Empty)
        {
            shareMessage = TEXT_COULD_NOT_POST;
        }

        // check if we sharedSuccessfully - this will only work for when you post
        if (resultObject.posted)
        {
            sharedSuccessfully = true;
            shareMessage = TEXT_COULD_POST;
        }

        // A cancelled share ends here, so GetSharedStatus is not called even though a message may
        // be set. When neither error nor posted is present, the caller gets false with an empty
        // message. When both are present, posted wins because it is checked second.
        if (result.Cancelled)
        {
            return;
        }

        if (GetSharedStatus != null)
        {
            GetSharedStatus(sharedSuccessfully, shareMessage);
        }
    }
}
