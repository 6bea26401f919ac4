/*
 * Jitters the object by STEP along x or y, with the axis picked at random per instance. A timer
 * rises by SPEED per second, and the object moves each time the parity of its integer part flips,
 * about 12 times a second. The shared startPhase alternates 0 and 1 between instances.
 */
using UnityEngine;

public class Shape : MonoBehaviour {
private const float STEP  = 0.007f;
private const float SPEED = 12.0f;

private Vector3 pos;
private float time = 0;
private bool horizontal = false;
	
static int startPhase = 0;
	
void Start ()
{
	startPhase = (startPhase + 1) % 2;
	Ix      = startPhase;
	time    = UnityEngine.Random.Range(0.0f, 1.0f);
	horizontal = UnityEngine.Random.Range(0, 2) == 0;
}

private int Ix;
void Update ()
{
	time +=  SPEED * Time.deltaTime;
	int newx = (int)time % 2;
	if (newx == Ix) return;
	Ix = newx;
		
	pos = transform.position;
	if (newx == 0) {
		if (horizontal)
			pos.x += STEP;
		else
			pos.y += STEP;
	} else {
		if (horizontal)
			pos.x -= STEP;
		else
			pos.y -= STEP;
	}
	transform.position = pos;
}
}
