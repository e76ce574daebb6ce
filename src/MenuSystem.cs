/*
 * Keeps one menu controller alive across scene loads and uses it to drive every menu panel, the
 * tutorial, the ocean intros, the game-over screen, the friend list and image sharing. Awake hides
 * all panels and schedules the main menu. Play buttons go through LaunchGame to either an ocean
 * intro or the tutorial quote. The first intro or quote starts loading the Game scene
 * asynchronously, and Update reveals the start buttons once that load is done. Screen steps are
 * chained with timed Invoke calls, with tutorialStage recording progress. Facebook and PlayFab
 * callbacks are routed by the connection flags, and state is shared through the Game,
 * PlayFabManager, FacebookManager and RawForTheOceans singletons.
 */
using UnityEngine;
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
using DarkTonic.MasterAudio;
using Newtonsoft.Json;
using System.Collections.Generic;

public class MenuSystem : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake that survives. Later copies of this object destroy themselves, so
	/// every other script reaches the menus through this one reference.
	/// </summary>
	public static MenuSystem instance;

	public MainMenu mainMenu;
	public PlayAFriendMenu playAFriendMenu;
	public GameOver gameOver;
	public SkipMenu skipMenu;
	public PersistantMenu persistantMenu;
	public PauseMenu pauseMenu;
	public HowRawWorks howRawWorks;
	public ScorePosted scoredPosted;
	public OceanIntro oceanIntro;
	public ErrorMessage errorMessage;

	public GameObject connectingMessage;
	public FriendListItem friendListItemPrefab;
	public List<FriendListItem> friendListItems;
	public UILabel loginMessage;

	public SpriteBubbleBlower bubbleBlower;

	/// <summary>
	/// Holds the async load of the Game scene. It stays null until OceanShown starts that load, and
	/// Update polls it until it completes.
	/// </summary>
	AsyncOperation gameLoader;

	// Camera
	public Camera menuCamera;
	public UICamera uiCamera;

	// Tutorial
	public TutorialQuote tutorialQuote;
	public TutorialMoveInstruction tutorialMoveInstruction;
	public TutorialCollectInstruction tutorialCollectInstruction;
	public TutorialAvoidInstruction tutorialAvoidInstruction;


	/// <summary>
	/// Records how far the tutorial has run. Update watches for MoveInstruction, and LaunchGame
	/// skips both the tutorial and the quote only when the stage is Game.
	/// </summary>
	public TutorialStage tutorialStage;
	public enum TutorialStage {
		Quote,
		MoveInstruction,
		CollectInstruction,
		AvoidInstruction,
		Finished,
		Game
	}

	/// <summary>
	/// These four arrays are indexed by spawner.oceanNum, so each needs an entry for every ocean
	/// number that reaches ShowOceanIntro or ShowGameOver.
	/// </summary>
	public string[] oceanFacts;
	public string[] oceanTitles;
	public string[] oceanIcons;
	public string[] oceanMessages;

	/// <summary>
	/// Set in Awake from the PlayerPrefs key that EndTutorial writes. HideTutorialQuote uses it to
	/// go straight to play instead of running the instruction steps.
	/// </summary>
	public bool hasSeenTutorial = false;
	/// <summary>
	/// Chooses, in HideTutorialCollectInstruction, whether the avoid step runs before the tutorial
	/// ends.
	/// </summary>
	bool hasAvoidInstruction = false;

	/// <summary>
	/// When true, the friend list is built locally in ShowPlayAFriend, and ConnectToFacebook skips
	/// the Facebook login.
	/// </summary>
	public bool isFakeFriends;
	/// <summary>
	/// Latches to true once the Game scene load completes, so Update shows the start buttons only
	/// once.
	/// </summary>
	bool isGameLoaded;

	// facebook
	public bool isConnectingToFacebookForShare = false; // if true, we connect to FB and then YES! share!
	/// <summary>
	/// Together with isConnectingToFacebookForShare, this tells OnConnectedToFacebook which flow
	/// asked for the login. With both false, the login came from the friend menu.
	/// </summary>
	public bool isConnectingToFacebookToPostScore = false;
	/// <summary>
	/// Set by ShareImage when Facebook still needs connecting. GenerateImageAfterScoreSaved
	/// consumes it so the image request runs once after the login chain.
	/// </summary>
	bool waitingToGenerateImage = false;

	// Gameover
	public bool isGameOver;

	/// <summary>
	/// Waiting blocks repeat share taps. SendImage sets it back to Normal on completion,
	/// DialogFailed does so always, and LoginFailed does so only on the game-over screen.
	/// </summary>
	public enum MenuState {Normal, Waiting}
	public MenuState menuState;

	/// <summary>
	/// Filled from the JSON reply in SendImage. It is kept on the instance, so other code can read
	/// the thumbnail and url after the share starts.
	/// </summary>
	public ThumbnailData thumbnailData;

	/// <summary>
	/// Each panel starts hidden here and the main menu appears one second later via SkipToMenu. The
	/// tutorial-done flag is read once at startup.
	/// </summary>
	void Awake() {

		// Since we don't load the game when we go to the menu,
		// we need to get RAW to load the sound system. This allows us to use sounds on the menu!
		// We also store if a player has seen the tutorial in game
		if(!RawForTheOceans.hasAudioLoaded) {
			// Without the audio system loaded, the preloader scene is loaded and this copy is
			// destroyed. The return stops it from claiming the singleton or touching the panels.
			Application.LoadLevel("Preloader");
			Destroy (gameObject);
			return;
		}

		// only one instance of the menu system in the game
		if(instance != null) {
			// A duplicate arriving with a later scene load removes both itself and its own menu
			// camera, so only the first camera stays.
			Destroy (this.gameObject);
			Destroy (menuCamera.gameObject);
		}
		else {
			
			MenuSystem.instance = this;
			isGameOver = false;

			// The menu camera is a separate object, so it must be kept alive explicitly, or it
			// would vanish when the Game scene loads.
			GameObject.DontDestroyOnLoad (this.gameObject);
			GameObject.DontDestroyOnLoad (menuCamera.gameObject);

			mainMenu.gameObject.SetActive(false);
			playAFriendMenu.gameObject.SetActive(false);
			gameOver.gameObject.SetActive(false);
			persistantMenu.pauseButton.isEnabled = false;
			pauseMenu.gameObject.SetActive(false);
			howRawWorks.gameObject.SetActive(false);
			scoredPosted.gameObject.SetActive(false);
			errorMessage.gameObject.SetActive(false);
			connectingMessage.SetActive(false);
			oceanIntro.gameObject.SetActive(false);

			tutorialQuote.gameObject.SetActive(false);
			tutorialMoveInstruction.gameObject.SetActive(false);
			tutorialCollectInstruction.gameObject.SetActive(false);
			tutorialAvoidInstruction.gameObject.SetActive(false);

			// The main menu is delayed by one second, and SkipToMenu also hides the skip menu and
			// keeps the pause button disabled.
			Invoke ("SkipToMenu", 1);

			PlayMainMenuSound();

			// Only the value 1 counts as seen. A missing key yields 0 and so runs the tutorial.
			int alreadySeenTut = PlayerPrefs.GetInt("tutorialDone", 0);
			if(alreadySeenTut == 1) {
				hasSeenTutorial = true;
			}

			PlayMenuMusic();
		}
	}

	void Start () {
		// Subscribed in Start rather than Awake so the manager singletons have had their own
		// Awake. The friend-list and Facebook-login results arrive through these two handlers.
		PlayFabManager.instance.ghostLoaded += OnGhostLoaded; 
		FacebookManager.instance.connectedToFacebook += OnConnectedToFacebook; 
	}

	void showSkipMenu() {
		skipMenu.gameObject.SetActive(true);
	}

	/// <summary>
	/// Scheduled by name from Awake. Renaming it would break the Invoke string silently.
	/// </summary>
	void SkipToMenu() {
		skipMenu.gameObject.SetActive(false);

		mainMenu.gameObject.SetActive(true);
		persistantMenu.pauseButton.isEnabled = false;

	}

	public void PlayMenuMusic() {
		MasterAudio.ChangePlaylistByName("MenuMusic");
	}

	public void PlayGameMusic() {
		MasterAudio.ChangePlaylistByName("GameMusic");
	}

	/// <summary>
	/// Each button's alpha and position tweens are rewound before playing, so the entrance
	/// animation replays in full every time the main menu returns.
	/// </summary>
	public void AnimateMainMenu () {
		persistantMenu.pauseButton.isEnabled = false;

		PlayMenuMusic();

		mainMenu.singlePlayerButton.GetComponent<TweenAlpha>().ResetToBeginning();
		mainMenu.singlePlayerButton.GetComponent<TweenAlpha>().PlayForward();
		mainMenu.singlePlayerButton.GetComponent<TweenPosition>().ResetToBeginning();
		mainMenu.singlePlayerButton.GetComponent<TweenPosition>().PlayForward();

		mainMenu.facebookButton.GetComponent<TweenAlpha>().ResetToBeginning();
		mainMenu.facebookButton.GetComponent<TweenAlpha>().PlayForward();
		mainMenu.facebookButton.GetComponent<TweenPosition>().ResetToBeginning();
		mainMenu.facebookButton.GetComponent<TweenPosition>().PlayForward();

		mainMenu.alsatorButton.GetComponent<TweenAlpha>().ResetToBeginning();
		mainMenu.alsatorButton.GetComponent<TweenAlpha>().PlayForward();
		mainMenu.alsatorButton.GetComponent<TweenPosition>().ResetToBeginning();
		mainMenu.alsatorButton.GetComponent<TweenPosition>().PlayForward();

		mainMenu.rawButton.GetComponent<TweenAlpha>().ResetToBeginning();
		mainMenu.rawButton.GetComponent<TweenAlpha>().PlayForward();
		mainMenu.rawButton.GetComponent<TweenPosition>().ResetToBeginning();
		mainMenu.rawButton.GetComponent<TweenPosition>().PlayForward();

		PlayDripSound();
	}

	public void PlayDripSound() {
		// Random.Range with integer bounds excludes the maximum, so the index falls in 0 to
		// Count-1. With the single entry here it is always 0 and plays "uieffect".
		List<string> listOfDrips = new List<string>();
		listOfDrips.Add("uieffect");
		int thisDrip = UnityEngine.Random.Range(0,listOfDrips.Count);
		MasterAudio.PlaySound(listOfDrips[thisDrip]);
	}

	void PlayMainMenuSound() {
	}

	/// <summary>
	/// Advances the ocean counter. At the last ocean, the counter still goes up before the game
	/// ends. For example, with 5 oceans and oceanNum 4, it becomes 5 and GameOver runs; from 2 it
	/// becomes 3, currentOcean becomes oceans[3] and the intro shows.
	/// </summary>
	public void GotoNextOcean() {

		if(Game.instance.spawner.oceanNum == Game.instance.spawner.oceans.Count - 1) {
			Game.instance.spawner.oceanNum = Game.instance.spawner.oceanNum + 1;
			Game.instance.GameOver();
		}
		else {
			// The index is raised first so that currentOcean and the intro text both read the new
			// ocean.
			Game.instance.spawner.oceanNum = Game.instance.spawner.oceanNum + 1;
			Game.instance.spawner.currentOcean = Game.instance.spawner.oceans[Game.instance.spawner.oceanNum];
			ShowOceanIntro ();
		}
	}

	/// <summary>
	/// Pauses play, resets the per-ocean sprites to hidden and transparent, fills the title, fact
	/// and badge for the current oceanNum, and plays the entrance tweens. After 1.5 seconds,
	/// OceanShown starts the scene load if needed.
	/// </summary>
	public void ShowOceanIntro () {
		print("ShowOceanIntro");
		// The background is flagged visible with full alpha before the panel is enabled. HideMapBG
		// clears this flag later in the hide sequence.
		oceanIntro.isShowBackground = true;
		oceanIntro.backgroundAlpha = 1;
		persistantMenu.pauseButton.isEnabled = false;

		PlayMenuMusic();

		// stop playing
		Game.instance.PauseGame();

		// play intro animation
		oceanIntro.gameObject.SetActive(true);
		oceanIntro.startButton.isEnabled = true;
		foreach(UISprite ocean in oceanIntro.oceans) {
			ocean.alpha = 0;
			ocean.gameObject.SetActive (false);
		}


		// These three lookups index the arrays by the ocean already set on the spawner, so the
		// spawner must be updated before this call.
		oceanIntro.title.text = oceanTitles[Game.instance.spawner.oceanNum];
		oceanIntro.factoid.text = oceanFacts[Game.instance.spawner.oceanNum];
		oceanIntro.badge.spriteName = oceanIcons[Game.instance.spawner.oceanNum];
		oceanIntro.badge.MakePixelPerfect();

		oceanIntro.title.GetComponent<TweenAlpha>().PlayForward();
		oceanIntro.title.GetComponent<TweenPosition>().PlayForward();

		oceanIntro.badge.GetComponent<TweenAlpha>().PlayForward();
		oceanIntro.badge.GetComponent<TweenPosition>().PlayForward();

		oceanIntro.factoid.GetComponent<TweenAlpha>().PlayForward();
		oceanIntro.factoid.GetComponent<TweenPosition>().PlayForward();

		oceanIntro.startButton.GetComponent<TweenAlpha>().PlayForward();
		oceanIntro.startButton.GetComponent<TweenPosition>().PlayForward();

		oceanIntro.map.GetComponent<TweenAlpha>().PlayForward();

		oceanIntro.bg.alpha = 1;

		// The 1.5 second delay lets the entrance tweens finish before the scene load begins.
		Invoke ("OceanShown", 1.5f);
	}

	/// <summary>
	/// Shows the quote screen that opens every run not yet in the Game stage. The tweens are
	/// rewound so a second visit animates again.
	/// </summary>
	public void ShowTutorialQuote () {
		persistantMenu.pauseButton.isEnabled = false;

		tutorialQuote.gameObject.SetActive(true);

		tutorialQuote.quote.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialQuote.quote.GetComponent<TweenAlpha>().PlayForward();
		tutorialQuote.quote.GetComponent<TweenPosition>().ResetToBeginning();
		tutorialQuote.quote.GetComponent<TweenPosition>().PlayForward();
		tutorialQuote.name.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialQuote.name.GetComponent<TweenAlpha>().PlayForward();
		tutorialQuote.name.GetComponent<TweenPosition>().ResetToBeginning();
		tutorialQuote.name.GetComponent<TweenPosition>().PlayForward();
		tutorialQuote.who.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialQuote.who.GetComponent<TweenAlpha>().PlayForward();
		tutorialQuote.who.GetComponent<TweenPosition>().ResetToBeginning();
		tutorialQuote.who.GetComponent<TweenPosition>().PlayForward();

		tutorialQuote.startButton.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialQuote.startButton.GetComponent<TweenAlpha>().PlayForward();
		tutorialQuote.startButton.GetComponent<TweenPosition>().ResetToBeginning();
		tutorialQuote.startButton.GetComponent<TweenPosition>().PlayForward();

		tutorialQuote.map.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialQuote.map.GetComponent<TweenAlpha>().PlayForward();

		// The quote's start button waits for the Game scene, as the intro's does.
		Invoke ("OceanShown", 1.5f);

	}

	/// <summary>
	/// Runs when the quote's start button is pressed. It plays every tween in reverse, disables the
	/// button against a second press, then branches on hasSeenTutorial after two seconds, giving
	/// the exit animation time to finish.
	/// </summary>
	public void HideTutorialQuote () {

		PlayDripSound();

		tutorialQuote.bg.gameObject.SetActive(false); // workaround to disable accidental 'click outside' to close

		tutorialQuote.quote.GetComponent<TweenAlpha>().PlayReverse();
		tutorialQuote.quote.GetComponent<TweenPosition>().PlayReverse();

		tutorialQuote.name.GetComponent<TweenAlpha>().PlayReverse();
		tutorialQuote.name.GetComponent<TweenPosition>().PlayReverse();

		tutorialQuote.who.GetComponent<TweenAlpha>().PlayReverse();
		tutorialQuote.who.GetComponent<TweenPosition>().PlayReverse();

		tutorialQuote.startButton.GetComponent<TweenAlpha>().PlayReverse();
		tutorialQuote.startButton.GetComponent<TweenPosition>().PlayReverse();

		// Disabling the button stops a second press from scheduling the next step twice.
		tutorialQuote.startButton.isEnabled = false;

		tutorialQuote.map.GetComponent<TweenAlpha>().PlayReverse();

		// Start game with Ocean Intro and Tutorial after button animates out
		if(hasSeenTutorial) {
			Invoke ("StartGameWithoutTutorial", 2f);

		}
		else {
			// The octopus is brought on and the stage moved to MoveInstruction now, so Update can
			// start checking the player's left and right presses even before the instruction
			// appears.
			Invoke ("ShowTutorialMoveInstruction", 2f);
			Game.instance.BringOnOctopus();
			tutorialStage = TutorialStage.MoveInstruction;
		}

	}

	/// <summary>
	/// The path for players who have finished the tutorial before. It ends in the same state as
	/// EndTutorial, with the spawner and score shown, tutorial flags off, the game restarted and
	/// the intro shown, but it leaves the PlayerPrefs key untouched.
	/// </summary>
	void StartGameWithoutTutorial() {
		tutorialStage = TutorialStage.Game;
		Game.instance.spawner.gameObject.SetActive(true);
		UserInterface.instance.scoreLabel.gameObject.SetActive (true);
		Game.instance.isTutorial = false;
		Game.instance.spawner.isTutorial = false;
		Game.instance.RestartGame();
		ShowOceanIntro ();

	}

	/// <summary>
	/// The move buttons are turned on here so the player can produce the presses that Update waits
	/// for.
	/// </summary>
	public void ShowTutorialMoveInstruction () {

		tutorialMoveInstruction.gameObject.SetActive(true);

		tutorialMoveInstruction.instruction.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialMoveInstruction.instruction.GetComponent<TweenAlpha>().PlayForward();
		tutorialMoveInstruction.instruction.GetComponent<TweenPosition>().ResetToBeginning();
		tutorialMoveInstruction.instruction.GetComponent<TweenPosition>().PlayForward();

		// show move buttons
		Game.instance.userInterface.leftButton.gameObject.SetActive(true);
		Game.instance.userInterface.rightButton.gameObject.SetActive(true);

	}

	/// <summary>
	/// Called from Update once both directions have been pressed. The stage is advanced first so
	/// Update's check fails on the next frame and this method does not run again.
	/// </summary>
	public void HideTutorialMoveInstruction () {
		tutorialStage = TutorialStage.CollectInstruction;

		tutorialMoveInstruction.instruction.GetComponent<TweenAlpha>().PlayReverse();
		tutorialMoveInstruction.instruction.GetComponent<TweenPosition>().PlayReverse();

		Game.instance.spawner.gameObject.SetActive(true);

		// The 1.5 second wait lets the move instruction fade out before the collect instruction
		// fades in.
		Invoke ("ShowTutorialCollectInstruction", 1.5f);


	}

	public void ShowTutorialCollectInstruction () {

		tutorialCollectInstruction.gameObject.SetActive(true);

		tutorialCollectInstruction.instruction.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialCollectInstruction.instruction.GetComponent<TweenAlpha>().PlayForward();
		tutorialCollectInstruction.instruction.GetComponent<TweenPosition>().ResetToBeginning();
		tutorialCollectInstruction.instruction.GetComponent<TweenPosition>().PlayForward();

		// The collect instruction hides itself after four seconds with no player input.
		Invoke ("HideTutorialCollectInstruction", 4f);
	}

	/// <summary>
	/// Ends the collect step. Without the avoid step, EndTutorial runs 7.5 seconds after this (4
	/// plus 3.5). With it, the chain is 5.5 plus 5 plus 8 plus 3.5, which is 22 seconds.
	/// </summary>
	public void HideTutorialCollectInstruction () {
		tutorialStage = TutorialStage.AvoidInstruction;

		tutorialCollectInstruction.instruction.GetComponent<TweenAlpha>().PlayReverse();
		tutorialCollectInstruction.instruction.GetComponent<TweenPosition>().PlayReverse();

		Game.instance.spawner.gameObject.SetActive(true);


		if(hasAvoidInstruction) {
			Invoke ("ShowTutorialAvoidInstruction", 5.5f);
		}
		// if no avoid instruction, end in next 4 sec
		else {
			Invoke ("FloatAwayAfterTutorial", 4f);

		}


	}
	/// <summary>
	/// Shows the avoid instruction and hides it after five seconds, like the collect step.
	/// </summary>
	public void ShowTutorialAvoidInstruction () {

		tutorialAvoidInstruction.gameObject.SetActive(true);

		tutorialAvoidInstruction.instruction.GetComponent<TweenAlpha>().ResetToBeginning();
		tutorialAvoidInstruction.instruction.GetComponent<TweenAlpha>().PlayForward();
		tutorialAvoidInstruction.instruction.GetComponent<TweenPosition>().ResetToBeginning();
		tutorialAvoidInstruction.instruction.GetComponent<TweenPosition>().PlayForward();

		Invoke ("HideTutorialAvoidInstruction", 5f);
	}

	public void HideTutorialAvoidInstruction () {
		tutorialAvoidInstruction.instruction.GetComponent<TweenAlpha>().PlayReverse();
		tutorialAvoidInstruction.instruction.GetComponent<TweenPosition>().PlayReverse();
		// The eight second gap gives the player time to play through the avoid step before the
		// tutorial closes.
		Invoke ("FloatAwayAfterTutorial", 8f);

	}

	/// <summary>
	/// The stage is set to Finished 3.5 seconds before the restart, while the tutorial game is
	/// still running.
	/// </summary>
	void FloatAwayAfterTutorial() {
		tutorialStage = TutorialStage.Finished;
		Invoke ("EndTutorial", 3.5f);
	}

	/// <summary>
	/// Closes the tutorial. The score label is shown, the tutorial flags on Game and spawner are
	/// cleared, and completion is persisted so hasSeenTutorial becomes true on the next launch.
	/// Then play restarts with an ocean intro, and the stage becomes Game so LaunchGame later goes
	/// straight to play.
	/// </summary>
	void EndTutorial() {

		UserInterface.instance.scoreLabel.gameObject.SetActive (true);

		Game.instance.isTutorial=false;
		Game.instance.spawner.isTutorial=false;
		PlayerPrefs.SetInt("tutorialDone", 1);
		Game.instance.RestartGame();
		ShowOceanIntro ();
		tutorialStage = TutorialStage.Game;
	}


	/// <summary>
	/// Rebuilds the friend list from scratch. In fake mode the menu opens at once with 20 local
	/// entries. Otherwise the request goes to PlayFab, logging in first if needed, and the menu
	/// opens later in OnGhostLoaded. The main menu is hidden in both cases.
	/// </summary>
	public void ShowPlayAFriend() {
		print ("ShowPlayAFriend");

		// Old rows are destroyed and the list replaced before any add, because AddFriendToList
		// places each row from friendListItems.Count.
		foreach(FriendListItem listItem in friendListItems) {
			Destroy (listItem.gameObject);
		}
		friendListItems = new List<FriendListItem>();

		if(isFakeFriends) {
			// create fake list
			playAFriendMenu.gameObject.SetActive(true);
			List<string> listOfNames = new List<string>();
			listOfNames.Add ("ann");
			listOfNames.Add ("mia");
			listOfNames.Add ("leo");
			listOfNames.Add ("sauron");
			listOfNames.Add ("ivo");
			listOfNames.Add ("kai");
			listOfNames.Add ("vector");
			listOfNames.Add ("otto");
			listOfNames.Add ("Nell");
			listOfNames.Add ("Ruby");
			listOfNames.Add ("Zed");
			listOfNames.Add ("pia");
			listOfNames.Add ("cleo");
			listOfNames.Add ("hugo");
			listOfNames.Add ("kidpix");
			listOfNames.Add ("ida");
			listOfNames.Add ("docu");
			listOfNames.Add ("roadie");
			listOfNames.Add ("max");
			listOfNames.Add ("lou");
			// The loop count matches the 20 names above. Random.Range with integers excludes
			// 70000, so scores run from 0 to 69999.
			for(var i = 0; i < 20; i++) {
				var ghostData = new GhostData();
				ghostData.score = Random.Range(0, 70000);
				ghostData.userName = listOfNames[i];
				AddFriendToList (ghostData);
			}
			playAFriendMenu.scrollView.ResetPosition ();

			// Marked as having a ghost so HideOceanIntro shows the ghost in a multiplayer game
			// started from this fake list.
			PlayFabManager.instance.hasGhost = true;

		}
		else {

			// The three Login arguments differ per caller here, in OnConnectedToFacebook and in
			// OnConnectedToFacebookForShare, and select which follow-up the manager performs.
			if(PlayFabManager.instance.isLoggedIn == true) {
				print ("Already logged in, just get friends");
				PlayFabManager.instance.GetMyFriends();
			}
			else {
				print ("Not logged into playfab yet, do that first");
				PlayFabManager.instance.Login(true, true, false);

			}
		}

		mainMenu.gameObject.SetActive(false);
	}

	/// <summary>
	/// Handles the ghostLoaded event. With a ghost, it opens the friend menu and scrolls it to the
	/// top. Otherwise it shows the error panel, whose HideError returns to the main menu.
	/// </summary>
	void OnGhostLoaded(PlayFabManager manager) {
		print ("OnGhostLoaded");

		loginMessage.text = "Ghost loaded? "+manager.hasGhost;

		if(manager.hasGhost == true) {
			playAFriendMenu.gameObject.SetActive(true);
			playAFriendMenu.scrollView.ResetPosition();

		}
		else {
			errorMessage.gameObject.SetActive(true);
			errorMessage.errorLabel.text = "NONE OF YOUR FRIENDS HAVE PLAYED THE GAME YET";
		}

	}

	/// <summary>
	/// The mode flags on RawForTheOceans are set before LaunchGame, because HideOceanIntro reads
	/// them later to decide whether to show the ghost.
	/// </summary>
	public void LaunchSinglePlayer () {
		RawForTheOceans.instance.isAlsator =false;
		RawForTheOceans.instance.isMultiPlayer =false;
		LaunchGame();
	}


	// base function for playing the game
	public void LaunchGame () {
		PlayDripSound();
		skipMenu.gameObject.SetActive(false);
		mainMenu.gameObject.SetActive(false);
		menuCamera.gameObject.SetActive(false);
		bubbleBlower.gameObject.SetActive(false);

		// if tutorial is completed, go straight to game
		if(tutorialStage == TutorialStage.Game){
			// The game camera, UI and restart are only touched on this branch, where the Game
			// scene is known to be loaded. The ghost is hidden here and re-shown per mode in
			// HideOceanIntro.
			Game.instance.gameCamera.gameObject.SetActive(true);
			Game.instance.RestartGame(); // fwd to gamestate
			UserInterface.instance.gameObject.SetActive(true);
			Game.instance.ghost.gameObject.SetActive(false);
			Game.instance.userInterface.HideGhost();
			ShowOceanIntro();
		}
		else if(hasSeenTutorial == true){
			ShowTutorialQuote();
		}
		else {
			// show a coment from a celeb and start the tutorial
			ShowTutorialQuote();
		}

	}

	/// <summary>
	/// Runs every frame. It completes the scene-load handshake, and while the stage is
	/// MoveInstruction it waits for both direction presses and more than four units on the player's
	/// tutorialTimer.
	/// </summary>
	void Update() {
		// Start buttons stay hidden until the scene exists, so pressing start cannot reach
		// Game.instance too early. Both are enabled because either the quote or the intro may be
		// showing.
		if(isGameLoaded == false && gameLoader != null) {
			if(gameLoader.isDone) {
				oceanIntro.startButton.gameObject.SetActive(true);
				tutorialQuote.startButton.gameObject.SetActive(true);
				isGameLoaded = true;
			}
		}

		// if waiting for player to start part one 
		if(Game.instance != null && tutorialStage == TutorialStage.MoveInstruction && Game.instance.player.hasPressedLeft == true && Game.instance.player.hasPressedRight == true && Game.instance.player.tutorialTimer > 4) {
			HideTutorialMoveInstruction();
		}


	}

	/// <summary>
	/// Invoked 1.5 seconds after the intro or the quote appears. It begins the scene load only
	/// while no Game instance exists, so later intros just rely on the already loaded scene.
	/// </summary>
	public void OceanShown() {
		// The intro is on screen

		// start loading asyncly
		if(Game.instance == null) {
			// Only the first intro or tutorial quote loads the scene. Later ones find Game.instance
			// and reuse it.
			gameLoader = Application.LoadLevelAsync("Game");
		}

	}

	/// <summary>
	/// Runs from the intro's start button. It switches to game music, shows the ghost only for a
	/// ghost-based game, enables the move buttons, advances the game through NextOcean, reveals
	/// this ocean's sprite and plays the exit tweens.
	/// </summary>
	public void HideOceanIntro () {
		print ("HideOceanIntro");
		PlayDripSound();
		PlayGameMusic();

		// if doing a multiplayer/alsator game and that has been confirmed
		if(RawForTheOceans.instance.isAlsator || (RawForTheOceans.instance.isMultiPlayer && PlayFabManager.instance.hasGhost)) {
			Game.instance.ghost.gameObject.SetActive(true);
		}

		Game.instance.userInterface.leftButton.gameObject.SetActive(true);
		Game.instance.userInterface.rightButton.gameObject.SetActive(true);

		// unpause game
		Game.instance.NextOcean();
		// Indexes the intro's per-ocean sprites with the current ocean number, so the oceans list
		// needs one sprite per reachable ocean.
		oceanIntro.oceans[Game.instance.spawner.oceanNum].gameObject.SetActive(true);

		oceanIntro.startButton.isEnabled = false;
		oceanIntro.title.GetComponent<TweenAlpha>().PlayReverse();
		oceanIntro.title.GetComponent<TweenPosition>().PlayReverse();
		oceanIntro.badge.GetComponent<TweenAlpha>().PlayReverse();
		oceanIntro.badge.GetComponent<TweenPosition>().PlayReverse();
		oceanIntro.factoid.GetComponent<TweenAlpha>().PlayReverse();
		oceanIntro.factoid.GetComponent<TweenPosition>().PlayReverse();
		oceanIntro.startButton.GetComponent<TweenAlpha>().PlayReverse();
		oceanIntro.startButton.GetComponent<TweenPosition>().PlayReverse();

		// These are scheduled in time order HideMap at 1.1, IntroHidden at 1.6 and HideMapBG at
		// 1.8 seconds. DisableMap follows two seconds after HideMap, at 3.1 seconds, so the panel
		// turns off after play has resumed.
		Invoke ("HideMapBG", 1.8f);
		Invoke ("HideMap", 1.1f);
		Invoke ("IntroHidden", 1.6f);


	}

	/// <summary>
	/// Play resumes and the pause button is enabled only now, after the intro tweens have mostly
	/// finished, so the player cannot pause during the intro.
	/// </summary>
	void IntroHidden() {
		persistantMenu.pauseButton.isEnabled = true;
		Game.instance.UnpauseGame();

	}
	void HideMapBG() {
		// Workaround to stop unwanted clicking
		oceanIntro.isShowBackground=false;
	}

	/// <summary>
	/// Fades the map out and disables the whole intro panel two seconds later, giving the reverse
	/// tween time to finish.
	/// </summary>
	void HideMap () {
		oceanIntro.map.GetComponent<TweenAlpha>().PlayReverse();
		Invoke ("DisableMap", 2);
	}

	void DisableMap () {
		oceanIntro.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called from a friend row after its ghost data has been copied. The friend menu is closed
	/// before the game launches.
	/// </summary>
	public void LaunchMultiPlayer () {
		RawForTheOceans.instance.isMultiPlayer =true;
		RawForTheOceans.instance.isAlsator =false;
		playAFriendMenu.gameObject.SetActive(false);
		LaunchGame ();
	}

	/// <summary>
	/// In fake mode, and when Facebook is already logged in, the friend list opens directly.
	/// Otherwise both flow flags are cleared so the login callback routes to ShowPlayAFriend.
	/// </summary>
	public void ConnectToFacebook () {
		if(isFakeFriends == true) {
			ShowPlayAFriend ();
		}
		else {
			print ("fish1");
			if(FacebookManager.instance.isLoggedIn == true) {
				print ("fish2");
				ShowPlayAFriend();
			}
			else {
				loginMessage.text = "Connecting to facebook";
				isConnectingToFacebookForShare = false;
				isConnectingToFacebookToPostScore = false;
				FacebookManager.instance.Login(false);
				mainMenu.gameObject.SetActive(false);
				skipMenu.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The share flag makes OnConnectedToFacebook continue with OnConnectedToFacebookForShare once
	/// publish permission has been granted.
	/// </summary>
	public void ConnectToFacebookForShare() {
		print ("ConnectToFacebookForShare");
		isConnectingToFacebookForShare = true;
		isConnectingToFacebookToPostScore = false;
		FacebookManager.instance.AddPublishPermission();
	}

	public void EnableShareButton() {
		gameOver.shareButton.isEnabled = true;
	}

	public void DisableShareButton() {
		gameOver.shareButton.isEnabled = false;
	}

	/// <summary>
	/// Dispatches a finished Facebook login by flag. Share takes priority, then score posting,
	/// which logs into PlayFab, then the default friend-list path.
	/// </summary>
	void OnConnectedToFacebook(FacebookManager manager) {
		loginMessage.text = "Yay, succesfully connected to facebook";
		if(isConnectingToFacebookForShare) {
			OnConnectedToFacebookForShare (manager);
		}
		else if(isConnectingToFacebookToPostScore) {

			PlayFabManager.instance.Login(true, false, true);
		}
		else {
			ShowPlayAFriend();
		}

	}

	void OnLateConnectedToFacebook() {
	}

	void OnConnectedToFacebookForShare(FacebookManager manager) {
		gameOver.gameObject.SetActive(true);


		PlayFabManager.instance.Login(true, false, false);
	}

	/// <summary>
	/// Runs the pending share only once and clears the flag afterward, so a later score save does
	/// not send another image.
	/// </summary>
	public void GenerateImageAfterScoreSaved() {
		if(waitingToGenerateImage == true) {
			GetCustomImage();
			waitingToGenerateImage = false;
		}
	}

	/// <summary>
	/// Fills the game-over screen. It sets the score, shows one badge per ocean reached, slides the
	/// badge row left, sets the per-ocean message and replays all entrance tweens.
	/// </summary>
	public void ShowGameOver () {
		isGameOver = true;
		persistantMenu.pauseButton.isEnabled = false;

		gameOver.gameObject.SetActive (true);


		gameOver.scoreDisplay.text = Game.instance.player.score.ToString();

		// Exactly five badges are handled. Badge i is shown when i is at most oceanNum, so
		// oceanNum 2 shows badges 0 to 2 and hides 3 and 4.
		for(int i=0;i<5;i++) {
			if(i <= Game.instance.spawner.oceanNum) {
				gameOver.badges[i].gameObject.SetActive(true);
			}
			else {
				gameOver.badges[i].gameObject.SetActive(false);
			}
		}
		// The offset is capped at 4 to match the five badges. Each ocean shifts the row 150 units
		// left, so oceanNum 2 gives x of -300 and any value of 4 or more gives -600.
		int badgeOffset = Game.instance.spawner.oceanNum;
		if(badgeOffset > 4){
			badgeOffset = 4;
		}
		gameOver.badgeContainer.transform.localPosition = new Vector3(badgeOffset*-150, gameOver.badgeContainer.transform.localPosition.y, gameOver.badgeContainer.transform.localPosition.z);

		gameOver.message.text = oceanMessages[Game.instance.spawner.oceanNum];

		gameOver.message.GetComponent<TweenAlpha>().ResetToBeginning();
		gameOver.message.GetComponent<TweenAlpha>().PlayForward();
		gameOver.message.GetComponent<TweenPosition>().ResetToBeginning();
		gameOver.message.GetComponent<TweenPosition>().PlayForward();

		gameOver.scoreDisplay.GetComponent<TweenAlpha>().ResetToBeginning();
		gameOver.scoreDisplay.GetComponent<TweenAlpha>().PlayForward();
		gameOver.scoreDisplay.GetComponent<TweenPosition>().ResetToBeginning();
		gameOver.scoreDisplay.GetComponent<TweenPosition>().PlayForward();

		gameOver.badgeContainer.GetComponent<TweenScale>().ResetToBeginning();
		gameOver.badgeContainer.GetComponent<TweenScale>().PlayForward();

		gameOver.title.GetComponent<TweenAlpha>().ResetToBeginning();
		gameOver.title.GetComponent<TweenAlpha>().PlayForward();
		gameOver.title.GetComponent<TweenPosition>().ResetToBeginning();
		gameOver.title.GetComponent<TweenPosition>().PlayForward();

		gameOver.mainMenuButton.GetComponent<TweenAlpha>().ResetToBeginning();
		gameOver.mainMenuButton.GetComponent<TweenAlpha>().PlayForward();
		gameOver.mainMenuButton.GetComponent<TweenPosition>().ResetToBeginning();
		gameOver.mainMenuButton.GetComponent<TweenPosition>().PlayForward();

		gameOver.replayButton.GetComponent<TweenAlpha>().ResetToBeginning();
		gameOver.replayButton.GetComponent<TweenAlpha>().PlayForward();
		gameOver.replayButton.GetComponent<TweenPosition>().ResetToBeginning();
		gameOver.replayButton.GetComponent<TweenPosition>().PlayForward();

		gameOver.shareButton.GetComponent<TweenAlpha>().ResetToBeginning();
		gameOver.shareButton.GetComponent<TweenAlpha>().PlayForward();
		gameOver.shareButton.GetComponent<TweenPosition>().ResetToBeginning();
		gameOver.shareButton.GetComponent<TweenPosition>().PlayForward();
	}

	/// <summary>
	/// Clears the game-over state and replays from a fresh game, always going through an ocean
	/// intro.
	/// </summary>
	public void PlayAgain () {
		isGameOver = false;
		scoredPosted.gameObject.SetActive (false);
		gameOver.gameObject.SetActive (false);
		Game.instance.RestartGame();
		ShowOceanIntro();
	}

	/// <summary>
	/// Toggles pause. The pause menu's visibility follows the game's isPaused flag, so one button
	/// both opens and closes it.
	/// </summary>
	public void PauseGame () {
		PlayDripSound();

		// unpause
		if(Game.instance.isPaused == true) {
			Game.instance.UnpauseGame();
			pauseMenu.gameObject.SetActive(false);
		}
		// pause 
		else {
			Game.instance.PauseGame();
			pauseMenu.gameObject.SetActive(true);
		}

	}

	public void MuteGame () {

	}

	/// <summary>
	/// Hides the pause menu and unpauses before restarting, so the restarted game does not begin
	/// paused.
	/// </summary>
	public void RestartGame () {
		pauseMenu.gameObject.SetActive (false);
		Game.instance.UnpauseGame();
		Game.instance.RestartGame();
	}

	/// <summary>
	/// Returns from play to the menus. It swaps back to the menu camera, hides the game UI, the
	/// game-over, score and pause panels, and replays the main menu entrance.
	/// </summary>
	public void BackToMainMenu () {
		isGameOver = false;
		gameOver.gameObject.SetActive(false);
		UserInterface.instance.gameObject.SetActive(false);
		menuCamera.gameObject.SetActive(true);
		Game.instance.gameCamera.gameObject.SetActive(false);
		bubbleBlower.gameObject.SetActive(true);
		scoredPosted.gameObject.SetActive (false);
		pauseMenu.gameObject.SetActive(false);

		mainMenu.gameObject.SetActive(true);

		AnimateMainMenu();

	}

	public void PlayAlsator () {
		RawForTheOceans.instance.isAlsator = true;
		RawForTheOceans.instance.isMultiPlayer = false;
		LaunchGame ();
	}

	public void ShowHowRawWorks () {
		mainMenu.gameObject.SetActive(false);
		howRawWorks.gameObject.SetActive(true);
		PlayDripSound();
	}

	public void FindOutMore () {
		PlayDripSound();
		Application.OpenURL("http://rawfortheoceans.example/");
	}

	public void WatchVideo () {

	}

	public void HideHowRawWorks () {
		howRawWorks.gameObject.SetActive(false);

		mainMenu.gameObject.SetActive(true);
		AnimateMainMenu();
	}

	public void HidePlayAFriend () {
		playAFriendMenu.gameObject.SetActive(false);
		mainMenu.gameObject.SetActive(true);
		AnimateMainMenu();

	}

	public void HideError () {
		errorMessage.gameObject.SetActive (false);
		mainMenu.gameObject.SetActive (true);
	}

	public void ShowScorePosted () {
		PlayDripSound();
		gameOver.gameObject.SetActive (false);
		PlayAgain();
	}

	/// <summary>
	/// Each tap plays the drip sound. While a share is pending, further taps are ignored. If
	/// Facebook is logged in, the image is requested now; otherwise the request waits on the flag
	/// and the share login starts.
	/// </summary>
	public void ShareImage() {
		PlayDripSound();
		// Waiting stays set until SendImage finishes, or until DialogFailed or LoginFailed reset
		// it.
		if(menuState == MenuState.Waiting) {
			return;
		}
		else {
			menuState = MenuState.Waiting;
		}
		if(FacebookManager.instance.isLoggedIn == true) {
			GetCustomImage();
		}
		else {
			waitingToGenerateImage = true;
			ConnectToFacebookForShare();
		}
	}

	/// <summary>
	/// The connecting message replaces the game-over panel while the request runs. The coroutine is
	/// started by name, so renaming SendImage breaks it.
	/// </summary>
	void GetCustomImage () {
		print ("Ok, going to SHARE IMAGE...");
		connectingMessage.SetActive (true);
		gameOver.gameObject.SetActive (false);
		StartCoroutine ("SendImage");
	}

	/// <summary>
	/// Posts the score and ocean number as form fields and waits for the reply. Afterward, the
	/// game-over panel and Normal state are restored on both success and error. Only on success is
	/// the JSON parsed into thumbnailData and the Facebook share started.
	/// </summary>
	IEnumerator SendImage () {
		print ("started co-routine");
		WWWForm imageForm = new WWWForm();
		imageForm.AddField("score", Game.instance.player.score.ToString());
		imageForm.AddField("ocean", Game.instance.spawner.oceanNum.ToString());
		WWW imageRequest = new WWW("https://share-api.example/api/v1/share/", imageForm);
		yield return imageRequest;

		connectingMessage.SetActive (false);
		gameOver.gameObject.SetActive(true);
		menuState = MenuState.Normal;

		// A non-empty error string means the request failed. Then only a message is printed, and
		// neither thumbnailData nor the share is touched.
		if(string.IsNullOrEmpty(imageRequest.error) == false) {
			print ("Error downloading: " + imageRequest.error);
		}
		else {
			print ("got something! " + imageRequest);
			Debug.Log ("so: " + imageRequest.text);
			thumbnailData = JsonConvert.DeserializeObject<ThumbnailData>(imageRequest.text);
			print ("deets:"+thumbnailData.thumbnail + " and " + thumbnailData.url);
			FacebookManager.instance.ShareImage();
		}

	}

	public void DialogFailed () {
		menuState = MenuState.Normal;
	}

	/// <summary>
	/// On the game-over screen, a failed login only releases the share lock. Elsewhere, it brings
	/// the main menu back, which the login paths had hidden.
	/// </summary>
	public void LoginFailed () {
		if(isGameOver == true) {
			menuState = MenuState.Normal;
		}
		else {
			mainMenu.gameObject.SetActive(true);
		}
	}


	public void ClearFriendList() {

	}

	/// <summary>
	/// Adds one row under the scroll view. Each row sits 150 units below the previous one, so with
	/// three rows already listed the new one goes to y of -450. The row keeps its GhostData and
	/// reports presses to OnFriendPressed.
	/// </summary>
	public void AddFriendToList(GhostData ghostData) {

		print ("AddFriendToList "+ ghostData);

		GameObject newListItem = NGUITools.AddChild (playAFriendMenu.scrollView.gameObject, friendListItemPrefab.gameObject);
		FriendListItem listItem = newListItem.GetComponent<FriendListItem>();
		// The row's position comes from the list count before this row is added, so the first row
		// lands at zero.
		listItem.transform.localPosition = new Vector3(0, friendListItems.Count * -150, 0);
		listItem.transform.localScale = new Vector3(1,1,1);
		listItem.nameLabel.text = ghostData.userName;
		listItem.scoreLabel.text = ghostData.score.ToString();

		listItem.ghostData = ghostData;
		listItem.pressed += OnFriendPressed;
		friendListItems.Add(listItem);

	}

	/// <summary>
	/// Copies the chosen friend's recorded positions, bottles and hits into PlayFabManager before
	/// launching, so the multiplayer game reads this friend's run.
	/// </summary>
	void OnFriendPressed(FriendListItem listItem) {
		print ("OnFriendPressed "+listItem.ghostData.userName +" / " + listItem.ghostData.ghostPositions);
		PlayFabManager.instance.ghostPositions = listItem.ghostData.ghostPositions;
		PlayFabManager.instance.ghostCollectedBottles = listItem.ghostData.collectedBottles;
		PlayFabManager.instance.ghostHitEnemies = listItem.ghostData.hitEnemies;
		LaunchMultiPlayer();

	}
}
