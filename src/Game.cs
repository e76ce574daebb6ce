using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// The run in the Game scene: pausing, restarting, starting each ocean, game over, and the bottles
/// and enemies that the run meets, recorded for its ghost and replayed for a raced one.
/// </summary>
public class Game : MonoBehaviour
{
    public static Game instance;

    // Ghost positions are sampled every half second, as x in hundredths of a unit.
    public const float GhostInterval = 0.5f;
    public const float GhostPrecision = 100f;

    public Spawner spawner;
    public PlayerOctopus player;
    public GhostOctopus ghost;
    public Camera gameCamera;
    public UserInterface userInterface;
    public WorldMap worldMap;

    public bool isGameOver;
    public bool isPaused;
    public bool isTutorial = true;

    // The height the octopus starts each ocean at, below the screen, before it swims into place.
    float startY;

    // One flag per bottle and per enemy, in the order the run met them.
    List<bool> collectedBottles = new List<bool>();
    List<bool> hitEnemies = new List<bool>();
    List<bool> ghostBottles = new List<bool>();
    List<bool> ghostEnemies = new List<bool>();

    void Awake()
    {
        instance = this;
        startY = player.baseY;
    }

    public void PauseGame()
    {
        isPaused = true;
        player.PauseGame();
        ghost.PauseGame();
    }

    public void UnpauseGame()
    {
        isPaused = false;
        player.UnpauseGame();
        ghost.UnpauseGame();
    }

    public void BringOnOctopus()
    {
        player.isOnscreen = true;
    }

    public void RestartGame()
    {
        isGameOver = false;
        collectedBottles = new List<bool>();
        hitEnemies = new List<bool>();
        spawner.RestartGame();
        player.RestartGame();
        LoadGhostRun();
        ghost.RestartGame();
        userInterface.RestartGame();
        StartOcean();
    }

    /// <summary>
    /// The ghost races a friend's run, or Alsator's shipped one; with neither it has no positions.
    /// </summary>
    void LoadGhostRun()
    {
        List<List<int>> positions = null;
        ghostBottles = new List<bool>();
        ghostEnemies = new List<bool>();
        if (RawForTheOceans.instance.isAlsator)
        {
            string[] run = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Data", "AlsatorGhost.txt"));
            positions = GhostData.ParsePositions(run[0]);
            ghostBottles = GhostData.ParseBottles(run[1]);
            ghostEnemies = GhostData.ParseEnemies(run[2]);
        }
        else if (RawForTheOceans.instance.isMultiPlayer)
        {
            positions = PlayFabManager.instance.ghostPositions;
            ghostBottles = PlayFabManager.instance.ghostCollectedBottles ?? ghostBottles;
            ghostEnemies = PlayFabManager.instance.ghostHitEnemies ?? ghostEnemies;
        }
        ghost.ghostPositions = positions ?? Enumerable.Range(0, 5).Select(i => new List<int>()).ToList();
    }

    /// <summary>
    /// Called as the ocean intro closes: the spawner's current ocean begins, with the timers of the
    /// player and the ghost back at 0 and the map showing that ocean.
    /// </summary>
    public void NextOcean()
    {
        StartOcean();
        worldMap.ShowOcean(spawner.oceanNum);
    }

    void StartOcean()
    {
        spawner.StartOcean();
        player.timer = 0f;
        ghost.timer = 0f;
        player.baseY = startY;
        ghost.baseY = startY;
    }

    /// <summary>The spawner hands on each segment it brings in, so that its bottles and enemies get their place in the run.</summary>
    public void MeetSegment(LevelSegment segment)
    {
        foreach (Bottle bottle in segment.GetComponentsInChildren<Bottle>())
        {
            bottle.runIndex = collectedBottles.Count;
            collectedBottles.Add(false);
        }
        foreach (Enemy enemy in segment.GetComponentsInChildren<Enemy>())
        {
            enemy.runIndex = hitEnemies.Count;
            hitEnemies.Add(false);
        }
    }

    public void CollectBottle(Bottle bottle)
    {
        collectedBottles[bottle.runIndex] = true;
    }

    public void HitEnemy(Enemy enemy)
    {
        hitEnemies[enemy.runIndex] = true;
    }

    // The ghost scores a bottle that its run took, whether or not the player has taken it.
    public void GhostCheckBottle(Bottle bottle)
    {
        if (bottle.runIndex < ghostBottles.Count && ghostBottles[bottle.runIndex])
        {
            ghost.score += 10;
        }
    }

    public void GhostCheckEnemy(Enemy enemy)
    {
        if (enemy.runIndex < ghostEnemies.Count && ghostEnemies[enemy.runIndex])
        {
            ghost.Hurt();
        }
    }

    public void PlayHurtSound()
    {
        MasterAudio.PlaySound("hurt");
    }

    public void GameOver()
    {
        isGameOver = true;
        player.GameOver();
        ghost.GameOver();
        MenuSystem.instance.ShowGameOver();

        // The forms that GhostData parses: oceans joined by '|', each ocean's positions by ','.
        string positions = string.Join("|", player.ghostPositions.Select(ocean => string.Join(",", ocean)));
        PlayFabManager.instance.SubmitScore(player.score, positions, Flags(collectedBottles), Flags(hitEnemies));
    }

    static string Flags(List<bool> flags)
    {
        return string.Concat(flags.Select(flag => flag ? '1' : '0'));
    }
}
