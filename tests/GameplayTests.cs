/*
 * Plays the game end to end through the Play helpers: each test opens a scene, either fully or
 * bare with a chosen number of samurai, drives it with Host button commands and Engine frames, and
 * checks the printed screens, cells, tags and GameManagerScript statics. The tests share static
 * state such as screens, PlayerPrefs and Engine objects, which is why Play turns off parallel runs
 * and every test begins with Open or Bare.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The game as a player meets it, played through the host's scenes and buttons.</summary>
public class GameplayTests
{
    [Fact]
    public void StartUpWaitsThenGoesToTheTutorialUntilAMissionWasPlayed()
    {
        // Open clears the prefs, so no mission counts as played, and the scene moves from Preload
        // through Inhouse to Tutorial with no input.
        Open("Preload");
        Assert.Equal(new[] { "== Preload ==", "== Inhouse ==", "== Tutorial ==" }, screens.Select(s => s.Trim()));
        // times holds Time.time for each printed screen, so this is the game time between the
        // Preload and Inhouse screens.
        Assert.InRange(times[1] - times[0], 3.5f, 3.6f);
        PlayerPrefs.SetInt("GamePlayed", 1);
        // Host.Open is called directly rather than Play.Open, so the prefs are not cleared and
        // GamePlayed stays 1.
        Host.Open("Preload");
        Assert.Equal("Game1", Engine.sceneName);
    }

    [Fact]
    public void AMissionCountsThePlayAndSetsUpBoardGuardsAndHero()
    {
        Open("Game3");
        // The file holds what PlayerPrefs.Save last wrote; clearing the values in Open does not
        // touch it.
        Assert.Contains("GamePlayed=1", File.ReadAllText("playerprefs.txt"));
        Assert.Contains("Mission 3 of 7", screens.Last());
        Assert.All(new[] { "#", "_", "T", "energy 15 |" }, part => Assert.Contains(part, screens.Last()));
        Assert.Equal(3, Guards(false).Count);
        Assert.All(Guards(false).Concat(Guards(true)), guard =>
        {
            Assert.Contains(Cell(guard), Scenes.board.walkable);
            Assert.NotEmpty(guard.path);
        });
        // Assert.Equal compares Vector2 with the exact Equals, not the tolerant ==, which is why
        // positions go through Cell rounding first.
        Assert.Equal(Vector2.zero, Cell(Scenes.hero));
        Assert.Equal(15, Host.Lit());
        Frames(3);
        Assert.DoesNotContain("Mission", Host.Show());
    }

    [Fact]
    public void TheHeroStepsOneTileUnlessBlockedAndHandsTheTurnOver()
    {
        Bare("Game1");
        // A copy of the first wall at (1, 1) blocks the tile to the right of where the hero ends
        // up after stepping up.
        Object.Instantiate(Scenes.board.wall[0], new Vector3(1, 1, 0), Quaternion.identity);
        Frames(0.5f);
        Host.Do("drag -100 -100");
        Scenes.hero.MoveY(1);
        Assert.False(GameManagerScript.playersTurn);
        Engine.Frame();
        Assert.False(Scenes.movementControl.activeSelf);
        Frames(1);
        Assert.True(Scenes.movementControl.activeSelf);
        Assert.Equal(Up, Cell(Scenes.hero));
        // The camera, dragged away before the step, is back within about 0.7 units of the origin.
        Assert.InRange(((Vector2)Scenes.mainCamera.transform.position).sqrMagnitude, 0, 0.5f);
        // Neither move changes the hero's cell; the right move runs into the wall at (1, 1).
        Host.Do("right");
        Host.Do("left");
        Assert.Equal(Up, Cell(Scenes.hero));
    }

    [Fact]
    public void GuardsTurnFirstThenStepAndPlanAnewWhenThePathIsUsedUp()
    {
        Bare("Game1", 1);
        // The guard faces up but its plan starts with Right, so its first turn only rotates it: it
        // stays on (10, 10), the right arrow shows, and spotCounter goes from 3 to 2.
        EnemyScript guard = Place(Guards(false)[0], 10, 10, Up, Right, Right);
        SightScript sight = guard.GetComponent<SightScript>();
        GameManagerScript.spotCounter = 3;
        Host.Do("meditate");
        Assert.Equal(new Vector2(10, 10), Cell(guard));
        Assert.True(sight.rightArrow.activeSelf && !sight.upArrow.activeSelf);
        Assert.Equal(2, GameManagerScript.spotCounter);
        // The next two turns use up both Right steps, from (10, 10) to (12, 10), and leave the
        // plan empty.
        Host.Do("meditate");
        Host.Do("meditate");
        Assert.Equal(new Vector2(12, 10), Cell(guard));
        Assert.Empty(guard.path);
        // With the plan used up, the guard stays put this turn and gets a new, non-empty plan.
        Host.Do("meditate");
        Assert.Equal(new Vector2(12, 10), Cell(guard));
        Assert.NotEmpty(guard.path);
    }

    [Fact]
    public void ADangerTileOnTheHeroRaisesTheAlarmAndSamuraiCloseIn()
    {
        Bare("Game1", 1);
        // The hero goes to (0, 1) with z kept at -1, two tiles below the guard placed at (0, 3)
        // facing down.
        Scenes.hero.transform.position = new Vector3(0, 1, -1);
        EnemyScript guard = Place(Guards(false)[0], 0, 3, Down, Left);
        Host.Do("meditate");
        Assert.True(guard.GetComponent<SightScript>().blya.activeSelf);
        // The alarm sets spotCounter to 9 and spotPosition to the hero's cell, and the guard's
        // Left plan is replaced by two Down steps from (0, 3) to (0, 1).
        Assert.Equal(9, GameManagerScript.spotCounter);
        Assert.Equal(Up, GameManagerScript.spotPosition);
        Assert.Equal(new[] { Down, Down }, guard.path);
        Frames(2);
        Assert.False(guard.GetComponent<SightScript>().blya.activeSelf);
    }

    [Fact]
    public void SpeedStealthAndMeditationSpendAndGainEnergy()
    {
        Bare("Game1");
        // With speed on, the first up is free: it is still the player's turn and energy stays at
        // 15. The second up costs 5 and leaves the hero at (0, 2).
        Host.Do("speed");
        Host.Do("up");
        Assert.True(GameManagerScript.playersTurn);
        Assert.Equal(15, GameManagerScript.energy);
        Host.Do("up");
        Assert.Equal(10, GameManagerScript.energy);
        Assert.Equal(new Vector2(0, 2), Cell(Scenes.hero));
        // Stealth retags the hero and fades its sprite to alpha 0.4; the next step costs 3, taking
        // energy from 10 to 7.
        Host.Do("stealth");
        Assert.Equal("HeroStealth", Scenes.hero.tag);
        Assert.Equal(0.4f, Scenes.hero.GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("speed on | stealth on", Host.Show());
        Host.Do("right");
        Assert.Equal(7, GameManagerScript.energy);
        // Meditating brings energy to 0, ends both modes and restores the Hero tag.
        Host.Do("meditate");
        Assert.Equal(0, GameManagerScript.energy);
        Assert.Equal(0, Host.Lit());
        Assert.Contains("meditation +1", Host.Show());
        Assert.DoesNotContain(" on |", Host.Show());
        Assert.Equal("Hero", Scenes.hero.tag);
        Frames(3);
        Assert.Equal(0f, Scenes.energyBar.GetComponent<Image>().color.a);
    }

    [Fact]
    public void AStrikeKillsAGuardForSevenEnergyOrWarnsWithoutIt()
    {
        Bare("Game1", 2);
        // The hero is on (0, 0), with the victim to its right at (1, 0) and the survivor above it
        // at (0, 1).
        GameObject victim = Place(Guards(false)[0], 1, 0, Up).gameObject;
        EnemyScript survivor = Place(Guards(false)[1], 0, 1, Left);
        // 6 energy is one short of the 7 a strike costs, so moving up into the survivor only shows
        // a warning.
        GameManagerScript.energy = 6;
        Host.Do("up");
        Assert.Contains("no energy", Host.Show());
        Assert.Equal("Enemy", survivor.tag);
        GameManagerScript.energy = 15;
        // With 15 energy the strike to the right succeeds, leaving 15 - 7 = 8; the body keeps its
        // cell, loses its EnemyScript and shows the dead sprite.
        Host.Do("right");
        Frames(1);
        Assert.Equal("EnemyDead", victim.tag);
        Assert.Equal(8, GameManagerScript.energy);
        Assert.Null(victim.GetComponent<EnemyScript>());
        Assert.Equal("samurai dead", victim.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector2(1, 0), Cell(victim.transform));
    }

    [Fact]
    public void AFoundBodyRaisesTheAlarmGoesAndCallsNewSamurai()
    {
        Bare("Game1", 2);
        GameObject body = Place(Guards(false)[0], 1, 0, Up).gameObject;
        EnemyScript watcher = Place(Guards(false)[1], 3, 1, Left);
        // One turn passes, then the strike to the right kills the guard at (1, 0), and the watcher
        // at (3, 1) raises its alarm mark.
        Host.Do("meditate");
        Host.Do("right");
        Assert.True(watcher.GetComponent<SightScript>().blya.activeSelf);
        // Four seconds later the body is gone from the scene, three ordinary guards are alive, and
        // the camera is back near the origin.
        Frames(4);
        Assert.DoesNotContain(body, Engine.objects);
        Assert.Equal(3, Guards(false).Count);
        Assert.InRange(((Vector2)Scenes.mainCamera.transform.position).sqrMagnitude, 0, 0.5f);
    }

    [Fact]
    public void AGuardSteppingIntoTheHeroEndsTheGame()
    {
        Bare("Game1", 1);
        Place(Guards(false)[0], 0, 1, Down, Down);
        Host.Do("meditate");
        Host.Do("meditate");
        // The last screen is EndGame; the one before it is the Game1 death screen.
        Assert.Equal("== EndGame ==", screens.Last().Trim());
        string death = screens[screens.Count - 2];
        Assert.All(new[] { "== Game1 ==", "game over", "music on (slowed)", "grey" }, part => Assert.Contains(part, death));
    }

    [Fact]
    public void KillingTheShogunOpensTheExitToTheNextMission()
    {
        StepIntoTheExit("Game1");
        Assert.Equal("Game2", Engine.sceneName);
        Assert.Contains("Mission 2 of 7", screens.Last());
    }

    [Fact]
    public void TheExitOfTheSeventhMissionWinsTheGame()
    {
        StepIntoTheExit("Game7");
        Assert.Equal("Game7", Engine.sceneName);
        Assert.Contains("won", screens.Last());
        // No down button exists after the win; the host prints that message and then one more
        // screen.
        Host.Do("down");
        Assert.Equal("(no such button on screen)", screens[screens.Count - 2]);
    }

    /// <summary>
    /// Kills the shogun placed to the right of the hero and checks that the exit hole is on a
    /// walkable cell. It then moves the hole above the hero, so that moving up enters it.
    /// </summary>
    static void StepIntoTheExit(string scene)
    {
        Bare(scene);
        Place(Guards(true)[0], 1, 0, Up);
        Host.Do("right");
        GameObject hole = GameObject.FindGameObjectWithTag("Hole");
        Assert.Contains((Vector2)hole.transform.position, Scenes.board.walkable);
        hole.transform.position = new Vector3(0, 1, -1);
        Host.Do("up");
    }

    [Fact]
    public void DraggingMovesTheCameraOverTheBoardItDriftsAtRestAndMusicToggles()
    {
        Bare("Game1");
        Transform camera = Scenes.mainCamera.transform;
        Frames(0.5f);
        Host.Do("drag -100 -50");
        Vector3 dragged = camera.position;
        Assert.InRange(dragged.x, 1.8f, 2.2f);
        Assert.InRange(dragged.y, 0.8f, 1.2f);
        // A much larger drag to the right leaves x where it was, between 1.8 and 2.2.
        Host.Do("drag 1000 0");
        Assert.InRange(camera.position.x, 1.8f, 2.2f);
        // At rest the camera drifts: after two seconds it has moved, but by less than about 0.7
        // units.
        Frames(2);
        Assert.InRange((camera.position - dragged).sqrMagnitude, 1e-6f, 0.5f);
        Host.Do("music");
        Assert.Contains("music off", screens.Last());
        Host.Do("music");
        Assert.Contains("music on", screens.Last());
    }
}
