/*
 * Shows the overlay while the mouse is over this object's collider and hides it on exit.
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;

public class SelectCharConroller : MonoBehaviour
{
	public GameObject overlay;

	private void OnMouseEnter() {
		if (!overlay.activeSelf) {
			overlay.SetActive (true);
		}
	}
	private void OnMouseExit() {
		if (overlay.activeSelf) {
			overlay.SetActive (false);
		}
	}
}
