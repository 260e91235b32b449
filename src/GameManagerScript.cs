/*
 * Runs the turn loop and the level flow, and keeps game state in static fields read by the hero,
 * camera and energy bar. The hero clears playersTurn after acting; Update then starts MoveEnemies,
 * which moves each registered enemy and hands the turn back. Begin spawns the first samurai and
 * the shogun, BodyFound spawns more samurai, and ShogunDead opens a hole. Death and NextLevel end
 * play. Coroutines are started by name so that Death and NextLevel can stop them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine.Analytics;
using UnityStandardAssets.ImageEffects;

public class GameManagerScript : MonoBehaviour {
	public static GameManagerScript instance {get; private set;}
	public GameObject samurai;
	public GameObject shogun;
	public GameObject movementControl;
	public GameObject modes;
	public GameObject hole;
	public int spownOnBody = 2;
	public int LevelID;
	public int countEnemiesOnStart = 3;
	private List<EnemyScript> enemies = new List<EnemyScript>();
	public GameObject gameOver;
	public GameObject gameWon;
	/// <summary>
	/// Set to 15 in Awake, and AddEnergy stops adding once it reaches 15.
	/// </summary>
	public static int energy;
	public static bool playersTurn;
	public static bool isEnemyMoving;
	public static bool isDead;
	public static int spotCounter;
	public static Vector2 spotPosition;
	public static BoardGeneratorScript boardGenerator;
	
	
	void Awake() {
		instance = this;
		energy = 15;
		playersTurn = true;
		isEnemyMoving = false;
		isDead = false;
		boardGenerator = GameObject.FindGameObjectWithTag("BoardGenerator").GetComponent<BoardGeneratorScript>();
		spotCounter = 0;
		spotPosition = Vector2.zero;

		// Counts game scenes started. The startup scenes treat 0 as a first-time player and send
		// them to the tutorial.
		PlayerPrefs.SetInt("GamePlayed", PlayerPrefs.GetInt("GamePlayed") + 1);
		PlayerPrefs.Save();

		Analytics.CustomEvent("levelStarted", new Dictionary<string, object>{
			{"level", instance.LevelID}
		});

		Chartboost.cacheInterstitial(CBLocation.GameOver);
	}
	
	void Update() {
		if (!playersTurn && !isEnemyMoving && !isDead) {
			// StartCoroutine runs MoveEnemies up to its first yield straight away, setting
			// isEnemyMoving, so later frames do not start a second round.
			StartCoroutine("MoveEnemies");
		}
	}
	
	IEnumerator MoveEnemies() {
		instance.movementControl.SetActive(false);
	
		isEnemyMoving = true;
		
		yield return new WaitForSeconds(.1f);

		for (int i = 0; i < enemies.Count; i++) {
			enemies[i].NextMove();
			// Each enemy's moveTime paces the round. With three enemies at 0.2 each, plus the
			// first 0.1 wait, a round takes about 0.7 seconds.
			yield return new WaitForSeconds(enemies[i].moveTime);
		}
		
		playersTurn = true;
		isEnemyMoving = false;
		
		// Counts down once per enemy round and stops at 0.
		if (spotCounter > 0) {
			spotCounter--;
		}
		
		// The controls stay hidden if the hero died during the round.
		if (!isDead)
			instance.movementControl.SetActive(true);

		yield return null;
	}
	
	/// <summary>
	/// Called by the board generator once the map is built. Spawned enemies and the shogun
	/// add themselves through AddEnemy.
	/// </summary>
	public static void Begin() {
		for (int i = 0; i < instance.countEnemiesOnStart; i++) {
			instance.SpownEnenmies();
		}
		
		Instantiate(instance.shogun, new Vector3(0, 0, -2), Quaternion.identity);
	}
	
	void SpownEnenmies() {
		Instantiate(instance.samurai, new Vector3(0, 0, -2), Quaternion.identity);
	}
	
	public static void AddEnemy(EnemyScript enemy) {
		instance.enemies.Add(enemy);
	}
	
	public static void RemoveEnemy(EnemyScript enemy) {
		instance.enemies.Remove(enemy);
	}
	
	public static bool IsOnBoard(Vector2 pos) {
		// Half-open on both axes: on a 22 by 22 board, x and y must be at least 0 and below 22.
		return (pos.x >= 0 && pos.x < boardGenerator.boardWidth && pos.y >= 0 && pos.y < boardGenerator.boardHeight);
	}
	
	public static void DeductEnergy(int amount) {
		// Only the current value is checked, so 3 energy minus 5 leaves -2.
		if (energy <= 0) {
			return;
		}
	
		energy -= amount;
		// The energy manager is found by tag on every change and redraws its icons.
		GameObject.FindGameObjectWithTag("EnergyManager").SendMessage("UpdateEnergies");
	}
	
	public static void AddEnergy(int amount) {
		// Only the current value is checked, so 14 plus 5 gives 19.
		if (energy >= 15) {
			return;
		}
		
		energy += amount;
		GameObject.FindGameObjectWithTag("EnergyManager").SendMessage("UpdateEnergies");
	}
	
	public static void BodyFound(Vector2 pos) {
		if (isDead)
			return;
		
		instance.movementControl.SetActive(false);
		instance.StartCoroutine("BodyRoutine", pos);
	}
	
	IEnumerator BodyRoutine(Vector2 pos) {
		Camera.main.SendMessage("PositionCamera", pos);
		yield return new WaitForSeconds(1);
		
		for (int i = 0; i < spownOnBody; i++) {
			GameObject go = Instantiate(instance.samurai, new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
			// Waits one frame so code on the new samurai can run before the camera reads its
			// position.
			yield return null;
			Camera.main.SendMessage("PositionCamera", (Vector2)go.transform.position);
			yield return new WaitForSeconds(1);
		}
		
		Camera.main.SendMessage("CenterCamera");
		if (!isDead)
			instance.movementControl.SetActive(true);

		yield return null;
	}
	
	public static void ShogunDead() {
		// The hole goes on a random walkable cell at z -1. The hero's trigger on the Hole tag then
		// moves to the next level.
		Vector3 pos = boardGenerator.walkable[Random.Range(0, boardGenerator.walkable.Count)];
		pos.z = -1f;
		Instantiate(instance.hole, pos, Quaternion.identity);
	}
	
	public static void Death() {
		Analytics.CustomEvent("GameLost", new Dictionary<string, object> {
			{"level", instance.LevelID}
		});

		// isDead stops Update from starting enemy rounds and makes the hero ignore input.
		GameManagerScript.isDead = true;
		Camera.main.GetComponent<Grayscale>().enabled = true;
		AudioManagerScript.SlowDown();
		instance.StopCoroutine("MoveEnemies");
		instance.StopCoroutine("BodyRoutine");
		instance.movementControl.SetActive(false);
		instance.modes.SetActive(false);
		instance.gameOver.SetActive(true);

		// Shows the interstitial that was cached in Awake.
		Chartboost.showInterstitial(CBLocation.GameOver);
	}
	
	public static void NextLevel() {
		Analytics.CustomEvent("levelFinished", new Dictionary<string, object> {
			{"level", instance.LevelID}
		});

		Debug.Log("Done");

		// Level 7 is the last one. It freezes play through isDead and shows the win panel instead
		// of loading a scene.
		if (instance.LevelID == 7) {
			Analytics.CustomEvent("GameFinished", new Dictionary<string, object> {
				{"lifes", 1}
			});

			GameManagerScript.isDead = true;
			
			instance.gameWon.SetActive(true);
			instance.StopCoroutine("MoveEnemies");
			instance.StopCoroutine("BodyRoutine");
			instance.movementControl.SetActive(false);
			instance.modes.SetActive(false);
		} else {
			// Levels are scenes named by number, so finishing LevelID 3 loads Game4.
			Application.LoadLevel("Game" + (instance.LevelID + 1));
		}
	}
}
