/*
 * Pushes the object toward startX + TargetX in step with the player's progress. A negative TargetX
 * means the component is idle.
 */
using UnityEngine;

public class Cmp_FakeRun : ComponentBase
{
	float startX;
	
	float playerStartX;
	
	exSpriteFont text;
	
	Cmp_RunnerMoveLogic runnerMoveLogic;
	Cmp_SheepMoveLogic sheepMoveLogic;
	
	float targetX = -1f;
	
	public float TargetX
	{
		get { return targetX; }
		set { targetX = value; }
	}

    public override void Initialize(bool firstInit)
    {
		startX = transform.position.x;
		targetX = -1f;
		
		PlayObject player = GameInfo.GetInstance().Player;
		if(player != null)
		{
			playerStartX = player.transform.position.x;
		}
		
		if(firstInit)
		{
			runnerMoveLogic = playObject.GetComponent<Cmp_RunnerMoveLogic>();
			sheepMoveLogic = playObject.GetComponent<Cmp_SheepMoveLogic>();
		}
	}
	
	void LateUpdate()
	{
		if(GameInfo.GetInstance().Player is PlayerFall)
		{
			targetX = -1f;
		}
		
		if(targetX < 0f)
			return;
		
		float playerX = GameInfo.GetInstance().Player.transform.position.x;
		Vector3 pos = transform.position;
		
		float finish = startX + targetX;
		// The push stops once the player is between the object and the finish, or once the object
		// has passed the finish.
		if( ((playerX > pos.x)&&(playerX < finish)) || ((pos.x > finish)))
		{
			targetX = -1f;
			return;
		}
		
		// With startX 0, targetX 10 and playerStartX -20, a player at -5 gives k 0.5. That makes
		// needX 5 (the outer Lerp with t 1 returns the inner value) and the blend weight 0.25.
		float k = (playerX - playerStartX) / (finish - playerStartX);
		
		float needX = Mathf.Lerp(pos.x, Mathf.Lerp(startX, finish, k), 1f);
		
		Vector3 v = rigidbody.velocity;
		v.x = (needX - pos.x) / Time.fixedDeltaTime;
		v = Vector3.Lerp(rigidbody.velocity, v, k*k);
		// Only a forward velocity is applied.
		if(v.x > 0f)
		{
			rigidbody.velocity = v;
		}
		
		// At the end, the final x speed is passed to the runner move logic, or to the sheep move
		// logic if there is no runner.
		if(k >= 1f)
		{
			targetX = -1f;
			if(runnerMoveLogic != null)
			{
				runnerMoveLogic.fakeSpeed = v.x;
			}
			else if(sheepMoveLogic != null)
			{
				sheepMoveLogic.fakeSpeed = v.x;
			}
		}
	}
}
