/*
 * Replays a recorded run as a translucent octopus that follows stored x positions for the current
 * ocean. FixedUpdate advances a timer, finds the pair of stored points around it, places the ghost
 * between them, then tilts it toward its motion, bobs it vertically and flashes it while hurt.
 * Update pauses or resumes the sprite animation with the game's pause state. Touching a Bottle or
 * Enemy reports to Game, and RestartGame puts the ghost back at the player with a fresh timer.
 * ghostPositions must be filled, with an entry for each ocean index, before FixedUpdate runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostOctopus : MonoBehaviour {

	public float movementSpeed;
	public float speed;
	public MovementDirection movementDirection;
	public float minX;
	public float maxX;
	public int score;
	public int bestScore;
	public int lives;
	public Game game;
	/// <summary>
	/// Set by Hurt; FixedUpdate flashes the sprite while this is true and clears it after two
	/// seconds.
	/// </summary>
	public bool isHurt = false;
	public float hurtTimer = 0;
	public List<List<int>> ghostPositions;
	public float timer = 0;
	public bool isDead = false;
	public bool isGameOver = false;
	public bool isPaused = false;
	public float targetY;
	public float bobTimer;
	public float baseY;

	/// <summary>
	/// Sprite alpha for the normal look and for the faint half of each hurt flash.
	/// </summary>
	private float normalTransparency = 0.5f;
	private float hurtTransparency = 0.2f;

	public enum MovementDirection
	{
		Stationary,
		Left,
		Right
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The isPaused flag makes Pause and Resume run once per change of state instead of every
		// frame.
		if (Game.instance.isGameOver || Game.instance.isPaused)
		{
			if (!isPaused && GetComponent<tk2dSpriteAnimator>() != null)
			{
				GetComponent<tk2dSpriteAnimator>().Pause();
			}
			isPaused = true;
			return;
		}
		else
		{
			if (isPaused && GetComponent<tk2dSpriteAnimator>() != null)
			{
				GetComponent<tk2dSpriteAnimator>().Resume();
			}
			isPaused = false;
		}
	}

	/// <summary>
	/// Used only to log when the timer enters a new segment.
	/// </summary>
	private int oldGhostIndex = 0;
	void FixedUpdate () {
		if (Game.instance.isGameOver || Game.instance.isPaused)
		{
			return;
		}

		if (isDead)
		{
			// A dead ghost drifts down at the ocean's scroll speed each step, while its x still
			// follows the recording.
			transform.position -= new Vector3(0, Game.instance.spawner.currentOcean.scrollSpeed * Time.deltaTime, 0);
		}

		Vector3 oldGhostPosition = transform.position;
		timer += Time.deltaTime;

		// Each stored point covers one GhostInterval. If the interval were 0.5 and timer 1.3,
		// segmentNum would be 2.
		int segmentNum = Mathf.FloorToInt(timer / Game.GhostInterval);
		if (segmentNum != oldGhostIndex)
		{
			print (timer + " READ GHOST " + segmentNum);
			oldGhostIndex = segmentNum;
		}

		// Only go until 1 point left because I'm reading two points' data at the same time
		if (segmentNum > ghostPositions[Game.instance.spawner.oceanNum].Count - 2)
		{
			return;
		}

		int leftPointX = ghostPositions[Game.instance.spawner.oceanNum][segmentNum];
		int rightPointX = ghostPositions[Game.instance.spawner.oceanNum][segmentNum + 1];

		// Fraction of the way through the segment, from 0 up to 1. Dividing by GhostPrecision
		// turns the stored integers into world x.
		float segmentTime = (timer - segmentNum * Game.GhostInterval) / Game.GhostInterval;
		float newGhostX = leftPointX / Game.GhostPrecision;

		bool isPoint = false;
		// Linear interpolation: with points 100 and 200 and a fraction of 0.25, x becomes (100 +
		// 25) / GhostPrecision.
		float difference = (rightPointX - leftPointX) * segmentTime / Game.GhostPrecision;

		if (isPoint)
		{
			transform.position = new Vector3(Mathf.Lerp (transform.position.x, rightPointX / Game.GhostPrecision, Time.deltaTime * 5), transform.position.y, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(newGhostX + difference, transform.position.y, transform.position.z);
		}

		// Movement over this step alone; less than 0.05 units counts as standing still.
		float velX = transform.position.x - oldGhostPosition.x;
		const float MovingThreshold = 0.05f;
		if (Mathf.Abs(velX) < MovingThreshold)
		{
			movementDirection = MovementDirection.Stationary;
		}
		else if (velX < 0)
		{
			movementDirection = MovementDirection.Left;
		}
		else
		{
			movementDirection = MovementDirection.Right;
		}

		// Tilt 20 degrees toward the direction of travel; LerpAngle eases there and handles the
		// wrap between 0 and 360.
		float targetAngle = 0;
		if (movementDirection == MovementDirection.Left)
		{
			targetAngle = 20;
		}
		else if (movementDirection == MovementDirection.Right)
		{
			targetAngle = -20;
		}
		
		float newAngle = Mathf.LerpAngle(transform.eulerAngles.z, targetAngle, Time.deltaTime * 7);
		transform.eulerAngles = new Vector3(0, 0, newAngle);

		/// BOBBING
		// Make the player bob up and down
		baseY = Mathf.Lerp(baseY, targetY, Time.deltaTime * 0.5f);
		bobTimer += Time.deltaTime;
		
		float totalTime = 1.233333f; // one song octopus animation
		// Subtracts whole periods, at most ten, to keep bobTimer inside one cycle.
		for (int o = 0; o < 10; ++o) {
			if (bobTimer > totalTime) {
				bobTimer -= totalTime;
			}
		}
		
		float percentDone = bobTimer / totalTime;
		// One full sine wave per 1.233333 s, with an amplitude of 0.25 units.
		float bobUp = Mathf.Sin(percentDone * Mathf.PI * 2) * (0.5f / 2);
		transform.position = new Vector3(transform.position.x, baseY + bobUp, transform.position.z);

		if (isHurt)
		{
			hurtTimer += Time.deltaTime;

			const float FlashInterval = 0.2f;
			// Alternates every 0.2 s: from 0 to 0.2 s faint, from 0.2 to 0.4 s normal, and so on.
			bool flashPeriod = (Mathf.Floor(hurtTimer / FlashInterval) % 2) == 0;
			if (flashPeriod)
			{
				GetComponent<tk2dSprite>().color = new Color(1, 1, 1, hurtTransparency);
			}
			else
			{
				GetComponent<tk2dSprite>().color = new Color(1, 1, 1, normalTransparency);
			}

			if (hurtTimer > 2)
			{
				GetComponent<tk2dSprite>().color = new Color(1, 1, 1, normalTransparency);
				isHurt = false;
				hurtTimer = 0;
			}
		}
	}

	public void GameOver()
	{
		isGameOver = true;
	}

	/// <summary>
	/// Every call costs a life; at zero or fewer the ghost is marked dead and starts sinking.
	/// </summary>
	public void Hurt()
	{
		isHurt = true;
		lives--;

		if (lives <= 0)
		{
			isDead = true;
		}
	}

	public void PauseGame()
	{
	}

	public void UnpauseGame()
	{
	}

	/// <summary>
	/// Collisions are sent to Game by tag; other tags are ignored.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Bottle")
		{
			Game.instance.GhostCheckBottle(other.gameObject.GetComponent<Bottle>());
		}
		else if (other.gameObject.tag == "Enemy")
		{
			Game.instance.GhostCheckEnemy(other.gameObject.GetComponent<Enemy>());
		}
	}

	/// <summary>
	/// Resetting timer restarts the replay from the first stored point.
	/// </summary>
	public void RestartGame()
	{
		transform.position = Game.instance.player.transform.position;
		GetComponent<tk2dSprite>().color = new Color(1, 1, 1, normalTransparency);
		lives = 3;
		score = 0;
		timer = 0;
		isDead = false;
		isGameOver = false;
		isHurt = false;
	}
}
