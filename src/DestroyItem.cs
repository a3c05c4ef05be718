/*
 * Destroys everything that enters this object's trigger and scores crates on the way. It shares
 * the crate list, score and death flag with PushTheBoxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;

public class DestroyItem : MonoBehaviour {
	public PushTheBoxes mainScript;

	void Start () {
		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += DestroyItemTriggerEntered;
	}

	private void DestroyItemTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (mainScript.isDead)
			return;

		if (other.name.Contains ("crates")) {
			CrateController thisCrateController = other.gameObject.GetComponent<CrateController> ();
			// Only crates still in the list score, so an untracked crate earns nothing but is
			// still destroyed.
			if (mainScript.crateControllers.Contains (thisCrateController)) {
				mainScript.crateControllers.Remove (thisCrateController);
				mainScript.score++;
				if (mainScript.score >= mainScript.scoreToWinLevel) {
					mainScript.LoadNextBg ();
				}
			}
		}
		Destroy (other.gameObject);
	}
}
