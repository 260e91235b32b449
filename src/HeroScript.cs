/*
 * Controls the player hero. Each move or meditation pays for the active modes, and EnergyDeduction
 * decides when the turn passes to the enemies by clearing playersTurn. Speed mode lets two steps
 * share one turn, and stealth recolours the hero and swaps its tag. Bumping into an enemy kills it
 * if there is enough energy. Update switches modes off once energy cannot pay for them.
 */
using UnityEngine;

public class HeroScript : MoveObject {
	public Color stealthColor;
	public GameObject noEnergy;
	public GameObject meditation;
	public int StealthEnergyUsage = 3;
	public int SpeedEnergyUsage = 5;
	public int KillEnergyUsage = 7;
	
	int stepCounter;
	bool stealthActive;
	bool speedActive;
	SpriteRenderer myRender;
	
	protected override void Start() {
		base.Start();
		myRender = GetComponent<SpriteRenderer>();
		rb2D.position = new Vector2(0, 0);
	}
	
	void Update() {
		if (speedActive && GameManagerScript.energy < SpeedEnergyUsage) {
			DeactivateSpeed();
		}
		
		if (stealthActive && GameManagerScript.energy < StealthEnergyUsage) {
			DeactivateStealth();
		}
	}
	
	public void MoveX(int dirX) {
		if (!GameManagerScript.playersTurn || GameManagerScript.isDead) {
			return;
		}
	
		// Centering comes before the move because CenterCamera does nothing once playersTurn is
		// false.
		Camera.main.SendMessage("CenterCamera");
		AttemptMove<EnemyScript>(dirX, 0);
		EnergyDeduction();
	}
	
	public void MoveY(int dirY) {
		if (!GameManagerScript.playersTurn || GameManagerScript.isDead) {
			return;
		}
		
		Camera.main.SendMessage("CenterCamera");
		AttemptMove<EnemyScript>(0, dirY);
		EnergyDeduction();
	}
	
	void EnergyDeduction() {
		// Without speed, the count reaches 1 and the turn ends at no cost. With speed, the first
		// step keeps the turn and the second ends it for 5. A count left at 1 when speed is
		// switched off makes the next plain step cost 5 as well.
		stepCounter++;

		if (speedActive) {
			if (stepCounter > 1) {
				GameManagerScript.playersTurn = false;
				stepCounter = 0;
				GameManagerScript.DeductEnergy(SpeedEnergyUsage);
			}
		} else {
			if (stepCounter > 1) {
				GameManagerScript.DeductEnergy(SpeedEnergyUsage);
			}
	
			GameManagerScript.playersTurn = false;
			stepCounter = 0;
		}
		
		if (stealthActive) {
			// Stealth costs 3 per step, so a speed pair with stealth costs 3, then 5 plus 3.
			GameManagerScript.DeductEnergy(StealthEnergyUsage);
		}
	}
	
	public void Meditate() {
		meditation.SetActive(true);
		// Meditating ends the turn like a step, so with stealth on it gains 1 and loses 3.
		GameManagerScript.AddEnergy(1);
		EnergyDeduction();
	}
	
	public void ToggleSpeed() {
		if (speedActive) {
			DeactivateSpeed();
		} else {
			speedActive = true;
		}
	}
	
	public void DeactivateSpeed() {
		speedActive = false;
	}
	
	public void ToggleStealth() {
		if (stealthActive) {
			DeactivateStealth();
		} else {
			myRender.color = stealthColor;
			gameObject.tag = "HeroStealth";
			stealthActive = true;
		}
	}
	
	public void DeactivateStealth() {
		stealthActive = false;
		myRender.color = Color.white;
		gameObject.tag = "Hero";
	}
	
	public void Death() {
		GetComponent<AudioSource>().Play();
		GameManagerScript.Death();
		meditation.SetActive(false);
		StartCoroutine(DeathFlip());
	}
	
	protected override void OnCantMove <T> (T component) {
		// MoveX and MoveY still call EnergyDeduction after AttemptMove, so a kill also uses up the
		// step.
		if (GameManagerScript.energy >= KillEnergyUsage) {
			EnemyScript hitEnemy = component as EnemyScript;
			hitEnemy.Death();
			StartCoroutine(HitSword(hitEnemy.transform.position));
			GameManagerScript.DeductEnergy(KillEnergyUsage);
		} else {
			noEnergy.SetActive(true);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		// Reaching the hole made by ShogunDead moves on to the next level.
		if (col.gameObject.tag == "Hole") {
			GameManagerScript.NextLevel();
		}
	}
}
