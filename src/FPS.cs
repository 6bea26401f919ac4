/*
 * While the level is playing, counts frames per roughly one-second interval. It shows the current
 * count, the min-max of a three-interval average and the overall average on a sprite font, tinted
 * by the current rate.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class FPS : MonoBehaviour
{
	private float accum = 0;
	private int frames = 0;
	private float timeleft = 0;
	private int allFrames = 0;
	private int seconds = 0;
	private int minFPS = 0;
	private int maxFPS = 0;
	
	[SerializeField]
	private exSpriteFont font;
	[SerializeField]
	private Color goodColor; 
	[SerializeField]
	private Color mediumColor; 
	[SerializeField]
	private Color badColor;
	
	public float updateInterval = 0.5F;
	private string oldFPS = string.Empty;
	
	/// <summary>
	/// The -60 start values mark empty slots, so min and max update only once two earlier intervals
	/// exist.
	/// </summary>
	private int fps_A = -60;
	private int fps_B = -60;
	private int fps_C = -60;
	
	void Awake ()
	{
		Application.targetFrameRate = 60;
		useGUILayout = false;
		allFrames = 0;
		seconds = 0;
	}
	
	void Start ()
	{
		timeleft = 1f;
		frames = 0;
		minFPS = 60;
		maxFPS = 0;
		
		font.text = "fps...";
	}
	
	void Update ()
	{
		if(Time.timeScale <= 0 ||
		   (MainThread.GetInstance() != null && !MainThread.GetInstance().IsLevelPlaying))
			return;
		
		// Dividing by timeScale undoes time scaling, so intervals follow real time.
		timeleft -= Time.deltaTime/(Time.timeScale > 0 ? Time.timeScale : 1);
		++frames;
		if (timeleft <= 0.0)
		{	
			// Counts above 60, the target frame rate set in Awake, are capped.
			frames = Mathf.Min(60, frames);
			
			fps_A = fps_B;
			fps_B = fps_C;
			fps_C = frames;
			
			if (fps_A > -1 && fps_B > -1)
			{
				minFPS = Mathf.Min(minFPS, (fps_A + fps_B + fps_C) / 3);
				maxFPS = Mathf.Max(maxFPS, (fps_A + fps_B + fps_C) / 3);
			}
			
			allFrames += frames;
			seconds++;
			string newFPS = frames + " (" + minFPS + "-" + maxFPS + ") (" + (allFrames / seconds) + ") fps";
			
			if (oldFPS != newFPS && fps_A > -1 && fps_B > -1)
			{
				font.text = oldFPS = newFPS;
				
				Color top;
				
				// The colour is the bad colour below 31, blends to the medium colour at 45 and to
				// the good colour at 60. For example, 40 frames give Lerp(bad, medium, 10/15).
				if(frames < 31)
				{
					top = badColor;
				}
				else if(frames < 45)
				{
					top = Color.Lerp(badColor, mediumColor, (frames - 30f) / 15f);
				}
				else
				{
					top = Color.Lerp(mediumColor, goodColor, (frames - 45f) / 15f);
				}
				
				Color bot = top*0.75f;
				bot.a = 1;
				
				font.topColor = top;
				font.botColor = bot;
			}
			
			timeleft = 1f;
			frames = 0;	
		}
	}
}
