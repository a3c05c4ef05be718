/*
 * A board cell holding at most one Jeton. PutCandy attaches a piece, reparents it under the cell,
 * tweens it linearly down to local y 0 and returns that duration. TakeCandy detaches the piece and
 * returns it, and isEmpty reports whether anything is held.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class Cell : MonoBehaviour
{
	[SerializeField]
	Jeton _attached;

	public GameObject[] highlights;
	public GridPoint position;

	public Jeton Attached
	{
		get { return _attached;} 
	}

	public bool isEmpty
	{
		get { return _attached == null;}
	}
	
	public float PutCandy(Jeton candy)
	{
		
		//Get time needed for the ball to get on the ground
		TimeCalculator movingCalculator = new TimeCalculator(7.4f, 0.8f);

		_attached = candy;
		candy.transform.parent = this.gameObject.transform;

		float timeNeetedForBallToGetOnGround = movingCalculator.calcTime(candy.transform.localPosition, Vector3.zero);



		candy.transform.DOKill();
		candy.transform.DOLocalMoveY(0f, timeNeetedForBallToGetOnGround).SetEase(Ease.Linear);

		return timeNeetedForBallToGetOnGround;
	}

	public Jeton TakeCandy()
	{
		Jeton candy = _attached;
		this._attached = null;

		return candy;
	}
}
