/*
 * Singleton for a mountain sprite and a fire sprite. Show enables the mountain at one of two
 * depths, and ShowFire makes Update grow the fire's width in step with
 * Zeus.Instance.LightInterpol. Hide stops the growth, returns the mountain to the rear depth and
 * disables every sprite in the hierarchy.
 */
using UnityEngine;

public class LeftMountain : MonoBehaviour
{
    #region Constants and Properties

	private const float Z_BACK = 1f;
	private const float Z_FRONT = 0.3f;

	private const float NORMAL_SCALE = 0.023f;

    public static LeftMountain Instance { get; private set; }

	[SerializeField]private exSprite fire;
	[SerializeField]private exSprite sprite;

    #endregion


	private bool needScale;



	public void Show(bool front)
	{
		sprite.enabled = true;
		Vector3 v = sprite.transform.localPosition;
		v.z = front ? Z_FRONT : Z_BACK;
		sprite.transform.localPosition = v;
	}

	public void ShowFire()
	{
		needScale = true;

		fire.scale = new Vector3(0f, NORMAL_SCALE);
	}

	public void Hide()
	{
		needScale = false;
		Vector3 v = sprite.transform.localPosition;
		v.z = Z_BACK;
		sprite.transform.localPosition = v;
		foreach (exSprite s in GetComponentsInChildren<exSprite>())
			s.enabled = false;
	}


    void Awake()
    {
        Instance = this;
    }


	private void Update()
	{
		if (needScale)
		{
			// The first frame after ShowFire only enables the zero-width fire; scaling starts on
			// the next frame.
			if (fire.enabled == false)
			{
				fire.enabled = true;
			}
			else
			{
				// Width follows the interpolation while height stays fixed, so at 0.5 the width is
				// 0.0115. Growth ends only when the value is exactly 1.
				fire.scale = new Vector3(Mathf.Lerp(0, NORMAL_SCALE, Zeus.Instance.LightInterpol), NORMAL_SCALE);

				if (Zeus.Instance.LightInterpol == 1f)
					needScale = false;
			}
		}
	}
}
