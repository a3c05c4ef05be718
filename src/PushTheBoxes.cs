/*
 * Runs a falling-crate game. The player picks a character, then SpawnItem fires on a repeating
 * timer and drops crates, food or power-ups at random spawn points. Crates hitting a character's
 * head drain a life bar stored as the x scale of lifeTransform; food refills it, and a power-up
 * for a while lets heavy crates move. DestroyItem raises the score and calls LoadNextBg at
 * scoreToWinLevel, which clears the board, shortens the spawn interval and, through PutQ, moves to
 * the next platform until the last one ends the game. Losing all life or exceeding maxBoxes stops
 * the timers and schedules ResetLevel, which replays the same platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using DG.Tweening;

public class PushTheBoxes : MainGameScript {
	//Public

	public AudioClip goodFX;
	public AudioClip badFX;

	public ParticleSystemCleaner goodEffectPrefab;
	public ParticleSystemCleaner poofEffectPrefab;

	public GameObject cratePrefab;
	public GameObject carrotPrefab;
	public GameObject cornPrefab;
	public GameObject powerUpPrefab;

	public GameObject selectCharacter;
	public GameObject[] charactersToSelect;
	public ObjectSequence platform;
	public ObjectSequence character;
	public GameObject[] heads;
	public GameObject[] characterObjs;
	public Transform[] spawnPoints;
	public GameObject[] powerUpEffects;

	public Transform lifeTransform;

	public bool canClick;
	public bool isDead;

	public bool canSelect = true;
	public int nrOfDifferentCrates = 3;
	/// <summary>
	/// Seconds between spawns. LoadNextBg lowers it by 0.5 per completed level, so 2.5 becomes 2.0,
	/// then 1.5.
	/// </summary>
	public float spwanTime = 2.5f;
	/// <summary>
	/// Fraction of the full bar (scale 1) lost per head hit and regained per food item; at 0.1,
	/// about ten hits empty it.
	/// </summary>
	public float takeLifeAmount = 0.1f;
	public float powerOnTime = 4f;
	public int scoreToWinLevel = 15;
	public int maxBoxes = 15;

	//Private

	int currentPlatformIndex = -1;

	EduUtils.GameUtil.Randomizer rndCrate;
	EduUtils.GameUtil.Randomizer rndSpawnPoint;

	int charSelectedIndex;

	public List<CrateController> crateControllers = new List<CrateController>();
	/// <summary>
	/// Static, so one value is shared by every instance of the class.
	/// </summary>
	[HideInInspector] public static bool powerOn;
	float powerOnTimeLeft;

	[HideInInspector] public int score;

	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;

	void Start ()
	{

		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		character.gameObject.SetActive (false);
		rndCrate = new Randomizer (0, nrOfDifferentCrates - 1, false);
		rndSpawnPoint = new Randomizer (spawnPoints, false);

		if (!selectCharacter.activeSelf) {
			selectCharacter.SetActive (true);
		}

		foreach (GameObject thisCharacterToSelect in charactersToSelect) {
			thisCharacterToSelect.GetOrAddComponent<MouseEventSystem>().MouseEvent += CharacterToSelectClicked;
		}

		foreach (GameObject thisChar in characterObjs) {
			thisChar.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += CharacterTriggerEntered;
		}

		foreach (GameObject thisHead in heads) {
			thisHead.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += HeadTriggerEntered;
		}

		canSelect = true;
	}

	private void HeadTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (other.name.Contains ("crates")) {
            sManager.Play(badFXClip);
            Instantiate (poofEffectPrefab, other.transform.position, Quaternion.identity);
			// The bar's x scale is the life value: 1 is full and 0 is empty, clamped so it never
			// goes negative.
			float lifeAmount = lifeTransform.localScale.x;
			lifeAmount = lifeAmount - takeLifeAmount;
			if (lifeAmount < 0) {
				lifeAmount = 0;
			}
			lifeTransform.localScale = new Vector3 (lifeAmount, 1f, 1f);



			CrateController thisCrateController = other.gameObject.GetComponent<CrateController> ();
			// Removing before Destroy keeps the list free of destroyed crates, which later loops
			// iterate and dereference.
			if (crateControllers.Contains (thisCrateController)) {
				crateControllers.Remove (thisCrateController);
			}
			Destroy (other.gameObject);

			// Only an exact zero ends the run; the clamp above produces it once the bar would drop
			// below zero.
			if (lifeAmount == 0) {
				isDead = true;
				canClick = true;
				// Stops the repeating SpawnItem so nothing drops during the three-second pause
				// before ResetLevel restarts it.
				CancelInvoke ();
				Debug.Log ("ALL LIFE LOST");
				Invoke ("ResetLevel", 3f);
			}
		}
	}

	/// <summary>
	/// Restarts the current platform after a loss. It clears crates, refills life, drops any
	/// power-up, zeroes the score and restarts spawning, leaving currentPlatformIndex and spwanTime
	/// unchanged.
	/// </summary>
	void ResetLevel()
	{
		foreach (CrateController thisCrateController in crateControllers) {
			Destroy (thisCrateController.gameObject);
		}
		crateControllers = new List<CrateController> ();

		canClick = true;
		isDead = false;

		lifeTransform.localScale = Vector3.one;

		powerOn = false;
		powerUpEffects [charSelectedIndex].SetActive (false);

		score = 0;

		InvokeRepeating ("SpawnItem", spwanTime,spwanTime);
	}

	private void CharacterTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		// The tag picks the pickup: giveLife refills by takeLifeAmount capped at 1, and strength
		// starts or restarts the power timer.
		if (other.tag == "giveLife") { //GAVE LIFE
            sManager.Play(goodFXClip);
            Instantiate (goodEffectPrefab, other.transform.position, Quaternion.identity);
			Debug.Log ("GIVE LIFE");
			Destroy (other.gameObject);
			float lifeAmount = lifeTransform.localScale.x;
			lifeAmount = lifeAmount + takeLifeAmount;
			if (lifeAmount > 1) {
				lifeAmount = 1;
			}
			lifeTransform.localScale = new Vector3 (lifeAmount, 1f, 1f);
		} else if (other.tag =="strength"){ // GAVE POWER

            sManager.Play(goodFXClip);
            Instantiate (goodEffectPrefab, other.transform.position, Quaternion.identity);
			Debug.Log ("GIVE STRENGTH");
			Destroy (other.gameObject);
			if (!powerUpEffects [charSelectedIndex].activeSelf) {
				powerUpEffects [charSelectedIndex].SetActive (true);
			}

			if (!powerOn) {
				powerOn = true;
			}

			// While powered, heavy crates keep only rotation frozen so they can move; Update
			// restores FreezeAll when the timer runs out.
			foreach (CrateController thisCrate in crateControllers) {
				if (thisCrate.isHeavy) {
					thisCrate.thisRigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
				}
			}
			// Another power-up during an active one restarts the full powerOnTime rather than
			// adding to it.
			powerOnTimeLeft = powerOnTime;
		}
	}

	private void CharacterToSelectClicked(GameObject target, MouseEventType type)
	{
		// Only the first press counts, since canSelect is never set back to true after Start.
		if (type == MouseEventType.DOWN) {
			if (canSelect) {
				canSelect = false;
				// The clicked object's position in charactersToSelect indexes characterObjs,
				// powerUpEffects and the character sequence, so these arrays must share one order.
				charSelectedIndex = System.Array.IndexOf (charactersToSelect, target);
				character.setCurrentChildIndex (charSelectedIndex);
				PutQ ();
			}
		}
	}

	/// <summary>
	/// Starts the next platform, or ends the game through die(1) once the index already points at
	/// the last platform child. With three platforms, calls move the index from -1 to 0, 1 and 2,
	/// and the fourth call ends the game.
	/// </summary>
	void PutQ()
	{
		if (currentPlatformIndex >= platform.children.Length -1) {
			canClick = false;
			isDead = true;
			Debug.Log ("END GAME GOOD");
			die (1);
			return;
		}
		characterObjs [charSelectedIndex].transform.localPosition = Vector3.zero;

		currentPlatformIndex++;
		platform.setCurrentChildIndex (currentPlatformIndex);

		score = 0;
		if (!character.gameObject.activeSelf) {
			character.gameObject.SetActive (true);
		}

		if (selectCharacter.activeSelf) {
			selectCharacter.SetActive (false);
		}


		// LoadNextBg cancels all invokes before scheduling PutQ, so only one SpawnItem repeat runs
		// at a time.
		InvokeRepeating ("SpawnItem", spwanTime,spwanTime);
		canClick = true;
		isDead = false;

	}
    
	/// <summary>
	/// Picks a spawn point, then one roll chooses the item: below 0.7 a crate (70%), from 0.7 to
	/// 0.85 food for the character (15%), otherwise a power-up (15%).
	/// </summary>
	void SpawnItem()
	{
		float thisCrate = UnityEngine.Random.value;

		int rndLocation = 0;
		// Platform 0 rerolls until neither outer spawn point is drawn, platform 1 excludes only
		// the last point, and later platforms use every point.
		if (currentPlatformIndex == 0) {
			do {
				// The randomizer is reset once hasNumbersLeft reports it empty, so drawing can
				// continue.
				if (!rndSpawnPoint.randomRule.hasNumbersLeft()) {
					rndSpawnPoint.randomRule.Reset();
				}
				rndLocation = rndSpawnPoint.getRandom(false);
			} while ((rndLocation == 0) || (rndLocation == spawnPoints.Length - 1));
		} else if (currentPlatformIndex == 1) {
			do {
				if (!rndSpawnPoint.randomRule.hasNumbersLeft()) {
					rndSpawnPoint.randomRule.Reset();
				}
				rndLocation = rndSpawnPoint.getRandom(false);
			} while ((rndLocation == spawnPoints.Length - 1));
		} else {
			if (!rndSpawnPoint.randomRule.hasNumbersLeft()) {
				rndSpawnPoint.randomRule.Reset();
			}
			rndLocation = rndSpawnPoint.getRandom(false);
		}

		if (thisCrate < 0.7f) { //70%
			GameObject newCrate = Instantiate (cratePrefab, spawnPoints [rndLocation].position, Quaternion.identity);
			if (!rndCrate.randomRule.hasNumbersLeft()) {
				rndCrate.randomRule.Reset();
			}
			newCrate.GetComponent<ObjectSequence>().setCurrentChildIndex(rndCrate.getRandom(false));
			crateControllers.Add (newCrate.GetComponent<CrateController> ());
			// The crate is added before the check, so the loss comes on the spawn that makes the
			// count maxBoxes + 1, the 16th crate with 15.
			if (crateControllers.Count > maxBoxes) {
				isDead = true;
				canClick = true;
				CancelInvoke ();
				Debug.Log ("TO MANY BOXES");
                sManager.Play(badFXClip);
                Invoke ("ResetLevel", 3f);
				return;
			}

		} else if (thisCrate >= 0.7f && thisCrate < 0.85f) { //15%
			// Character 0 gets carrots and any other character gets corn.
			if (charSelectedIndex == 0) {
				Instantiate (carrotPrefab, spawnPoints [rndLocation].position, Quaternion.identity);
			} else {
				Instantiate (cornPrefab, spawnPoints [rndLocation].position, Quaternion.identity);
			}
		} else { //15%
			Instantiate (powerUpPrefab, spawnPoints [rndLocation].position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Clears the board, refills life, drops the power-up, shortens spawning by 0.5 s and calls
	/// PutQ two seconds later. isDead stays true meanwhile, so Update and DestroyItem ignore
	/// events.
	/// </summary>
	public void LoadNextBg()
	{
		CancelInvoke ();
		foreach (CrateController thisCrateController in crateControllers) {
			Destroy (thisCrateController.gameObject);
		}
		crateControllers = new List<CrateController> ();

		canClick = false;
		isDead = true;

		lifeTransform.localScale = Vector3.one;

		powerOn = false;
		powerUpEffects [charSelectedIndex].SetActive (false);

		spwanTime = spwanTime - 0.5f;
        sManager.Play(goodFXClip);
        Instantiate (goodEffectPrefab, Vector3.zero, Quaternion.identity);

		Invoke ("PutQ", 2f);
	}

	/// <summary>
	/// Counts the power-up down each frame and freezes heavy crates fully again when it runs out;
	/// nothing counts while dead.
	/// </summary>
	void Update ()
	{
		if (isDead)
			return;

		if (powerOn) {
			powerOnTimeLeft = powerOnTimeLeft - Time.deltaTime;
			if (powerOnTimeLeft <= 0) {
				powerOn = false;
				powerUpEffects [charSelectedIndex].SetActive (false);
				foreach (CrateController thisCrate in crateControllers) {
					if (thisCrate.isHeavy) {
						thisCrate.thisRigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
					}
				}
			}
		}
	}
}
