/*
 * Drives the home-screen character's animation and wandering as a small state machine. SetViewType
 * stops the current action coroutine, records the previous state and starts the new one. Several
 * states chain back into SetViewType when they end: Walk and Run go to Stop, Stop returns to the
 * previous state, Fine returns to the previous state, and Dogeza returns to Walk. Taps escalate
 * from walking to running to a bow, and the shared isStop_ flag cancels in-flight movement.
 */
using System.Collections;
using UnityEngine;

public class MemuHomeAction : MonoBehaviour
{
	[SerializeField]
	MemuSpine spine_;

	[SerializeField]
	Transform leftPos_;

	[SerializeField]
	Transform rightPos_;

	[SerializeField]
	GameObject jBallon_;

	Coroutine coAction_;
	Coroutine coMove_;

	/// <summary>
	/// Waypoints built in Awake from the two edge transforms.
	/// </summary>
	Vector3 centerPos_ = default(Vector3);
	Vector3 centerLeftPos_ = default(Vector3);
	Vector3 centerRightPos_ = default(Vector3);

	HomeAction nowAction_;
	HomeAction prevAction_;

	bool isStop_ = false;

	/// <summary>
	/// Taps counted since the last bow; it drives the escalation in TapAction.
	/// </summary>
	int tapNum_ = 0;

	MemuFace currentFace = MemuFace.normal;

	/// <summary>
	/// Whether taps are accepted. Tired, Warning and the bow turn it off; Walk turns it back on.
	/// </summary>
	bool isTap_ = true;

	void Awake()
	{
		// Example: left x −2 and right x 2 give center 0, center-left −1 and center-right 1. The
		// midpoints are built as Vector2, so their z is 0.
		centerPos_ = new Vector3((leftPos_.position.x + rightPos_.position.x) / 2, rightPos_.position.y, rightPos_.position.z);

		centerLeftPos_ = new Vector2((centerPos_.x + leftPos_.position.x) / 2, centerPos_.y);

		centerRightPos_ = new Vector2((centerPos_.x + rightPos_.position.x) / 2, centerPos_.y);
	}

	public void SetViewType(HomeAction type, MemuFace face = MemuFace.normal)
	{
		Debug.Log("MemuType:" + type);

		prevAction_ = nowAction_;
		nowAction_ = type;
		// Cleared so the new state's movement is not cancelled by a stop request left over from
		// the previous state.
		isStop_ = false;
		
		if (coAction_ != null)
		{
			StopCoroutine(coAction_);
		}

		jBallon_.SetActive(type == HomeAction.Tired);

		switch (type)
		{
			case HomeAction.Tired:
				coAction_ = StartCoroutine(MoveTired());
				break;
			case HomeAction.Fine:
				coAction_ = StartCoroutine(MoveFine());
				break;
			case HomeAction.Warning:
				// Loops between the two inner waypoints until isStop_ is set.
				coAction_ = StartCoroutine(MoveWarring());
				break;
			case HomeAction.Walk:
				coAction_ = StartCoroutine(MoveWalk(face));
				break;
			case HomeAction.Run:
				coAction_ = StartCoroutine(MoveRun(face));
				break;
			case HomeAction.Stop:
				coAction_ = StartCoroutine(MoveStop());
				break;
			case HomeAction.Dogeza:
				coAction_ = StartCoroutine(MoveDogeza(face));
				break;
		}
	}

	IEnumerator MoveTired()
	{
		yield return null;

		spine_.SetAnimation(MemuFace.sleep, MemuBody.sleep);
		
		isTap_ = false;

		yield return new WaitForSeconds(2f);
	}

	IEnumerator MoveFine()
	{
		yield return null;

		isStop_ = true;

		spine_.SetAnimation(MemuFace.shy, MemuBody.joy, null, false);

		yield return new WaitForSeconds(2f);

		SetViewType(prevAction_);
	}

	IEnumerator MoveWarring()
	{
		yield return null;

		spine_.SetAnimation(MemuFace.panic, MemuBody.run);

		isTap_ = false;

		while (true)
		{
			if (isStop_)
			{
				yield break;
			}
			yield return StartCoroutine(Move(1f, centerRightPos_));
			yield return StartCoroutine(Move(1f, centerLeftPos_));
		}
	}

