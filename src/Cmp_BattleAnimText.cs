/*
 * Drives the on-screen battle text from battle events: a countdown model (1, 2, 3, fight), a tap
 * hint, and a win or lose banner. On each Initialize the three models are hidden and reparented to
 * the UI camera, 20 units along its local z; Deactivate moves them back under this object. The tap
 * hint is shown only while isFirstTime holds, from the first initialization until the first Win.
 * While it holds, Update keeps the hint pinned to the static tapTargetPosition.
 */
using UnityEngine;

public class Cmp_BattleAnimText : ComponentBase, IAnimEventListener, IBattleGermesListener
{
    const string ANIM_NAME_COUNTER_1 = "1";
    const string ANIM_NAME_COUNTER_2 = "2";
    const string ANIM_NAME_COUNTER_3 = "3";
    const string ANIM_NAME_COUNTER_FIGHT = "fight";
    const string ANIM_NAME_TAP_LOOP = "Loop";
    const string ANIM_NAME_TAP_TAP = "Tap";
    const string ANIM_NAME_RESOULT_WIN = "Win";
    const string ANIM_NAME_RESOULT_LOSE = "Lose";

    [SerializeField]
    private ModelSheme fight123 = null;
    [SerializeField]
    private ModelSheme tap = null;
    Vector3 tapPosition = Vector3.zero;
    [SerializeField]
    private ModelSheme winLose = null;

    /// <summary>
    /// Set to true only on the first initialization and cleared only by Win, so a Lose keeps the
    /// tap hint for the next battle.
    /// </summary>
    bool isFirstTime = true;

    /// <summary>
    /// Shared position the tap hint copies each frame while isFirstTime is true; only x and y are
    /// used, and z comes from the hint's own local position.
    /// </summary>
    public static Vector3 tapTargetPosition = Vector3.zero;    

    ModelSheme[] textModels = null;

    public override void Initialize(bool firstInit)
    {
        if(firstInit)
        {            
            // Listener registration and the model array are set up once, so repeated Initialize
            // calls add no duplicate listener.
            Cmp_BattleGermesGame.Instance.AddListener(this);

            textModels = new ModelSheme[3];
            textModels[0] = fight123;
            textModels[1] = tap;
            textModels[2] = winLose;            

            // When the one-shot Tap animation finishes a cycle, AnimCycleEvent switches the hint
            // to its Loop animation.
            tap.AddCycleEvent(ANIM_NAME_TAP_TAP, this);

            isFirstTime = true;
        }        

        // This part runs on every Initialize: all text is hidden and attached to the UI camera at
        // local z = 20.
        Transform camTransform = UIComponentCamera.GetInstance().camera.transform;

        for(int i =0, imax = textModels.Length; i < imax ; ++i)
        {
            textModels[i].gameObject.SetActiveRecursively(false);

            Transform mdTransform = textModels[i].transform;
            mdTransform.parent = camTransform;            
            mdTransform.localPosition = new Vector3(0f, 0f, 20f);
        }
    }

    public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
    {
        switch(battleEvent) 
        {
            case Cmp_BattleGermesGame.BattleEvent.Ready:          
                break;
            case Cmp_BattleGermesGame.BattleEvent.Steady:
                
                fight123.gameObject.SetActiveRecursively(true);
                fight123.Play(ANIM_NAME_COUNTER_1);
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.SteadySheep:
             
                fight123.Play(ANIM_NAME_COUNTER_2);
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.SheepsOut:

                fight123.Play(ANIM_NAME_COUNTER_3);

                // On SheepsOut, data must hold a boxed Vector3; its z is replaced by the hint's
                // current local z, so only x and y come from the event.
                if (isFirstTime)
                {
                    Vector3 tp = (Vector3)data;
                    tp.z = tap.transform.localPosition.z;

                    tapPosition = tp;
                }
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.Fight:
                
                fight123.Play(ANIM_NAME_COUNTER_FIGHT);                
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.Start:
                
                // The hint appears when play starts only until the first win, and a sheep tap or
                // Final hides it again.
                if (isFirstTime)
                {
                    tap.gameObject.SetActiveRecursively(true);
                    tap.transform.localPosition = tapPosition;
                    tap.Play(ANIM_NAME_TAP_TAP);
                }
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.SheepTap:
                
                if (isFirstTime)
                {
                    tap.gameObject.SetActiveRecursively(false);
                }
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.Final:

                if (isFirstTime)
                {
                    tap.gameObject.SetActiveRecursively(false);
                }
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.Win:

                winLose.gameObject.SetActiveRecursively(true);
                winLose.Play(ANIM_NAME_RESOULT_WIN);

                // Clearing the flag stops the tap hint from being shown or moved again for the
                // life of this component.
                isFirstTime = false;
                
                break;
            case Cmp_BattleGermesGame.BattleEvent.Lose:
                
                winLose.gameObject.SetActiveRecursively(true);
                winLose.Play(ANIM_NAME_RESOULT_LOSE);

                break;
            case Cmp_BattleGermesGame.BattleEvent.NONE:
                break;
        }
    }

    void Update()
    {
        if(isFirstTime)
        {
            // Copies the static target into the hint every frame while the flag is set, keeping
            // the hint's own z.
            tapTargetPosition.z = tap.transform.localPosition.z;
            tapPosition = tapTargetPosition;
            tap.transform.localPosition = tapPosition;
        }
    }

    public override void Deactivate()
    {
        Transform tTransform = transform;

        // Reparents the models back under this object so they are no longer children of the UI
        // camera after deactivation.
        for (int i = 0, imax = textModels.Length; i < imax; ++i)
        {
            textModels[i].transform.parent = tTransform;            
        }
    }

    #region IAnimEventListener implementation

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_NAME_TAP_TAP:
                tap.Play(ANIM_NAME_TAP_LOOP);
                break;
        }
    }    

    #endregion
}
