/*
 * Opens scenes the way the host does and then drives them. Open clears the prefs, turns ads off,
 * seeds the random generator and installs a one-shot Scenes.beforeStart hook for test setup. It
 * records every printed screen with its Time.time and then calls Host.Open. Bare builds on Open to
 * empty the board, and the other helpers step frames and list, place and locate guards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens scenes as the host does and plays them with its buttons.</summary>
public static class Play
{
    /// <summary>
    /// Filled in step with screens, one time per screen, and cleared on each Open.
    /// </summary>
    public static readonly List<string> screens = new List<string>();
    public static readonly List<float> times = new List<float>();
    public static readonly Vector2 Up = new Vector2(0, 1), Down = new Vector2(0, -1), Left = new Vector2(-1, 0), Right = new Vector2(1, 0);

    /// <summary>A mission on a bare board: no houses, items or samurai unless the test sets them.</summary>
    public static void Bare(string scene, int samurai = 0, Action<List<GameObject>> setup = null) => Open(scene, 1, roots =>
    {
        BoardGeneratorScript board = Find<BoardGeneratorScript>(roots);
        board.houseAmount = board.sakuras = board.tables = board.stones = 0;
        Find<GameManagerScript>(roots).countEnemiesOnStart = samurai;
        setup?.Invoke(roots);
    });

    public static void Open(string scene, int seed = 1, Action<List<GameObject>> setup = null)
    {
        PlayerPrefs.DeleteAll();
        Chartboost.ServeAds(false);
        UnityEngine.Random.InitState(seed);
        Scenes.beforeStart = roots =>
        {
            // The hook removes itself first, so scenes loaded later, such as Inhouse after
            // Preload, start without the setup.
            Scenes.beforeStart = null;
            setup?.Invoke(roots);
        };
        screens.Clear();
        times.Clear();
        Host.print = screen =>
        {
            screens.Add(screen);
            times.Add(Time.time);
        };
        Host.Open(scene);
    }

    /// <summary>
    /// First throws when no root carries a T.
    /// </summary>
    public static T Find<T>(List<GameObject> roots) => roots.Select(r => r.GetComponent<T>()).First(c => c != null);

    public static void Frames(float seconds)
    {
        // Runs one frame per Engine.step until the seconds are covered; Frames(0) runs none.
        for (float t = 0; t < seconds; t += Engine.step)
            Engine.Frame();
    }

    public static List<EnemyScript> Guards(bool shogun) => Engine.objects.Select(o => o.GetComponent<EnemyScript>())
        .Where(e => e != null && e.gameObject.activeInHierarchy && e.isShogun == shogun && e.tag == "Enemy").ToList();

    /// <summary>Puts a guard on a cell, facing a way, with the plan given.</summary>
    public static EnemyScript Place(EnemyScript guard, int x, int y, Vector2 facing, params Vector2[] path)
    {
        guard.transform.position = new Vector3(x, y, guard.transform.position.z);
        guard.GetComponent<SightScript>().LookDirection(facing);
        guard.path = path.ToList();
        return guard;
    }

    /// <summary>
    /// Math.Round sends a .5 midpoint to the even number, so 0.5 gives 0 and 1.5 gives 2.
    /// </summary>
    public static Vector2 Cell(Component c) => new Vector2((float)Math.Round(c.transform.position.x), (float)Math.Round(c.transform.position.y));
}
