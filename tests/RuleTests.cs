/*
 * Exercises the game rules through the static Play helpers (Bare, Open, Place, Guards, Frames) and
 * Host commands, checking guard routes, house layout, item placement, sight cones, danger-tile
 * visibility, energy limits, and the game-over and ad flows. Private board methods are reached by
 * reflection through Call. Tests write static state on GameManagerScript, PlayerPrefs and
 * Chartboost, and the ad tests switch serving off again at the end.
 */
using System;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules that play rests on.</summary>
public class RuleTests
{
    /// <summary>
    /// Finds a non-public instance method by name on the runtime type and invokes it; a missing
    /// name makes GetMethod return null so Invoke throws, and same-named overloads make GetMethod
    /// throw.
    /// </summary>
    static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

    [Fact]
    public void PlansTakeAShortestRouteWithTiesUpRightDownLeft()
    {
        Bare("Game1", 1);
        EnemyScript guard = Place(Guards(false)[0], 5, 5, Up);
        var pathfinding = guard.GetComponent<PathfindingScript>();
        GameManagerScript.spotPosition = new Vector2(7, 7);
        pathfinding.PathToNinja();
        // From (5,5) to (7,7) takes four moves, and Up is expected before Right, showing the tie
        // order.
        Assert.Equal(new[] { Up, Up, Right, Right }, guard.path);
        // A wall straight above the guard at (5,6) forces a detour to (5,7): right, up twice, back
        // left, still four steps.
        Scenes.board.boardMap[5, 6] = "w";
        GameManagerScript.spotPosition = new Vector2(5, 7);
        pathfinding.PathToNinja();
        Assert.Equal(new[] { Right, Up, Up, Left }, guard.path);
        // Targeting the guard's own cell is expected to leave the previous path unchanged rather
        // than clear it.
        GameManagerScript.spotPosition = new Vector2(5, 5);
        pathfinding.PathToNinja();
        Assert.Equal(new[] { Right, Up, Up, Left }, guard.path);
    }

    [Fact]
    public void AHouseHasAPathRingOverGrassAWallRingWithDoorsOffTheCornersAndAFloor()
    {
        Bare("Game1");
        BoardGeneratorScript board = Scenes.board;
        // This 's' on the outer ring at (2,5) is expected to survive, while every other ring cell
        // becomes 'p'.
        board.boardMap[2, 5] = "s";
        // The bounds act as half-open: the outer ring is at 2 and 8, the wall ring at 3 and 7, and
        // the floor covers 4 to 6.
        Call(board, "PutHouseInPlace", 2, 9, 2, 9);
        int doors = 0;
        for (int x = 2; x < 9; x++)
            for (int y = 2; y < 9; y++)
            {
                string cell = board.boardMap[x, y];
                bool walkable = board.walkable.Contains(new Vector2(x, y));
                if (x == 2 || x == 8 || y == 2 || y == 8)
                    Assert.Equal(x == 2 && y == 5 ? "s" : "p", cell);
                else if ((x == 3 || x == 7) && (y == 3 || y == 7))
                    Assert.Equal("w", cell);
                else if (x == 3 || x == 7 || y == 3 || y == 7)
                {
                    // Non-corner wall-ring cells are walls or 'f' doors, and even door cells are
                    // expected to stay off the walkable list.
                    Assert.Contains(cell, new[] { "w", "f" });
                    doors += cell == "f" ? 1 : 0;
                    Assert.False(walkable);
                }
                else
                    Assert.True(cell == "f" && walkable);
            }
        // At least one door and fewer than maxWayOuts.
        Assert.InRange(doors, 1, board.maxWayOuts - 1);
        // The span 12 to 15 leaves only a 2x2 interior at 13 and 14, which is all wall ring, so no
        // floor or door fits.
        Call(board, "PutHouseInPlace", 12, 16, 12, 16);
        for (int x = 13; x < 15; x++)
            for (int y = 13; y < 15; y++)
                Assert.Equal("w", board.boardMap[x, y]);
    }

    [Fact]
    public void ItemsStayOutOfTheWayAndOffTheWalkableCells()
    {
        Open("Game1");
        BoardGeneratorScript board = Scenes.board;
        for (int x = 0; x < board.boardWidth; x++)
            for (int y = 0; y < board.boardHeight; y++)
                if (board.boardMap[x, y] == "w" || board.boardMap[x, y] == "s")
                    Assert.DoesNotContain(new Vector2(x, y), board.walkable);
        Bare("Game1");
        // The private method is looked up by exactly this spelling.
        Func<int, int, bool> placeable = (x, y) => (bool)Call(Scenes.board, "IsPlacebael", new Vector2(x, y));
        // A cell on the left edge is expected to be rejected.
        Assert.False(placeable(0, 5));
        Assert.True(placeable(5, 5));
        // A wall diagonally next to (5,5) does not block it, but an 's' at the other diagonal
        // (6,6) does.
        Scenes.board.boardMap[4, 4] = "w";
        Assert.True(placeable(5, 5));
        Scenes.board.boardMap[6, 6] = "s";
        Assert.False(placeable(5, 5));
    }

