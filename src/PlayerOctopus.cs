/*
 * Drives the player octopus: each frame it reads touch halves and the horizontal axis, picks a
 * movement direction, eases speed and tilt toward it, clamps x to minX..maxX, and sets y from
 * baseY plus a sine bob. Update also runs the hurt flash and scales and fades the on-screen left
 * and right buttons, and it pauses the sprite animator while the game is over or paused.
 * FixedUpdate records x samples into the per-ocean ghostPositions lists, lifts the octopus off
 * screen to end a level, and spawns bubbles. Trigger contacts with bottles and enemies change
 * score, lives and the bonus count, and RestartGame must run before FixedUpdate, which indexes
 * ghostPositions.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class PlayerOctopus : MonoBehaviour
{
    /// <summary>
    /// Direction chosen in Update from touch and keyboard input; it sets the speed target, the tilt
    /// and which on-screen button is enlarged.
    /// </summary>
    public enum MovementDirection
    {
        Stationary,
        Left,
        Right
    }

#region Public Variables

    /// <summary>
    /// movementSpeed is the target magnitude; speed is the current signed x velocity, eased toward
    /// -movementSpeed, +movementSpeed or 0.
    /// </summary>
    public float movementSpeed;
    public float speed;

    public bool isLeftPressed;
    public bool isRightPressed;
    public MovementDirection movementDirection;

    /// <summary>
    /// Hard limits for the x position; reaching either one also zeroes the tilt target.
    /// </summary>
    public float minX;
    public float maxX;

    public int score;
    public int bestScore;
    public int lives;

    public Game game;

    public float timer;
	
	public bool isHurt;
	public float hurtTimer;

    /// <summary>
    /// One list of rounded, scaled x samples per ocean, indexed by spawner.oceanNum; RestartGame
    /// creates five of them.
    /// </summary>
    public List<List<int>> ghostPositions;
    public bool isGameOver;
    /// <summary>
    /// Remembers whether the animator was paused last frame, so Pause and Resume are each called
    /// once per transition rather than every frame.
    /// </summary>
    bool isPaused;

    public Bubble bubblePrefab;

    public bool isOnscreen;
    public bool hasPressedLeft;
    public bool hasPressedRight;

    /// <summary>
    /// baseY eases toward targetY during the tutorial and game stages, and the bob offset is added
    /// to baseY to get the final y.
    /// </summary>
    public float targetY;
    public float tutorialTimer;

    /// <summary>
    /// Time within the current bob cycle, wrapped in Update.
    /// </summary>
    public float bobTimer;

    public float baseY;

    public PlusPointsBonus pointsBonusPrefab;
    public PlusPointsBonus timesTenBonusPrefab;
    /// <summary>
    /// Counts collected bottles and wraps at 10, spawning the times-ten bonus on each wrap.
    /// </summary>
    public int bonusCounter;
    #endregion

    void Awake()
    {
    }
#region MonoBehavior Methods
    void Update()
    {
        // While the game is over or paused, nothing else in Update runs; the animator is paused
        // only on the frame that paused state begins.
        if (Game.instance.isGameOver || Game.instance.isPaused)
        {
            if (!isPaused)
            {
                if (GetComponent<tk2dSpriteAnimator>() != null)
                {
                    GetComponent<tk2dSpriteAnimator>().Pause();
                }
            }
           
            isPaused = true;
            return;
        }
        else
        {
            if(isPaused)//resume
            {
                if (GetComponent<tk2dSpriteAnimator>() != null)
                {
                    GetComponent<tk2dSpriteAnimator>().Resume();
                }
            }
        }

        isPaused = false;

        // Each touch counts as left or right by which half of the screen width it lies in, so
        // several touches can set both flags.
        Touch[] touches = Input.touches;

        Vector3 p = transform.position;

        // Last frame's flags let the code tell a newly pressed side from one already held.
        bool prevLeftPressed = isLeftPressed;
        bool prevRightPressed = isRightPressed;

        isLeftPressed = false;
        isRightPressed = false;

        foreach (Touch t in touches)
        {
            if (t.position.x < Screen.width / 2f)
            {
                isLeftPressed = true;
            }
            else
            {
                isRightPressed = true;
                
            }
        }

        // When both sides are held, a side pressed this frame takes over and a side held since
        // before changes nothing; releasing one side switches to the other if still held, and
        // releasing both stops.
        if (movementDirection == MovementDirection.Stationary)
        {
            if (isLeftPressed)
            {
                movementDirection = MovementDirection.Left;
            }
            else if (isRightPressed)
            {
                movementDirection = MovementDirection.Right;                
            }
        }
        else if (movementDirection == MovementDirection.Left)
        {
            if (isLeftPressed)
            {
                if (isRightPressed)
                {
                    // Example: moving Left with left held, a new right touch arrives
                    // (prevRightPressed false), so direction flips to Right; next frame both are
                    // still held, and in the Right branch prevLeftPressed is true, so Right is
                    // kept.
                    if (!prevRightPressed)
                    {
                        movementDirection = MovementDirection.Right;
                        
                    }
                    else
                    {
                        movementDirection = MovementDirection.Left;                        
                    }
                }
                else
                {
                    movementDirection = MovementDirection.Left;
                }
            }
            else
            {
                if (isRightPressed)
                {
                    movementDirection = MovementDirection.Right;
                }
                else
                {
                    movementDirection = MovementDirection.Stationary;                    
                }
            }
        }
        else if (movementDirection == MovementDirection.Right)
        {
            if (isRightPressed)
            {
                if (isLeftPressed)
                {
                    if (!prevLeftPressed)
                    {
                        movementDirection = MovementDirection.Left;                        
                    }
                    else
                    {
                        movementDirection = MovementDirection.Right;                        
                    }
                }
                else
                {
                    movementDirection = MovementDirection.Right;
                }
            }
            else
            {
                if (isLeftPressed)
                {
                    movementDirection = MovementDirection.Left;
                }
                else
                {
                    movementDirection = MovementDirection.Stationary;                    
                }
            }
        }

        // Keyboard input beyond a 0.1 dead zone overrides whatever the touches chose this frame.
        float keyDir = Input.GetAxis("Horizontal");
        if (Mathf.Abs(keyDir) > 0.1f)
        {
            if (keyDir < 0)
            {
                movementDirection = MovementDirection.Left;
            }
            else
            {
                movementDirection = MovementDirection.Right;                
            }
        }

        float rot = 0f;
        if (movementDirection == MovementDirection.Left)
        {
            // The lerp factor Time.deltaTime * 10 closes about a sixth of the gap per frame at 60
            // fps, so speed ramps up and down smoothly instead of jumping.
            speed = Mathf.Lerp(speed, -movementSpeed, Time.deltaTime * 10f);
            rot = 20f;
        }
        else if (movementDirection == MovementDirection.Right)
        {
            speed = Mathf.Lerp(speed, movementSpeed, Time.deltaTime * 10f);
            rot = -20f;
        }
        else
        {
            speed = Mathf.Lerp(speed, 0f, Time.deltaTime * 10f);
        }

        p.x += speed * Time.deltaTime;
        // Clamping also clears the tilt, so the octopus levels out when pressed against an edge.
        if (p.x > maxX)
        {
            p.x = maxX;
            rot = 0f;
        }
        if (p.x < minX)
        {
            p.x = minX;
            rot = 0f;
        }

        // During the move instruction, baseY drifts toward targetY and the first Left and Right
        // movements are recorded; in the Finished stage or once the level is gone, baseY is left
        // to FixedUpdate, which raises it.
        if (isOnscreen && MenuSystem.instance.tutorialStage == MenuSystem.TutorialStage.MoveInstruction)
        {
            baseY = Mathf.Lerp(baseY, targetY, Time.deltaTime * 0.5f);
            tutorialTimer += Time.deltaTime;

            if (movementDirection == MovementDirection.Left)
            {
                hasPressedLeft = true;                
            }
            if (movementDirection == MovementDirection.Right)
            {
                hasPressedRight = true;                
            }
        }
        else if (MenuSystem.instance.tutorialStage == MenuSystem.TutorialStage.Finished || Game.instance.spawner.levelGone)
        {
            //Do nothing
        }
        else if (MenuSystem.instance.tutorialStage == MenuSystem.TutorialStage.Game)
        {
            baseY = Mathf.Lerp(baseY, targetY, Time.deltaTime * 0.5f);
        }

        bobTimer += Time.deltaTime;

        // One bob cycle lasts 3.7 / 3, about 1.233 seconds.
        float bobDur = 3.7f/3f;
        // Subtracts whole periods, up to ten, to keep bobTimer inside one cycle even after a long
        // frame.
        for (int i = 0; i < 10; ++i)
        {
            if (bobTimer > bobDur)
            {
                bobTimer -= bobDur;
            }
        }

        float bobTime = bobTimer / bobDur;
        // Example: bobTimer 0.308 gives bobTime 0.25, so sin(π/2) times 0.25 lifts the octopus
        // 0.25 above baseY; the offset ranges from -0.25 to 0.25.
        float bobOffsetY = Mathf.Sin(bobTime * Mathf.PI * 2f) * 0.25f;
        p.y = baseY + bobOffsetY;

        transform.position = p;

        // LerpAngle eases the z rotation toward the tilt target of +20, -20 or 0 by the shortest
        // way around.
        float newRotZ = Mathf.LerpAngle(transform.eulerAngles.z, rot, Time.deltaTime * 7f);

        transform.eulerAngles = new Vector3(0f, 0f, newRotZ);

		if(isHurt)
		{
			hurtTimer += Time.deltaTime;
            float interval = 0.2f;
            // The sprite alternates every 0.2 seconds: hurtTimer 0.3 gives floor 1, odd, so alpha
            // is 0.5; hurtTimer 0.45 gives floor 2, even, so it is opaque.
            bool isOpaque = Mathf.Floor(hurtTimer / interval) % 2 == 0f;
			if(isOpaque)
			{
				GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);				
			}
			else
			{
                GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.5f);				
			}
			
			// After 2 seconds the flash ends with full opacity; until then OnTriggerEnter2D
			// ignores further enemy hits.
			if(hurtTimer > 2f)
			{
                GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
				isHurt = false;
				hurtTimer = 0f;
			}
		}

        // The button for the current direction grows toward full size and the other shrinks toward
        // 0.6; when stationary both shrink.
        float smallScale = 0.6f;

        if (movementDirection == MovementDirection.Left)
        {
            UserInterface.instance.leftButton.transform.localScale = Vector3.Lerp(UserInterface.instance.leftButton.transform.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime * 2f);
            UserInterface.instance.rightButton.transform.localScale = Vector3.Lerp(UserInterface.instance.rightButton.transform.localScale, new Vector3(smallScale, smallScale, 1f), Time.deltaTime * 2f);           
        }
        else if (movementDirection == MovementDirection.Right)
        {
            UserInterface.instance.rightButton.transform.localScale = Vector3.Lerp(UserInterface.instance.rightButton.transform.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime * 2f);
            UserInterface.instance.leftButton.transform.localScale = Vector3.Lerp(UserInterface.instance.leftButton.transform.localScale, new Vector3(smallScale, smallScale, 1f), Time.deltaTime * 2f);           
        }
        else
        {
            UserInterface.instance.leftButton.transform.localScale = Vector3.Lerp(UserInterface.instance.leftButton.transform.localScale, new Vector3(smallScale, smallScale, 1f), Time.deltaTime * 2f);
            UserInterface.instance.rightButton.transform.localScale = Vector3.Lerp(UserInterface.instance.rightButton.transform.localScale, new Vector3(smallScale, smallScale, 1f), Time.deltaTime * 2f);
        }

        // Alpha follows the x scale, so a button at scale 0.6 is drawn at alpha 0.6.
        UserInterface.instance.leftButton.color = new Color(1f, 1f, 1f, UserInterface.instance.leftButton.transform.localScale.x);
        UserInterface.instance.rightButton.color = new Color(1f, 1f, 1f, UserInterface.instance.rightButton.transform.localScale.x);
    }
#endregion
    /// <summary>
    /// Skips all work while the game is over or paused, which also stops ghost sampling and bubble
    /// spawning.
    /// </summary>
    void FixedUpdate()
    {
        if (Game.instance.isGameOver || Game.instance.isPaused)
        {
            return;
        }

        timer += Time.deltaTime;

        if (MenuSystem.instance.tutorialStage == MenuSystem.TutorialStage.Game)
        {            
            // One sample per GhostInterval of elapsed timer: with n samples stored, the next is
            // added once timer passes n times the interval, and at most one is added per call.
            if (timer > ghostPositions[Game.instance.spawner.oceanNum].Count * Game.GhostInterval)
            {
                ghostPositions[Game.instance.spawner.oceanNum].Add(Mathf.RoundToInt(transform.position.x * Game.GhostPrecision));
            }
            
        }

        // Once the tutorial is finished or the level is gone, the octopus rises 4 units per
        // second.
        if (MenuSystem.instance.tutorialStage == MenuSystem.TutorialStage.Finished || Game.instance.spawner.levelGone)
        {
            baseY += Time.deltaTime * 4f;

            if (Game.instance.spawner.levelGone)
            {

                // When the rise passes y 4 at the end of a level, the level-done sound plays and
                // the menu moves to the next ocean.
                if (baseY > 4f)
                {
                    print("END OF LEVEL " + Game.instance.spawner.currentOcean + " " +  ghostPositions[Game.instance.spawner.oceanNum].Count + " positions recorded");

                    List<string> lst = new List<string>();
                    lst.Add("leveldone2");
                    int rnd = UnityEngine.Random.Range(0, lst.Count);
                    MasterAudio.PlaySound(lst[rnd]);

                    MenuSystem.instance.GotoNextOcean();  
                }         
            }
        }

        // Moving faster than 0.2 gives a 20 percent chance of a bubble per fixed step; otherwise
        // the chance is 2 percent.
        if (Mathf.Abs(speed) > 0.2f && Random.Range(0f, 1f) < 0.2f)
        {
            Bubble b = Instantiate(bubblePrefab);
            b.transform.position = transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0f, 1f), Random.Range(-1f, 1f));
        }
        else if (Random.Range(0f, 1f) < 0.02f)
        {
            Bubble b = Instantiate(bubblePrefab);
            b.transform.position = transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0f, 1f), Random.Range(-1f, 1f));            
        }
    }

    public void PauseGame()
    {
    }

    public void UnpauseGame()
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
    }

    /// <summary>
    /// Dispatches on the other collider's tag: "Bottle" adds score and "Enemy" costs a life.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.tag == "Bottle")
        {           
            Bottle collectedBottle = other.transform.gameObject.GetComponent<Bottle>();    
            // hasPlayerCollected stops one bottle from scoring twice when several trigger events
            // arrive.
            if(!collectedBottle.hasPlayerCollected)
            {
                score += 10;

                bonusCounter++;
                // Every tenth bottle resets the counter and shows the times-ten bonus at the
                // bottle's x, 2.8 above the octopus.
                if (bonusCounter == 10)
                {
                    bonusCounter = 0;
                    PlusPointsBonus bonus = Instantiate(timesTenBonusPrefab);
                    bonus.transform.position = new Vector3(collectedBottle.transform.position.x, transform.position.y + 2.8f, 0f);                    
                }

                game.CollectBottle(collectedBottle);
                collectedBottle.Collect();
                collectedBottle.hasPlayerCollected = true;

                if (score > bestScore)
                {
                    bestScore = score;
                }
            }            
        }
        else if (other.transform.tag == "Enemy")
        {
            
            Enemy enemy = other.transform.gameObject.GetComponent<Enemy>();
            // A life is lost only if this enemy has not hit before and the player is not inside
            // the 2-second hurt window.
            if (!enemy.hasHit && !isHurt)
            {
                lives--;
                isHurt = true;
                game.HitEnemy(enemy);
                enemy.hasHit = true;
            }

            // This check runs on every enemy contact, including ones that cost no life, so the
            // game-over or hurt sound plays on each of them.
            if (lives <= 0)
            {
                MasterAudio.PlaySound("gameover");
                game.GameOver();                    
            }
            else
            {
                game.PlayHurtSound();
            }
        }
    }

    public void GameOver()
    {
        isGameOver = true;
    }

    /// <summary>
    /// Resets the per-run state; bestScore is kept across restarts.
    /// </summary>
    public void RestartGame()
    {
		isHurt = false;
		GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);

        lives = 3;
        score = 0;
        timer = 0f;
        ghostPositions = new List<List<int>>();
        // Five lists are created, so spawner.oceanNum must stay within 0 to 4 when FixedUpdate
        // indexes ghostPositions.
        for(int i = 0; i < 5; ++i)
        {
            ghostPositions.Add(new List<int>());
        }
        
        isGameOver = false;
    }
}
