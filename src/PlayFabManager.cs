/*
 * Keeps one PlayFab client object alive across scenes. It logs in with a Facebook token or the
 * Android device ID, then either loads friends' saved runs or checks and saves the player's own
 * score. After a main-menu login it fetches the friend list and walks it one friend at a time
 * through friendNum, and the ghostLoaded event fires once the list runs out. After a run,
 * SubmitScore holds the pending score and ghost strings in fields, reads the stored best, and
 * saves only a better or first score. Both outcomes end by re-enabling sharing in MenuSystem.
 */
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;
using Prime31;

public class PlayFabManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake, so all callers reach one object that is kept across scene loads.
	/// </summary>
	public static PlayFabManager instance;
	
	/// <summary>
	/// Read from the player's stored "score" entry and compared with newScore to decide whether to
	/// save.
	/// </summary>
	public int bestScore;
	
	public bool isLoggedIn;
	
	public bool hasCheckedHighScore;
	
	/// <summary>
	/// These hold the last friend with a score; each such friend overwrites them, and a GhostData
	/// copy is passed to MenuSystem.
	/// </summary>
	public List<bool> ghostCollectedBottles;
	public List<bool> ghostHitEnemies;
	public List<List<int>> ghostPositions;
	
	/// <summary>
	/// Reset before friend ghosts load and set true once any friend's score is parsed.
	/// </summary>
	public bool hasGhost;
	
	public List<FriendInfo> friends;
	
	/// <summary>
	/// Index into friends of the friend being fetched; reset by GetMyFriends and advanced after
	/// each reply or error.
	/// </summary>
	public int friendNum;
	
	/// <summary>
	/// Chooses what the login callbacks do: load friends and show the main menu, or check the
	/// player's own score and reset the menu state.
	/// </summary>
	private bool isMainMenuLogin = true;
	
	/// <summary>
	/// When true, the image made after a score check or save is skipped, but sharing is still
	/// re-enabled.
	/// </summary>
	private bool isForSeamlessScore = false;
	
	public event System.Action<PlayFabManager> ghostLoaded;
	
	void Awake()
	{
		// A duplicate manager from a reloaded scene removes itself before it can replace instance.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Both flags are stored before the asynchronous request because the callbacks read them later.
	/// </summary>
	public void Login(bool useFacebook, bool isMainMenu = true, bool isForSeamlessScore = false)
	{
		isMainMenuLogin = isMainMenu;
		this.isForSeamlessScore = isForSeamlessScore;
		
		PlayFabSettings.TitleId = "YOUR_TITLE_ID";
		
		//Login with Facebook
		if(useFacebook)
		{
			print ("Login With Facebook");
			// CreateAccount makes the first login with this token create a new PlayFab account.
			var request = new LoginWithFacebookRequest { AccessToken = FacebookAndroid.getAccessToken(), CreateAccount = true};
       		PlayFabClientAPI.LoginWithFacebook(request, OnLoginResult, OnLoginFail);
		}
		else//Login with device ID
		{
			print ("Login With device ID");
			var request = new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true};
       		PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginResult, OnLoginFail);
		}
	}
	
    private void OnLoginResult(LoginResult result)
    {
        Debug.Log("Yay, logged in in session token: " + result.SessionTicket);//When you login you should be able to see, on playfab web app, in Settings>Players>Recent Logins.
		MenuSystem.instance.loginMessage.text = "Yay, logged in in session token: " + result.SessionTicket;
		
		isLoggedIn = true;
		
		// For example, Login(false, false) made after a run goes to GetScore, so the pending score
		// gets compared.
		if(isMainMenuLogin)
		{
        	GetMyFriends();
		}
		else
		{
			GetScore();
		}
    }
	
	public void GetMyFriends()
	{
		friendNum = 0;
		
		PlayFabClientAPI.GetFriendsList(new GetFriendsListRequest { IncludeFacebookFriends = true }, OnGetFriendsListResult, OnGetFriendsListError);
	}
	
	private void OnGetFriendsListResult(GetFriendsListResult result)
	{
		print("Got friend list result " + result);
		
		if(result.Friends != null)
		{  
			print("Num friends: " + result.Friends.Count);
		}
		else
		{
			print ("No friends!");
		}
		
		// A null Friends becomes an empty list, so the count check below takes the no-ghost
		// branch.
		friends = result.Friends ?? new List<FriendInfo>();
		
		//Log each friend
		foreach(FriendInfo info in friends)
		{
			print("A friend...");
			
			print ("Friend: " + info.Username + " / " + info.TitleDisplayName + " / " + info.FriendPlayFabId);
			
			if(info.FacebookInfo != null)
			{
				print("Friend facebook info: " + info.FacebookInfo.FacebookId + " / " + info.FacebookInfo.FullName);//We got the facebook data! Name and ID
			}
			else
			{
				print("No facebook data for this user");
			}
		}
		
		//Start loading friend ghosts
		hasGhost = false;
		
		// Only the first request is made here; each result or error handler requests the next
		// friend.
		if(friends.Count > 0)
		{
			print ("There is at least one ghost, start loading them");
			getNextFriendGhost();
		}
		else
		{
			print("There are no ghosts");
			ghostLoaded(this);
		}
	}
	
	
	private void OnLoginFail(PlayFabError error)
	{
		if(isMainMenuLogin)
		{
			MenuSystem.instance.mainMenu.gameObject.SetActive(true);
		}
		else
		{
			MenuSystem.instance.menuState = MenuSystem.MenuState.Normal;
		}
	}
	
	private void OnGetFriendsListError(PlayFabError error)
	{
		print ("OnGetFriendsListError");
		
		MenuSystem.instance.mainMenu.gameObject.SetActive(true);
		
    	Debug.Log(error.ErrorMessage);
	}
	
	private void getNextFriendGhost()
	{
		print ("getNextFriendGhost " + friendNum);
		// Uses the current friendNum, which the handlers reach only while it is below
		// friends.Count.
		GetFriendGhost(friends[friendNum].FriendPlayFabId);
	}
	
	
	
	private void GetFriendGhost(string friendID)
	{
		print ("GetFriendGhost " + friendID);
		PlayFabClientAPI.GetUserData(new GetUserDataRequest { PlayFabId =  friendID}, OnGetFriendGhostResult, OnGetFriendGhostError);
	}
	
	private void OnGetFriendGhostResult(GetUserDataResult result)
	{
		print ("Got friend score/ghost result");
		
		bool hasUpdated = false;

		if(result.Data.ContainsKey ("score"))
		{
			Debug.Log ("Yay, friend's best score: " + result.Data["score"].Value);
			
			// The stored string is parsed as an int and widened to float for GhostData.score, e.g.
			// "1250" becomes 1250f.
			float value = int.Parse( result.Data["score"].Value );
			
			//Load ghost positions
			ghostPositions = GhostData.ParsePositions(result.Data["ghostPositions"].Value);
			
			print ("friend positions: " + ghostPositions);
			
			//Load collected bottles
			ghostCollectedBottles = GhostData.ParseBottles(result.Data["ghostBottles"].Value);
			
			print ("friend collectedBottles: " + ghostCollectedBottles);
			
			//Load enemy hits
			ghostHitEnemies = GhostData.ParseEnemies(result.Data["ghostEnemies"].Value);
			
			print ("friend ghostHitEnemies: " + ghostHitEnemies);
			
			hasGhost = true;
			
			GhostData friendGhostData = new GhostData();
			friendGhostData.collectedBottles = ghostCollectedBottles;
			friendGhostData.ghostPositions = ghostPositions;
			friendGhostData.hitEnemies = ghostHitEnemies;
			friendGhostData.score = value;
			// A friend with no linked Facebook profile goes by the name stored with the score.
			friendGhostData.userName = friends[friendNum].FacebookInfo != null ? friends[friendNum].FacebookInfo.FullName : result.Data["username"].Value;
			
			MenuSystem.instance.AddFriendToList(friendGhostData);
			
			hasUpdated = true;
		}
		
		
		if(!hasUpdated)
		{
			print ("No friend best score");
		}
		
		// With 3 friends, replies for index 0 and 1 request the next friend; the reply for index 2
		// makes friendNum 3 and raises ghostLoaded.
		friendNum++;
		
		if(friendNum >= friends.Count)
		{
			ghostLoaded(this);
		}
		else
		{
			getNextFriendGhost();
		}

		
		print ("friend best score " + bestScore);
		
		hasCheckedHighScore = true;
	}
	
	// A friend whose data can't be fetched is skipped, as one with no score is.
	private void OnGetFriendGhostError(PlayFabError error)
	{
		Debug.Log(error.ErrorMessage);
		
		friendNum++;
		
		if(friendNum >= friends.Count)
		{
			ghostLoaded(this);
		}
		else
		{
			getNextFriendGhost();
		}
	}
	
	private void GetScore()
	{
		// Without a PlayFabId, the request reads the logged-in player's own data.
		var request = new GetUserDataRequest();
        PlayFabClientAPI.GetUserData(
        	request,
        	OnGetScoreResult,
			OnPlayFabError
        );
	}
	
	private bool hasSentLatestScore = false;
	
	private void OnGetScoreResult(GetUserDataResult result)
	{
		print("Got score result");
		
		bool hasUpdated = false;

		if(result.Data.ContainsKey ("score"))
		{
			Debug.Log ("Yay, best score: " + result.Data["score"].Value);
			
			bestScore = int.Parse( result.Data["score"].Value );
			
			Debug.Log ("NEW SCORE IS " + newScore);
			
			// The comparison is strict. With a stored 900, a new 900 is not resent and goes
			// straight to sharing, while 901 calls SendScore.
			if(newScore > bestScore)
			{
				hasUpdated = true;
			}
		}
		else
		{
			print("No best score");
			
			// No stored score means this is the first saved run, so it is always sent.
			hasUpdated = true;
		}
		
		if(hasUpdated)
		{
			SendScore();
		}
		else
		{
			// When nothing needs saving, the same UI steps as OnUpdateResult run here.
			if(!isForSeamlessScore)
			{
				MenuSystem.instance.GenerateImageAfterScoreSaved();
			}
			else
			{
			}
			MenuSystem.instance.EnableShareButton();
		}
		
		hasSentLatestScore = true;
		
		print ("best score " + bestScore);
	}
	
	/// <summary>
	/// The values wait in fields because the save happens only after the asynchronous read of the
	/// stored score.
	/// </summary>
	public void SubmitScore(int score, string ghostPositions, string ghostBottles, string ghostEnemies)
	{
		hasSentLatestScore = false;
		
		print ("SubmitScore " + score);
		
		newScore = score;
		
		newGhostPositions = ghostPositions;
		
		newGhostBottles = ghostBottles;
		
		newGhostEnemies = ghostEnemies;
		
		if(isLoggedIn)
		{
			GetScore();
		}
		else
		{
			// When logged out, these flags mark the Facebook login as being for posting the score
			// before FacebookManager starts it.
			MenuSystem.instance.isConnectingToFacebookForShare = false;
			MenuSystem.instance.isConnectingToFacebookToPostScore = true;
			FacebookManager.instance.Login(true);
			// If FacebookManager is not logged in right after Login returns, sharing is re-enabled
			// at once.
			if(!FacebookManager.instance.isLoggedIn)
			{
				MenuSystem.instance.EnableShareButton();
			}
		}
	}
	
	private int newScore = 0;
	
	private string newGhostPositions = "";
	
	private string newGhostBottles = "";
	
	private string newGhostEnemies = "";
	
	private void SendScore()
	{
		print ("New best score, so send.");
		// Public permission lets friends' GetUserData calls read these keys, which
		// OnGetFriendGhostResult reads back; username serves as the name for friends without
		// Facebook info.
		var request = new UpdateUserDataRequest()
		{
     		Permission = UserDataPermission.Public,
     		Data = new Dictionary<string, string>()
         	{
				{ "score", newScore.ToString()},
				{ "ghostPositions", newGhostPositions},
				{ "ghostBottles", newGhostBottles},
				{ "ghostEnemies", newGhostEnemies},
				{ "username", FacebookManager.instance.userName}
         	}
 		};
		PlayFabClientAPI.UpdateUserData(request, OnUpdateResult, OnPlayFabError);
	}
	
	
	
	
	private void OnUpdateResult(UpdateUserDataResult result)
	{
		Debug.Log("Yay, WE HAVE SUCCESSFULLY SAVED SCORE TO SERVER - wrote user data: " + result);
		
		if(!isForSeamlessScore)
		{
			MenuSystem.instance.GenerateImageAfterScoreSaved();
		}
		else
		{
		}
		
		MenuSystem.instance.EnableShareButton();
	}
	
	
	/// <summary>
	/// This is the error callback for both the read in GetScore and the write in SendScore.
	/// </summary>
	private void OnPlayFabError(PlayFabError error)
	{
      Debug.Log("Got an error: " + error.ErrorMessage);  
		
		// The score was not fetched or saved: unlock sharing again.
		MenuSystem.instance.menuState = MenuSystem.MenuState.Normal;
		MenuSystem.instance.EnableShareButton();
    }
}
