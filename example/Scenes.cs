// The editor's part of the game: builds each scene that the code loads as its scene file would, with
// the objects, tags, layers, prefabs and inspector values that the scripts read. Art is blank named
// placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    public const int Obstacles = 8, Guards = 9, Heroes = 10, DangerTiles = 11;
    public static readonly Sprite lit = new Sprite("energy"), unlit = new Sprite("energy empty");

    /// <summary>Called with the new scene's roots, still inactive, before they wake: tests set
    /// inspector values here.</summary>
    public static Action<List<GameObject>> beforeStart;

    // What the host's buttons and screen reach in a mission; null elsewhere.
    public static BoardGeneratorScript board;
    public static HeroScript hero;
    public static MainCameraScript mainCamera;
    public static ModeButtonScript speed, stealth;
    public static GameObject movementControl, modes, energyBar, gameOver, gameWon, fader;

    static List<GameObject> roots;

    public static void Build(string name)
    {
        roots = new List<GameObject>();
        board = null;
        hero = null;
        movementControl = null;
        switch (name)
        {
            case "Preload":
                Make("Preload").AddComponent<InHousePreloadScript>();
                break;
            case "Inhouse":
                Make("Inhouse").AddComponent<InHouseAdScript>();
                break;
            case "EndGame":
                Make("EndGame").AddComponent<EndInterstitialAd>();
                break;
            default:
                if (name.StartsWith("Game") && int.TryParse(name.Substring(4), out int level))
                    Mission(level);
                break;
        }
        beforeStart?.Invoke(roots);
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    static void Mission(int level)
    {
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        board = Make("BoardGenerator", tag: "BoardGenerator").AddComponent<BoardGeneratorScript>();
        board.grass = new[] { Tile("grass", prefabs, false) };
        board.wall = new[] { Tile("wall", prefabs, true) };
        board.floor = new[] { Tile("floor", prefabs, false) };
        board.sakura = Tile("sakura", prefabs, true);
        board.tabel = Tile("tabel", prefabs, true);

        GameObject dangerTile = Make("dangerTile", prefabs, layer: DangerTiles);
        dangerTile.AddComponent<MeshRenderer>();
        dangerTile.AddComponent<BoxCollider2D>().isTrigger = true;
        dangerTile.AddComponent<DangerTileScript>().blockingLayer = 1 << Obstacles | 1 << Guards | 1 << Heroes;

        Transform canvas = Make("Canvas").transform;
        movementControl = Make("MovementControl", canvas);
        modes = Make("Modes", canvas);
        speed = ModeButton("speed", 5);
        stealth = ModeButton("stealth", 3);
        gameOver = Make("GameOver", canvas, active: false);
        gameOver.AddComponent<AdsScript>();
        gameWon = Make("GameWon", canvas, active: false);
        fader = Make("Fader", canvas);
        fader.AddComponent<Fader>().myText = fader.AddComponent<Text>();

        energyBar = Make("EnergyBar", canvas, "EnergyManager");
        energyBar.AddComponent<Image>();
        energyBar.AddComponent<EnergyManagerScript>().blinkColor = new Color(1, 0, 0);
        for (int i = 0; i < 15; i++)
        {
            GameObject icon = Make("energy", energyBar.transform);
            icon.AddComponent<Image>().sprite = lit;
            EnergyScript energy = icon.AddComponent<EnergyScript>();
            energy.active = lit;
            energy.inactive = unlit;
        }

        GameManagerScript manager = Make("GameManager").AddComponent<GameManagerScript>();
        manager.LevelID = level;
        manager.samurai = Guard("samurai", false, prefabs, dangerTile);
        manager.shogun = Guard("shogun", true, prefabs, dangerTile);
        manager.hole = Make("hole", prefabs, "Hole");
        manager.hole.AddComponent<SpriteRenderer>();
        manager.hole.AddComponent<BoxCollider2D>().isTrigger = true;
        manager.movementControl = movementControl;
        manager.modes = modes;
        manager.gameOver = gameOver;
        manager.gameWon = gameWon;

        GameObject heroObject = Make("Hero", tag: "Hero", layer: Heroes);
        heroObject.transform.position = new Vector3(0, 0, -1);
        Body(heroObject);
        hero = heroObject.AddComponent<HeroScript>();
        hero.blockingLayer = 1 << Obstacles;
        hero.opponentLayer = 1 << Guards;
        hero.deadSprite = new Sprite("hero dead");
        hero.stealthColor = new Color(1, 1, 1, 0.4f);
        hero.sword = Sword(heroObject.transform);
        hero.noEnergy = Make("noEnergy", heroObject.transform, active: false);
        hero.noEnergy.AddComponent<BlyaScript>();
        hero.meditation = Make("meditation", heroObject.transform, active: false);
        hero.meditation.transform.localPosition = new Vector3(0, 1, 0);
        hero.meditation.AddComponent<Text>().text = "+1";
        hero.meditation.AddComponent<MeditationScript>();

        GameObject cameraObject = Make("Main Camera", tag: "MainCamera");
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>();
        mainCamera = cameraObject.AddComponent<MainCameraScript>();
        cameraObject.AddComponent<Grayscale>().enabled = false;
        cameraObject.AddComponent<AudioSource>().Play();
        cameraObject.AddComponent<AudioManagerScript>();
    }

    static ModeButtonScript ModeButton(string name, int minEnergy)
    {
        GameObject button = Make(name, modes.transform);
        button.AddComponent<Image>();
        ModeButtonScript mode = button.AddComponent<ModeButtonScript>();
        mode.minEnergy = minEnergy;
        mode.pressedColor = new Color(1, 0.8f, 0);
        mode.message = Make(name + " on", button.transform, active: false);
        mode.message.AddComponent<Text>().text = name + " on";
        return mode;
    }

    static GameObject Tile(string name, Transform prefabs, bool blocks)
    {
        GameObject tile = Make(name, prefabs, layer: blocks ? Obstacles : 0);
        tile.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        if (blocks)
            tile.AddComponent<BoxCollider2D>();
        return tile;
    }

    static GameObject Guard(string name, bool isShogun, Transform prefabs, GameObject dangerTile)
    {
        GameObject guard = Make(name, prefabs, "Enemy", Guards);
        Body(guard);
        EnemyScript enemy = guard.AddComponent<EnemyScript>();
        enemy.isShogun = isShogun;
        enemy.blockingLayer = 1 << Obstacles | 1 << Guards;
        enemy.opponentLayer = 1 << Heroes;
        enemy.deadSprite = new Sprite(name + " dead");
        enemy.sword = Sword(guard.transform);
        guard.AddComponent<PathfindingScript>().isShogun = isShogun;
        SightScript sight = guard.AddComponent<SightScript>();
        sight.dangerTile = dangerTile;
        sight.blya = Make("!", guard.transform, active: false);
        sight.blya.transform.localPosition = new Vector3(0, 1, 0);
        sight.blya.AddComponent<BlyaScript>();
        sight.upArrow = Make("upArrow", guard.transform, active: false);
        sight.downArrow = Make("downArrow", guard.transform, active: false);
        sight.rightArrow = Make("rightArrow", guard.transform, active: false);
        sight.leftArrow = Make("leftArrow", guard.transform, active: false);
        return guard;
    }

    static void Body(GameObject piece)
    {
        piece.AddComponent<SpriteRenderer>().sprite = new Sprite(piece.name);
        piece.AddComponent<BoxCollider2D>();
        piece.AddComponent<Rigidbody2D>();
        piece.AddComponent<AudioSource>();
    }

    static GameObject Sword(Transform owner)
    {
        GameObject sword = Make("sword", owner, active: false);
        sword.AddComponent<SpriteRenderer>().sprite = new Sprite("sword");
        sword.AddComponent<AudioSource>();
        return sword;
    }

    /// <summary>A root starts inactive and is woken with the rest of the scene; a child is made under
    /// its parent before its components are added.</summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", int layer = 0, bool active = true)
    {
        var made = new GameObject(name) { tag = tag, layer = layer };
        if (parent == null)
        {
            made.SetActive(false);
            roots.Add(made);
        }
        else
        {
            made.transform.parent = parent;
            made.SetActive(active);
        }
        return made;
    }
}