	IEnumerator MoveWalk(MemuFace face = MemuFace.normal)
	{
		isTap_ = true;

		yield return null;

		spine_.SetAnimation(face, MemuBody.walk);

		// Picks a random target on the same half of the stage the character is already on.
		float rnd = 0;
		if (transform.position.x > centerPos_.x)
		{
			rnd = Random.Range(centerPos_.x, rightPos_.position.x);
		}
		else
		{
			rnd = Random.Range(leftPos_.position.x, centerPos_.x);
		}

		yield return StartCoroutine(Move(2f, new Vector3(rnd, centerPos_.y, centerPos_.z)));

		this.SetViewType(HomeAction.Stop);
	}

	IEnumerator MoveRun(MemuFace face = MemuFace.normal)
	{
		yield return null;

		spine_.SetAnimation(face, MemuBody.run);

		float rnd = 0;
		if (transform.position.x > centerPos_.x)
		{
			rnd = Random.Range(centerPos_.x, rightPos_.position.x);
		}
		else
		{
			rnd = Random.Range(leftPos_.position.x, centerPos_.x);
		}

		yield return StartCoroutine(Move(0.5f, new Vector3(rnd, centerPos_.y, centerPos_.z)));        

		this.SetViewType(HomeAction.Stop);
	}

	IEnumerator MoveStop()
	{
		yield return null;

		isStop_ = true;

		spine_.SetAnimation(MemuFace.normal, MemuBody.idle);

		yield return new WaitForSeconds(2f);
		// A Run is never resumed after stopping; it falls back to Walk.
		if (prevAction_ == HomeAction.Run)
		{
			prevAction_ = HomeAction.Walk;
		}
		this.SetViewType(prevAction_);
	}

	IEnumerator MoveDogeza(MemuFace face)
	{
		yield return null;

		spine_.SetAnimation(face, MemuBody.bow);

		yield return new WaitForSeconds(4f);

		this.SetViewType( HomeAction.Walk);
	}

	public void TapMemu()
	{
		Debug.Log("Tap Memu");

		if (isTap_)
		{
			StartCoroutine(TapAction());
		}
	}

	IEnumerator TapAction()
	{
		// Set before anything else so any running Move loop exits on its next frame.
		isStop_ = true;
		yield return null;

		var faceList = new System.Collections.Generic.List<MemuFace>();
		faceList.Add(MemuFace.cry);
		faceList.Add(MemuFace.panic);
		faceList.Add(MemuFace.serious);
		faceList.Add(MemuFace.sleep);
		faceList.Add(MemuFace.shy);
		MemuFace face = faceList[Random.Range(0, faceList.Count)];

		// The first tap walks and later taps run. On the eleventh tap (tapNum_ above 9) the bow is
		// added to the face pool, the Dogeza state starts, the count resets and taps are disabled
		// until Walk resumes.
		if (tapNum_ > 9)
		{
			faceList.Add(MemuFace.bow);
			face = faceList[Random.Range(0, faceList.Count)];
			this.SetViewType(HomeAction.Dogeza, face);
			tapNum_ = 0;
			isTap_ = false;
		}
		else if(tapNum_ > 0)
		{
			this.SetViewType(HomeAction.Run, face);
			tapNum_++;
		}
		else
		{
			this.SetViewType(HomeAction.Walk, face);
			tapNum_++;
		}
	}

	IEnumerator Move(float moveTime, Vector3 endPos)
	{
		yield return null;

		float startTime = Time.timeSinceLevelLoad;
		Vector3 startPos = transform.position;
		// Faces the sprite by flipping x scale to −1 when moving right and 1 otherwise. Because a
		// Vector2 is assigned, the z scale becomes 0.
		transform.localScale = new Vector2(endPos.x - transform.position.x > 0 ? -1 : 1, transform.localScale.y);
		while (true)
		{
			var diff = Time.timeSinceLevelLoad - startTime;
			if (isStop_)
			{
				yield break;
			}
			// Once the time runs out, the character is snapped to endPos so it always lands
			// exactly on target.
			if (diff > moveTime)
			{
				transform.position = endPos;
				yield break;
			}
			var rate = diff / moveTime;
			transform.position = Vector3.Lerp(startPos, endPos, rate);
			yield return null;
		}
	}
}
