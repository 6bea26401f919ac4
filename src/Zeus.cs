/*
 * Singleton for a character built from several sprites. Show(Casual) slides him in with the ShowUp
 * interpolation and shows only the body. Lightnig and Angry also show hand, fist and browns,
 * picking the fist sprite by name. After the slide ends, Update bobs him between rest and DELTA_Y
 * below it. While he is shown with the battle flag on, Update also flashes two lightning sprites
 * in bursts.
 */
using UnityEngine;

public class Zeus : MonoBehaviour, IInterpolationListener
{
	public bool Showed
	{
		get; private set;
	}
	
	public bool AphineShowed
	{
		get; private set;
	}
	
	public float LightInterpol
	{
		get
		{
			// Exposes the lighting interpolator's current Interpol value.
			return lighting.Interpol;
		}
	}
	
	public static Zeus Instance
	{
		get; private set;
	}
	
	[SerializeField] private exSprite zeus, browns, hand, fist, light1, light2, aphine;
	[SerializeField] private Interpolator lighting;
	
	private bool isMoving;
	
	private Interpolator inter;
	
	private Transform selfTransform;
	
	private Vector3 normalPos, newPos;
	
	private const string NORMAL_FIST = "zeus_fist";
	private const string LIGHTING_FIST = "zeus_lighthand";
	
	private const float DELTA_Y = 0.2f, HIDE_Y = 3;
	
	private ZeusType currentState;
	
	/// <summary>
	/// Casual does nothing if already shown. Angry first runs a Casual Show when hidden so the
	/// slide plays. Lightnig shows the parts without the slide. Every path that does not return
	/// early marks him shown and records the type.
	/// </summary>
	public void Show(ZeusType type = ZeusType.Casual)
	{
		switch (type)
		{ 
		case ZeusType.Casual:
		{
			if (this.Showed)
				return;
			
			
			this.isMoving = false;
			
			inter.SetState(InterpolationState.ShowUp);
			inter.Play();
		
		
			zeus.enabled = true;
		
			fist.enabled = browns.enabled = hand.enabled = false;
		}
		break;
		
		case ZeusType.Lightnig:
		{
			fist.enabled = hand.enabled = browns.enabled = zeus.enabled = true;
			
			fist.SetSprite(fist.atlas, fist.atlas.GetIndexByName(LIGHTING_FIST));
		}
		break;
			
		case ZeusType.Angry:
		{
			if (!this.Showed)
				Show();
			
			fist.enabled = hand.enabled = browns.enabled = zeus.enabled = true;
			
			fist.SetSprite(fist.atlas, fist.atlas.GetIndexByName(NORMAL_FIST));
		}
		break;
		}
		
		Showed = true;
		currentState = type;
	}
	
	public void ShowAphine()
	{
		aphine.enabled = true;
		AphineShowed = true;
	}
	
	public void ShowLighting()
	{
		lighting.SetState(InterpolationState.ShowUp);
		lighting.Play();
		
		lighting.GetComponentInChildren<exSprite>().enabled = true;
	}
	
	/// <summary>
	/// Flicker state: switchCount counts the toggles left in a burst, and lightDelay is the pause
	/// left before the next burst.
	/// </summary>
	private bool showLightingBattleGermes = true;
	private float lightDelay;
	private int switchCount = 10;
	private int frames;
	
	public void ShowLightingBattleGermes(bool show)
	{
		// Stores the flag and, when it is false, turns both lights off straight away.
		if (!(this.showLightingBattleGermes = show))
		{
			light1.enabled = false;
			light2.enabled = false;
		}
	}
	
	public void Hide()
	{
		// Show never turns the flicker back on; only ShowLightingBattleGermes(true) does.
		showLightingBattleGermes = false;
		
		isMoving = false;
		Showed = false;
		AphineShowed = false;
		// Parked HIDE_Y above the rest point, which is where the ShowUp interpolation starts from.
		selfTransform.localPosition = normalPos + new Vector3(0, HIDE_Y, 0);
		
		foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
			sprite.enabled = false;
	}

	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		switch (state)
		{
		case InterpolationState.ShowUp:
			this.isMoving = true;
			this.newPos = normalPos;
			break;
		}
	}
	
	void Update()
	{
		if (showLightingBattleGermes && Showed)
		{
			frames ++;
			// Toggles every 5th frame once the pause has run out. Ten toggles make a burst of
			// about 50 frames, and then both lights go off for 2 s.
			if (frames % 5 == 0 && lightDelay < 0)
			{
				switchCount --;
				
				light1.enabled = !light1.enabled;
				// Set from the new light1 state, so exactly one light shows during a burst.
				light2.enabled = !light1.enabled;
				
				if (switchCount == 0)
				{
					lightDelay = 2;
					light1.enabled = false;
					light2.enabled = false;
					switchCount = 10;
				}
			}
			
			lightDelay -= Time.deltaTime;
		}
		
		if (!this.isMoving)
			return;
		
		// Having reached its target, the next target is rest minus DELTA_Y if he is at rest
		// height, else rest again. At 0.1 units per second each 0.2 leg takes 2 s. MoveTowards
		// ends exactly on the target, so the equality test is reached.
		if (selfTransform.localPosition == newPos)
			newPos = normalPos + new Vector3(0, newPos.y == normalPos.y ? -DELTA_Y : 0, 0);
		
		selfTransform.localPosition = Vector3.MoveTowards(selfTransform.localPosition, newPos, Time.deltaTime * 0.1f);
	}
	
	private void Awake()
	{
		Instance = this;
		
		inter = GetComponent<Interpolator>();
		inter.SetListener(this);
		
		selfTransform = this.transform;
		normalPos = selfTransform.localPosition;
		
		// The slide runs from HIDE_Y above the rest point down to it, and the object starts at the
		// upper end, hidden.
		inter.SetTo(normalPos);
		selfTransform.localPosition += new Vector3(0, HIDE_Y, 0);
		inter.SetFrom(selfTransform.localPosition);
	}
}