    [Fact]
    public void SightConesTurnWithTheGuard()
    {
        Bare("Game1", 1);
        SightScript samurai = Guards(false)[0].GetComponent<SightScript>(), shogun = Guards(true)[0].GetComponent<SightScript>();
        // Tiles are compared by local x,y. The samurai sees one cell ahead and three across two
        // ahead, rotated with each facing.
        AssertCone("-1,2 0,1 0,2 1,2", samurai, Up);
        AssertCone("2,1 1,0 2,0 2,-1", samurai, Right);
        AssertCone("1,-2 0,-1 0,-2 -1,-2", samurai, Down);
        AssertCone("-2,-1 -1,0 -2,0 -2,1", samurai, Left);
        // After facing Left, only the left arrow is active.
        Assert.True(samurai.leftArrow.activeSelf && !samurai.rightArrow.activeSelf);
        // The shogun covers all eight neighbours except the one behind: Up drops 0,-1 and Down
        // drops 0,1.
        AssertCone("-1,-1 -1,0 -1,1 0,1 1,-1 1,0 1,1", shogun, Up);
        AssertCone("-1,-1 -1,0 -1,1 0,-1 1,-1 1,0 1,1", shogun, Down);
    }

    static void AssertCone(string cells, SightScript sight, Vector2 facing)
    {
        sight.LookDirection(facing);
        var tiles = sight.transform.Cast<Transform>().Where(t => t.GetComponent<DangerTileScript>() != null);
        // Both sides are sorted ordinally so the cones compare as sets, whatever order the
        // children are in.
        Assert.Equal(cells.Split(' ').OrderBy(c => c, StringComparer.Ordinal),
            tiles.Select(t => t.localPosition.x + "," + t.localPosition.y).OrderBy(c => c, StringComparer.Ordinal));
    }

    [Fact]
    public void DangerTilesHideBehindWallsOffTheBoardAndOnAStealthyHero()
    {
        Bare("Game1", 2);
        UnityEngine.Object.Instantiate(Scenes.board.wall[0], new Vector3(5, 6, 0), Quaternion.identity);
        // One guard faces a wall instantiated at (5,6); the other stands at x=0 facing left, off
        // the board.
        EnemyScript walled = Place(Guards(false)[0], 5, 5, Up, Up), edge = Place(Guards(false)[1], 0, 10, Left, Left);
        Host.Do("meditate");
        Assert.Equal(0, Visible(walled) + Visible(edge));
        Place(walled, 10, 10, Up);
        // The hero stands two cells above the guard at (10,10), inside the 0,2 cell of its cone.
        Scenes.hero.transform.position = new Vector3(10, 12, -1);
        Host.Do("stealth");
        Host.Do("meditate");
        // Three of the four tiles show, the one under the stealthed hero hidden, and the hero is
        // not spotted.
        Assert.Equal(3, Visible(walled));
        Assert.Equal(0, GameManagerScript.spotCounter);
    }

    static int Visible(EnemyScript guard) =>
        guard.transform.Cast<Transform>().Count(t => t.GetComponent<DangerTileScript>() != null && t.GetComponent<MeshRenderer>().enabled);

    [Fact]
    public void EnergyIsNotTakenAtZeroNorGivenAtFifteenButOneGainMayPassIt()
    {
        Bare("Game1");
        // Deducting at zero leaves zero, adding at 15 adds nothing, but 14 plus 5 reaches 19, so
        // the cap is checked only before adding.
        GameManagerScript.energy = 0;
        GameManagerScript.DeductEnergy(5);
        Assert.Equal(0, GameManagerScript.energy);
        GameManagerScript.energy = 15;
        GameManagerScript.AddEnergy(1);
        Assert.Equal(15, GameManagerScript.energy);
        GameManagerScript.energy = 14;
        GameManagerScript.AddEnergy(5);
        Assert.Equal(19, GameManagerScript.energy);
    }

    [Fact]
    public void SpeedSwitchedOffBetweenItsTwoStepsIsStillCharged()
    {
        Bare("Game1");
        Host.Do("speed");
        Host.Do("up");
        Host.Do("speed");
        Host.Do("up");
        // Speed is toggled off before the second step, yet the test expects that step still
        // charged, leaving 10.
        Assert.Equal(10, GameManagerScript.energy);
    }

    [Fact]
    public void TheGameOverPanelAsksForARatingOnEveryTenthUnratedPlay()
    {
        // With 10 plays recorded, an unrated player is sent to RateUs and a rated one to EndGame.
        foreach (var (rated, next) in new[] { (0, "RateUs"), (1, "EndGame") })
        {
            Bare("Game1");
            PlayerPrefs.SetInt("GamePlayed", 10);
            PlayerPrefs.SetInt("Rated", rated);
            Scenes.gameOver.SetActive(true);
            Frames(0.1f);
            Assert.Equal(next, Engine.sceneName);
        }
    }

    [Fact]
    public void WithAVideoCachedTheGameOverPanelSwitchesItselfOff()
    {
        Bare("Game1");
        // With an ad cached, the panel deactivates itself and the scene stays Game1.
        Chartboost.ServeAds(true);
        Scenes.gameOver.SetActive(true);
        Frames(0.1f);
        Assert.False(Scenes.gameOver.activeSelf);
        Assert.Equal("Game1", Engine.sceneName);
        // Restores the no-ad state for later tests.
        Chartboost.ServeAds(false);
    }

    [Fact]
    public void AServedStartUpAdIsShownAndTheGameMovesOnWhenItIsDismissed()
    {
        Open("Tutorial");
        PlayerPrefs.SetInt("GamePlayed", 1);
        Chartboost.ServeAds(true);
        // The test expects Preload to end in Game1 with the startup interstitial no longer cached.
        Host.Open("Preload");
        Assert.Equal("Game1", Engine.sceneName);
        Assert.False(Chartboost.hasInterstitial(CBLocation.Startup));
        Chartboost.ServeAds(false);
    }
}
