/*
 * Shows a "bonus N coins!" text that grows for MAX_TIME seconds, fades during the second half, and
 * then hides itself. PlayCombo resets the text, colour, scale and timer, and Update animates from
 * there.
 */
using UnityEngine;

public class ComboEnd : MonoBehaviour
{
	private const float MAX_TIME = 1.5f;
	
	private Transform selfTransform;
	private Vector3   camPos;
	private exSpriteFont exText;
	private Color color = new Color(1f, 1f, 0f, 1f);
	private Vector2 defaultScale;
	
	private float time = 0;
	
	void Awake()
	{
		selfTransform	= transform;
		// The camera position is read once here, so later camera movement does not move where
		// combos appear.
		camPos           = UIComponentCamera.GetInstance().transform.position;
		exText           = GetComponent<exSpriteFont>();
		defaultScale     = exText.scale;
	}
	
	public void PlayCombo(int coins)
	{
		Vector3 pos = camPos;
		pos.z = 0f;
		
		exText.enabled = true;
		selfTransform.position = pos;
		exText.scale = defaultScale;
		exText.text = "bonus " + coins + " coins!";
		time = 0;
		
		color.a = 1f;
		exText.botColor = color;
		exText.topColor = color;
	}
	
	void Update()
	{
		time += Time.deltaTime;
	
		if (time < MAX_TIME)
		{
			if (time > 0.75f)
			{
				// k rises from 0.5 at 0.75 s to 1 at 1.5 s. At time 1.125, k is 0.75, alpha is
				// 0.05 and the scale factor is 1 + 0.75 + 3.75 = 5.5.
				float k = 2 * time / MAX_TIME - 1;
				
				color.a = 0.8f - k;
				exText.botColor = color;
				exText.topColor = color;
				exText.scale = defaultScale * (1f + (time/MAX_TIME) + 5 * k);
			}
			else
				exText.scale = defaultScale * (1f + time / MAX_TIME);
		}
		else
		{
			exText.enabled = false;
		}
	}
}
