/*
 * Runs a counting quiz in two sets of measurement elements. For each element, three measurements
 * are shown in turn, and the player clicks the number button equal to the count of child objects
 * in the shown measurement. A correct answer shows the number and spawns a particle effect, and
 * goodEffectDone advances only when that effect finishes. After toAskPerSet elements the game
 * moves to the second set, and it ends in a win after both sets. Each distinct wrong button costs
 * a life.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine;
using System;
using System.Collections.Generic;

public class MeasurmentGame : MainGameScript
{
	public LifeHUD lifeHUD;
	/// <summary>
	/// Number of elements, each with three questions, asked from each set before moving on.
	/// </summary>
	public int toAskPerSet = 2;
	public AudioClip goodFX;
	public AudioClip badFX;
	public ObjectSequence[] numbers;
	public MeasurmentElement[] firstSet;
	public MeasurmentElement[] secondSet;
	public GameObject[] numberButtons;
	public GameObject[] highlights;
	public GameObject[] setParents;
	public ParticleSystemCleaner goodEffectPrefab;

	private Randomizer qRandom;
	private int currentSet;
	private int currentQ;
	private int elementIndex;
	private int setQuestionsFinished;
	private bool canClick;
	private MeasurmentElement[][] sets;
	private List<GameObject> clicked;

	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		foreach (GameObject t in numberButtons)
			t.AddComponent<MouseEventSystem>().MouseEvent += doNumberClick;

		sets = new MeasurmentElement[][]{ firstSet, secondSet };


		putQ();
	}

	private void doNumberClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick)
		{
			// Button names must be integer text. Int32.Parse throws on anything else.
			int toSet = Int32.Parse(target.name);

			// The expected answer is the child count of the shown measurement, so a measurement
			// with 4 children accepts only the button named "4".
			if (toSet == sets[currentSet][elementIndex].measurmentSets[currentQ].childCount)
			{
				canClick = false;

				numbers[currentQ].gameObject.SetActive(true);
				// Sequence children are 0-based, so answer 4 shows child 3.
				numbers[currentQ].setCurrentChildIndex(toSet - 1);

				var particleEffect = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
				particleEffect.ParticleSystemDone += goodEffectDone;

				Debug.Log("Good click!");

				sManager.Play(goodFXClip);
			}
			else
			{
				// Only the first click on each wrong button takes a life.
				if (!clicked.Contains(target))
				{
					clicked.Add(target);

					Debug.Log("Bad click!");

					sManager.Play(badFXClip);

					if (lifeHUD.decreaseLifes() == 0)
					{
						canClick = false;
						Debug.Log("END GAME BAD");
						die(0);
					}

				}

			}
		}

	}

	private void goodEffectDone(ParticleSystemEvent target)
	{
		currentQ++;

		// currentQ runs 0, 1, 2, so numbers and highlights need at least three entries. Reaching 3
		// means the current element is finished.
		if (currentQ > 2)
		{
			setQuestionsFinished++;

			// With toAskPerSet = 2, the second finished element resets the counter and moves to
			// the next set. After the second set, currentSet becomes 2 and the game is won.
			if (setQuestionsFinished >= toAskPerSet)
			{

				setQuestionsFinished = 0;
				currentSet++;

				if (currentSet >= 2)
				{
					Debug.Log("end game good!");
					die(1);
					return;
				}
				else
				{
					// Clearing the randomizer makes putQ build a new one over the next set's
					// elements.
					qRandom = null;	
					putQ();
					return;
				}

			}

			currentQ = 0;

			foreach (ObjectSequence c in numbers)
			{
				c.gameObject.SetActive(false);
			}

			elementIndex = qRandom.getRandom();

		}

		renderQuestion();

	}

	private void putQ()
	{
		
		// The randomizer is built only on the first call for each set, so later calls in the same
		// set keep drawing from it.
		if (qRandom == null)
		{
			qRandom = new EduUtils.GameUtil.Randomizer(sets[currentSet]);
		}

		foreach (GameObject h in setParents)
		{
			h.SetActive(false);
		}

		foreach (ObjectSequence n in numbers)
		{
			n.gameObject.SetActive(false);
		}


		setParents[currentSet].SetActive(true);
		currentQ = 0;
		elementIndex = qRandom.getRandom();
		renderQuestion();

	}

	private void renderQuestion()
	{

		foreach (MeasurmentElement c in sets[currentSet])
		{
			c.gameObject.SetActive(false);
		}

		foreach (GameObject i in highlights)
		{
			i.SetActive(false);
		}

		// Hides all measurements of the chosen element, so only the one for currentQ is shown.
		foreach (Transform c in sets[currentSet][elementIndex].measurmentSets)
		{
			c.gameObject.SetActive(false);
		}

		sets[currentSet][elementIndex].gameObject.SetActive(true);
		sets[currentSet][elementIndex].measurmentSets[currentQ].gameObject.SetActive(true);


		highlights[currentQ].SetActive(true);
		clicked = new List<GameObject>();
		canClick = true;
	}


}
