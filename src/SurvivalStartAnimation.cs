/*
 * Runs the opening of a survival level. StartAnimation moves the position down to ground height,
 * spawns and plays the start-animation character, and shows the tutorial. EndAnimation hides that
 * character and passes control to the controller's SurvivalStart. Instance returns the object
 * registered in Awake, or searches the scene if it is read before Awake runs.
 */
using UnityEngine;

public class SurvivalStartAnimation : MonoBehaviour
{
    [SerializeField]
    private FM_Controller fmController;
    
    private PerseyStart playerStart;

    public PerseyStart PlayerStart
    {
        get
        {
            return playerStart;
        }
    }

    public static SurvivalStartAnimation Instance
    {
        get 
        {
            if (instance == null)
            {
                instance = (SurvivalStartAnimation)FindObjectOfType(typeof(SurvivalStartAnimation));
            }

            return instance;
        }
    }

    private static SurvivalStartAnimation instance = null;

    void Awake() {
        instance = this;
    }

    public void StartAnimation(Vector3 position)
    {
        position.y = Ground.GetInstance().GetHeighGround();
        CreateCharacters(position);

        GameTutorial.Instance.Show();
    }


    void CreateCharacters(Vector3 position)
    {
		playerStart = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/_persey/StartAnim",
			position, Quaternion.identity, null, false)
			as PerseyStart;
        playerStart.Play();
    }

    /// <summary>
    /// The null checks let this run even when StartAnimation was never called or no controller is
    /// assigned.
    /// </summary>
    public void EndAnimation()
    {
        if (playerStart != null)
        {
            playerStart.Hide();
        }

        if (fmController != null)
        {
            fmController.SurvivalStart();
        }
    }
}
