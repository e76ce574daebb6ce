using UnityEngine;
using Prime31;

/// <summary>
/// Facebook sign-in and sharing. One instance, kept across scenes.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookManager instance;

    public bool isLoggedIn;
    public string userName;

    public event System.Action<FacebookManager> connectedToFacebook;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Signs in from the menu (isSeamless false). A seamless sign-in, as PlayFabManager.SubmitScore
    /// asks for at game over, opens no sign-in dialog: it goes on only when already signed in.
    /// </summary>
    public void Login(bool isSeamless)
    {
        if (isLoggedIn)
        {
            connectedToFacebook(this);
        }
        else if (isSeamless)
        {
            MenuSystem.instance.LoginFailed();
        }
        else
        {
            SignIn(false);
        }
    }

    public void AddPublishPermission()
    {
        SignIn(true);
    }

    void SignIn(bool withPublishPermission)
    {
        FacebookAndroid.login(withPublishPermission, OnSignIn);
    }

    void OnSignIn(bool isSignedIn)
    {
        if (isSignedIn)
        {
            isLoggedIn = true;
            userName = FacebookAndroid.getUserName();
            connectedToFacebook(this);
        }
        else
        {
            MenuSystem.instance.LoginFailed();
        }
    }

    public void ShareImage()
    {
        ThumbnailData thumbnailData = MenuSystem.instance.thumbnailData;
        if (FacebookAndroid.share(thumbnailData.url, thumbnailData.thumbnail))
        {
            MenuSystem.instance.scoredPosted.gameObject.SetActive(true);
        }
        else
        {
            MenuSystem.instance.DialogFailed();
        }
    }
}
