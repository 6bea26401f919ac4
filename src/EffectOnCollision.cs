/*
 * Emits particles when something collides, unless the other object's tag is excluded or, when
 * tag_only is set, missing from it. It keeps emitting every 0.125 s until 0.5 s pass without a new
 * accepted hit. The component stays disabled between bursts, so Update runs only during one.
 */
using UnityEngine;

public class EffectOnCollision : MonoBehaviour
{
	#region	private vars
	
	[SerializeField]
	private ParticleSystem effect;

	[SerializeField]
	private int pCount;

	[SerializeField]
	private string[] tag_exclude;
	[SerializeField]
	private string[] tag_only;
	
	//ссылка на трансформ объекта, чтобы не дергать его постоянно
	private Transform selfTrans;
	
	//настройка тегов обнаружения коллизий
	int tag_exclude_length, tag_only_length;
	//для вызова эффекта каждые 125 мс пока работает коллизия
	float elapsedLocalTime = 0;
	//и 500мс выключаем
	float elapsedTime = 0;
	
	#endregion
	
	#region MonoBehaviour region
	private void Awake()
	{
		selfTrans = transform;
		tag_exclude_length = tag_exclude.Length;
		tag_only_length    = tag_only.Length;
		// Starts disabled so Update does not run until the first accepted collision.
		enabled = false;
	}
	private void OnCollisionEnter(Collision other)
	{
		for (int i = 0; i < tag_exclude_length; ++i)
		{
			if (other.gameObject.CompareTag(tag_exclude[i]))
				return;
		}

		bool accept = false;
		
		for (int i = 0; i < tag_only_length; ++i)
		{
			if (other.gameObject.CompareTag(tag_only[i]))
			{
				accept = true;
				break;
			}
		}

		// An empty tag_only list accepts every tag that was not excluded.
		if (tag_only_length == 0)
		{
			accept = true;
		}

		if (accept)
		{
			EmitEffect();
			// Each new hit restarts the 0.5 s window. elapsedLocalTime is kept, so the 0.125 s
			// rhythm continues from where it was.
			elapsedTime = 0;
			enabled = true;
		}
	}

	private void Update()
	{
		elapsedLocalTime += Time.deltaTime;
		elapsedTime      += Time.deltaTime;
		
		if (elapsedLocalTime > 0.125f)
		{
			EmitEffect();
			elapsedLocalTime = 0;
		}
		if (elapsedTime > 0.5f)
		{
			enabled = false;
		}
	}
	#endregion


	#region auxiliary methods
	
	void EmitEffect()
	{
		Vector3 pos = selfTrans.position;
		// Pushed 5 along z from the object before emitting.
		pos.z += 5;
		ParticleEffectManager.EmitParticle(effect, pCount, pos);
	}
	#endregion

}
