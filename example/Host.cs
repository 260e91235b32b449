// The host: runs the engine stand-in's frame loop, takes the on-screen buttons as typed commands and
// prints what the screen shows as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Host
{
    public static Action<string> print = Console.WriteLine;

    public static void Open(string scene)
    {
        Screen.width = 1080;
        Screen.height = 1920;
        Engine.sceneBuilder = Scenes.Build;
        Engine.Load(scene);
        Settle(scene, true);
    }

    /// <summary>One on-screen button; a button that is not on screen does nothing.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        bool moving = Scenes.movementControl != null && Scenes.movementControl.activeInHierarchy;
        bool modes = Scenes.hero != null && Scenes.modes.activeInHierarchy;
        switch (words.FirstOrDefault())
        {
            case "up" when moving:
                Scenes.hero.MoveY(1);
                break;
            case "down" when moving:
                Scenes.hero.MoveY(-1);
                break;
            case "left" when moving:
                Scenes.hero.MoveX(-1);
                break;
            case "right" when moving:
                Scenes.hero.MoveX(1);
                break;
            case "meditate" when moving:
                Scenes.hero.Meditate();
                break;
            case "speed" when modes:
                Scenes.speed.Toggle();
                Scenes.hero.ToggleSpeed();
                break;
            case "stealth" when modes:
                Scenes.stealth.Toggle();
                Scenes.hero.ToggleStealth();
                break;
            case "music" when Scenes.hero != null:
                AudioManagerScript.ToggleAudio();
                break;
            case "drag" when Scenes.hero != null && words.Length == 3:
                Scenes.mainCamera.DragCamera(new PointerEventData { delta = new Vector2(float.Parse(words[1]), float.Parse(words[2])) });
                break;
            default:
                print("(no such button on screen)");
                break;
        }
        Settle(Engine.sceneName, false);
    }

    /// <summary>Runs frames until the movement controls show again, or 5 s of game time since the
    /// last scene load. Prints the last screen of a scene that is left, each scene that loads once it
    /// has started, else the screen at the end.</summary>
    static void Settle(string scene, bool loaded)
    {
        string printed = null, last = null;
        float since = Time.time;
        do
        {
            Engine.Frame();
            string now = Engine.sceneName;
            if (loaded)
                print(printed = now == scene ? Show() : "== " + scene + " ==\n");
            loaded = now != scene;
            if (loaded)
            {
                if (last != null && last != printed)
                    print(last);
                scene = now;
                since = Time.time;
                last = null;
            }
            else
                last = Show();
        } while (loaded || (Time.time - since < 5f && !(Time.time - since >= 0.3f && Ready())));
        if (last != null && last != printed)
            print(last);
    }

    static bool Ready() => Scenes.movementControl != null && Scenes.movementControl.activeInHierarchy
        && GameManagerScript.playersTurn && !GameManagerScript.isEnemyMoving;

    public static string Show()
    {
        var text = new StringBuilder("== " + Engine.sceneName + " ==\n");
        BoardGeneratorScript board = Scenes.board;
        if (board == null || board.boardMap == null)
            return text.ToString();
        var cells = new char[board.boardWidth, board.boardHeight];
        var front = new int[board.boardWidth, board.boardHeight];
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            (char look, int rank) = Look(o);
            int x = (int)Math.Round(o.transform.position.x), y = (int)Math.Round(o.transform.position.y);
            if (rank > 0 && x >= 0 && y >= 0 && x < board.boardWidth && y < board.boardHeight && rank > front[x, y])
            {
                cells[x, y] = look;
                front[x, y] = rank;
            }
        }
        for (int y = board.boardHeight - 1; y >= 0; y--)
        {
            for (int x = 0; x < board.boardWidth; x++)
                text.Append(cells[x, y]);
            text.Append('\n');
        }
        var status = new List<string> { "energy " + Lit() };
        foreach (ModeButtonScript mode in new[] { Scenes.speed, Scenes.stealth })
            if (!mode.GetComponent<Image>().color.Equals(Color.white))
                status.Add(mode.gameObject.name + " on");
        if (Scenes.fader.activeInHierarchy)
            status.Add(Scenes.fader.GetComponent<Text>().text);
        if (Engine.objects.Any(o => o.name == "!" && o.activeInHierarchy))
            status.Add("!");
        if (Scenes.hero.noEnergy.activeInHierarchy)
            status.Add("no energy");
        if (Scenes.hero.meditation.activeInHierarchy)
            status.Add("meditation +1");
        if (Scenes.gameOver.activeInHierarchy)
            status.Add("game over");
        if (Scenes.gameWon.activeInHierarchy)
            status.Add("won: all 7 missions done");
        AudioSource music = Scenes.mainCamera.GetComponent<AudioSource>();
        status.Add((music.isPlaying ? "music on" : "music off") + (music.pitch < 1 ? " (slowed)" : ""));
        if (Scenes.mainCamera.GetComponent<Grayscale>().enabled)
            status.Add("grey");
        return text.Append(string.Join(" | ", status)).ToString();
    }

    public static int Lit() => Scenes.energyBar.transform.Cast<Transform>().Count(icon => icon.GetComponent<Image>().sprite == Scenes.lit);

    /// <summary>The character of what an object draws, and how far in front it is drawn.</summary>
    static (char, int) Look(GameObject o)
    {
        switch (o.tag)
        {
            case "Hero":
            case "HeroStealth":
                return ('H', 7);
            case "Enemy":
                return (o.GetComponent<EnemyScript>()?.isShogun == true ? 'G' : 'S', 6);
            case "EnemyDead":
                return ('x', 5);
            case "Hole":
                return ('O', 4);
        }
        if (o.GetComponent<DangerTileScript>() != null)
            return ('*', o.GetComponent<MeshRenderer>().enabled ? 3 : 0);
        foreach (var (prefix, look) in new[] { ("wall", '#'), ("sakura", 'T'), ("tabel", 't'), ("floor", '_'), ("grass", '.') })
            if (o.name.StartsWith(prefix))
                return (look, look == '_' || look == '.' ? 1 : 2);
        return (' ', 0);
    }
}
