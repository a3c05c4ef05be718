/*
 * Runs a body-part identification round: a spoken prompt names a random body part, and the player
 * clicks the matching object in the scene. Start registers the sounds and mouse handlers and asks
 * the first question through putQ. Each correct click reveals one map piece and asks the next
 * question. When as many questions as there are map pieces have been answered, the whole map is
 * shown and the game ends with a win. Each distinct wrong part costs one life, and a loss ends the
 * game when lives reach zero.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BodyMapGame : MainGameScript
{
	public LifeHUD lifeHUD;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip[] speechFX;
	public GameObject relistenButton;
	public ParticleSystemCleaner goodEffectPrefab;

    public GameObject[] bodyParts;
	public GameObject[] mapPieces;
	public GameObject map;

	private string askingFor = "";
	private Randomizer bodyPartRandom;
	private bool canClick;
	private int asked;
	private List<GameObject> badClicks;

	private int currentBodyPartIndex;

	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip[] speechFXClip;
	private AudibleSound reListenSound;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		speechFXClip = new SoundClip[speechFX.Length];
		// Clips are added in the same order as speechFX, so speechFXClip[i] is the prompt for
		// bodyParts[i], and the two arrays must line up index by index.
		for (int i = 0; i < speechFX.Length; i++)
		{
			speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
		}



		relistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

		// getRandom returns an index into bodyParts, and that index also selects the matching
		// speech clip.
		bodyPartRandom = new Randomizer(bodyParts);
		foreach (GameObject t in bodyParts)
			t.AddComponent<MouseEventSystem>().MouseEvent += bodyMouseEvent;
		
		if (MouseEventProccessor.Instance == null)
		{
			MouseEventProccessor.createInstance();
		}

		MouseEventProccessor.Instance.captureMouseMouveEvents = true;

		putQ();
	}

	/// <summary>
	/// Does nothing between a correct click and the next question, while canClick is false. If a
	/// prompt is still playing, it is not restarted or overlapped.
	/// </summary>
	private void RelistenButtonClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick)
		{

			if (reListenSound != null)
			{
				if (!reListenSound.isPlaying)
				{
					reListenSound.Play();
				}
             }
			else
			{
				// Reached when no prompt handle exists yet. The clip follows currentBodyPartIndex,
				// so it is always the current question's prompt.
				reListenSound = sManager.Play(speechFXClip[currentBodyPartIndex]);
			}
		}

	}

	private void putQ()
	{
		// asked counts questions already posed, so with four map pieces the fifth call lands here
		// instead of asking again.
		if (asked >= mapPieces.Length)
		{
			foreach (var m in mapPieces)
			{
				m.SetActive(false);
			}

			map.SetActive(true);

			sManager.Play(goodFXClip);

			Instantiate(goodEffectPrefab, map.transform.position, Quaternion.identity);

			// The two-second wait lets the win sound and particle effect play before die(1) ends
			// the game.
			StartCoroutine(goodEnd(2));

		}
		else
		{
			currentBodyPartIndex = bodyPartRandom.getRandom();
			askingFor = bodyParts[currentBodyPartIndex].name;

			reListenSound = sManager.Play(speechFXClip[currentBodyPartIndex]);
			Debug.Log("ask for: "+askingFor);

			canClick = true;
			// Each question starts with an empty list, so a part that was a wrong answer before
			// can cost a life again.
			badClicks = new List<GameObject>();
			// Incremented after the question is set up, so during question n asked equals n, and
			// the click handler reveals mapPieces[asked - 1], the piece with index n-1.
			asked++;

		}
	}

	private IEnumerator goodEnd(float delay)
	{
		yield return new WaitForSeconds(delay);
		Debug.Log("end game good!");
		die(1);
	}

	private void activateHighlight(GameObject part)
	{
		// Assumes each body part's first child is its hover highlight.
		part.transform.GetChild(0).gameObject.SetActive(true);
	}


	private void deactivateHighlight(GameObject part)
	{
		part.transform.GetChild(0).gameObject.SetActive(false);
	}


	private void bodyMouseEvent(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.EXIT)
		{
			// Clearing every part, not only the target, keeps at most one highlight visible even
			// if enter and exit events arrive out of order.
			foreach (var m in bodyParts)
			{
				deactivateHighlight(m);
			}
		}

		if (type == MouseEventType.ENTER)
		{
			foreach (var m in bodyParts)
			{
				deactivateHighlight(m);
			}

			activateHighlight(target);
		}

		if (type == MouseEventType.UP && canClick)
		{
			if (target.name == askingFor)
			{

				Debug.Log("good click!");
				sManager.Play(goodFXClip);

				canClick = false;
				// canClick is cleared before putQ so clicks are blocked during the switch, and
				// putQ sets it again for the next question.
				mapPieces[asked - 1].SetActive(true);
				putQ();

			}
			else
			{
				//check for repeated bad clicks
				if (!badClicks.Contains(target))
				{
					Debug.Log("bad click!");
					sManager.Play(badFXClip);

					// A life is taken only on the first wrong click on a given part. Clicking the
					// same wrong part again is ignored.
					if (lifeHUD.decreaseLifes() == 0)
					{
						canClick = false;
						Debug.Log("END GAME BAD");
						die(0);
						return;
					}

					badClicks.Add(target);
				}

			}
		}
	}
}
