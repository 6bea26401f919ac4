/*
 * A sprite that, once shown, flies from its starting local position toward endPos at speed units
 * per second, then hides and snaps back. The start is captured in Awake, so it is wherever the
 * object was placed in the scene.
 */
using UnityEngine;

public class Meteor : MonoBehaviour
{
	[SerializeField]private Transform endPos;

	private Transform selfTransform;
	private Vector3 startPos;

	private exSprite sprite;

	private bool isMoving;

	[SerializeField] private float speed = 0.4f;


	public void Show()
	{
		// A meteor already in flight ignores Show, so a repeat call does not restart it.
		if (isMoving)
			return;
		selfTransform.localPosition = startPos;
		sprite.enabled = isMoving = true;
	}

	public void Hide()
	{
		sprite.enabled = isMoving = false;
		selfTransform.localPosition = startPos;
	}


	void Update()
	{
		if (isMoving == false)
			return;
		selfTransform.localPosition = Vector3.MoveTowards(selfTransform.localPosition, endPos.localPosition, Time.deltaTime * speed);
		if (selfTransform.localPosition == endPos.localPosition)
			Hide();
	}

	void Awake()
	{
		selfTransform = transform;
		startPos = selfTransform.localPosition;
		sprite = GetComponent<exSprite>();
	}
}
