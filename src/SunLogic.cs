/*
 * Drives a sun sprite that can sink, turn into a winged dragon and rise again. Update always flaps
 * the wings, then runs the first matching state: sinking after Down, rising after Up, slow random
 * sway and drift as a dragon, or, with wings hidden, a nap clip every NAP seconds. Instance and
 * cached parts are set in Start, so other scripts reach it only after that. Refresh restores the
 * plain sun.
 */
using UnityEngine;

public class SunLogic : MonoBehaviour
{
    #region Constants

    private const float NAP = 15f;
    private const float DOWN_TIME = 5f;

    private const string NORMAL_SPRITE = "sun_0000_0";
    private const string DRAGON_SPRITE = "dragon";

    private const float WING_ROTATION_TIME = 2f;

    #endregion


    #region Properties and Variables

    public static SunLogic Instance { get; private set; }

    [SerializeField] private exSprite shineSprite;
    [SerializeField] private exSprite[] leftWings, rightWings;
    private Transform[] leftWingsTransform, rightWingsTransform;

    private exSpriteAnimation anim;
    private exSprite sprite;

    /// <summary>
    /// Seconds since the last Refresh, Down, Up or nap end; it drives both the lerps and the nap
    /// timer.
    /// </summary>
    private float time;
    private bool nap, dragon;
    /// <summary>
    /// curDown is set when sinking completes and cleared when rising completes; while set, the
    /// dragon does not drift.
    /// </summary>
    private bool down, up, curDown;

	#endregion


	/// <summary>
	/// Target wing angle in degrees; its sign flips each time the right wings reach it, so they
	/// swing between −20 and +20.
	/// </summary>
	private float maxWingRotation = 20f;

    private Vector3 normalPos, downPos, newDragonPosition;
    private Quaternion newRotation = Quaternion.identity;



    public void Refresh()
    {
        down = up = dragon = false;

        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL_SPRITE));
        transform.localPosition = normalPos;
        transform.localRotation = Quaternion.identity;
        time = 0;

		shineSprite.enabled = false;
		foreach (exSprite w in leftWings)
			w.enabled = false;
		foreach (exSprite w in rightWings)
			w.enabled = false;
	}

	/// <summary>
	/// Starts sinking from normalPos on the next Update; the dragon image and wings appear only
	/// when the sink completes.
	/// </summary>
	public void Down()
	{
        down = true;
        up = false;
		time = 0f;
	}

    /// <summary>
    /// Shows the dragon image, shine and wings at once and starts rising from downPos. The reset
    /// targets make the later sway start from no rotation and normalPos.
    /// </summary>
    public void Up()
    {
        up = true;
        down = false;
        time = 0f;

		anim.Stop();
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(DRAGON_SPRITE));
        dragon = true;

		shineSprite.enabled = true;
		foreach (exSprite w in leftWings)
			w.enabled = true;
		foreach (exSprite w in rightWings)
			w.enabled = true;

		newRotation = Quaternion.identity;
        newDragonPosition = normalPos;
    }



    #region monobehaviors

    // Use this for initialization
    void Start()
    {
        Instance = this;

		anim = GetComponent<exSpriteAnimation>();
        sprite = GetComponent<exSprite>();
        time = 0f;
        normalPos = transform.localPosition;
        // The sink distance is DOWN_TIME × 1.14 = 5.7 units straight down.
        downPos = normalPos - new Vector3(0, DOWN_TIME * 1.140f, 0);

        // вычисляем расширения массива крыльев                
        leftWingsTransform = new Transform[leftWings.Length];
        rightWingsTransform = new Transform[rightWings.Length];

        for (int i = 0; i < leftWings.Length; i++)
            leftWingsTransform[i] = leftWings[i].transform;
        for (int i = 0; i < rightWings.Length; i++)
            rightWingsTransform[i] = rightWings[i].transform;
    }

    // Update is called once per frame
    void Update()
	{
        time += Time.deltaTime;

        // при достижении границы крыла, инвертируем знак угла поворота
        if (rightWingsTransform[0].localRotation == Quaternion2DHelper.RotationWithDegrees(maxWingRotation))
            maxWingRotation *= -1;
        // At 240° per second a full 40° swing takes about 1/6 s, with left wings mirroring the
        // right. Index 0 of both wing arrays is read, so each needs at least one entry.
        float delta = 240 * Time.deltaTime;
        if (delta != 0)
        {
            foreach (Transform w in rightWingsTransform)
                w.localRotation = Quaternion.RotateTowards(w.localRotation, Quaternion2DHelper.RotationWithDegrees(maxWingRotation), delta);
            foreach (Transform w in leftWingsTransform)
                w.localRotation = Quaternion.RotateTowards(w.localRotation, Quaternion2DHelper.RotationWithDegrees(maxWingRotation * -1), delta);
        }

        if (down)
        {
            // At time 2.5 the sun is halfway, 2.85 units below normalPos; Mathf.Min holds it at
            // downPos after that.
            transform.localPosition = Vector3.Lerp(normalPos, downPos, Mathf.Min(1f, time / DOWN_TIME));
            if (time / DOWN_TIME >= 1f)
            {
                curDown = true;

                down = false;

                // изменить спрайт
                anim.Stop();
                sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(DRAGON_SPRITE));
                sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);

				// отобразить крылья
				foreach (exSprite w in leftWings)
					w.enabled = true;
				foreach (exSprite w in rightWings)
					w.enabled = true;
			}
			// Each moving phase returns early, so sway and nap checks wait until it ends.
			return;
        }
        if (up)
        {
            transform.localPosition = Vector3.Lerp(downPos, normalPos, Mathf.Min(1f, time / DOWN_TIME));
            if (time / DOWN_TIME >= 1f)
            {
                up = false;
                // дракон продолжает рандомно передвигаться в стороны
                curDown = false;
            }
			return;
        }
        if (dragon)
        {
            // рандомный поворот
            if (transform.localRotation == newRotation)
                newRotation = Quaternion2DHelper.RotationWithDegrees(Random.Range(-8f, 8f));
            // Turns at most 0.05° per frame, tied to frame count rather than time; a new target
            // within ±8° is drawn once reached.
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, newRotation, 0.05f);

            // рандомное передвижение дракона при достижении см. предыдущий пункт
            if (!curDown)
            {
                // Drifts at 0.1 units per second toward a point within ±0.1 x and ±0.3 y of
                // normalPos, picking a new one on arrival.
                if (transform.localPosition == newDragonPosition)
                    newDragonPosition = normalPos + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.3f, 0.3f));
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, newDragonPosition, Time.deltaTime * 0.1f);
            }
			return;
        }

        // Visible wings without the dragon state, as after a finished Down with no Up, hold the
        // sun here with only the wings moving.
        if (leftWings[0].enabled)
            return;

        #region карлик

        if (!nap)
        {
            // After NAP seconds the nap clip starts. When IsPaused("") reports true, the shine
            // clip resumes and the timer restarts.
            if (time > NAP)
            {
                anim.Stop();
                anim.Play("sun_nap");
                nap = true;
            }
        }
        else
        {
            if (anim.IsPaused(""))
            {
                nap = false;
                anim.Play("sun_shine");
                time = 0f;
            }
        }

        #endregion
    }

    #endregion
}
