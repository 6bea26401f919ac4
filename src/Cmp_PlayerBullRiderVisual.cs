/*
 * Animates the bull-riding model. On the first initialization it finds the bull mesh and the cloak
 * sprite among its children by name, hands the head and the cloak to the rider model, and
 * registers for StartFly. Every initialization, and each StartFly notice, then starts the fly
 * animations on the bull, the cloak and the rider.
 */
using UnityEngine;

public class Cmp_PlayerBullRiderVisual : Cmp_VisualBase, IPlayerBullRider {
    #region Const

	//Mesh names, используются для создания ссылки на Mesh that should be changed
	private const string MODEL_BULL_NAME = "mdlBull";
    private const string EX_PERSEY_BODY_NAME = "exPerseyBody";
    private const string EX_CLOAK_NAME = "exCloak";

    private const string ANIM_BULL_FLY = "fly";
    private const string EX_ANIM_CLOAK_FLY = "anim_cloak_animal";

    private const string MODEL_BODY_NAME = "body";
    #endregion Const

    #region Fields
    //Ссылка на меш
    private ModelSheme m_mdlBull;
    private exSpriteAnimation m_exCloak;

    [SerializeField]
    private ModelSheme m_modelBullRider;

    [SerializeField]
    private Cmp_PlayerBullRiderHead m_modelHead;

    private PlayerBullRider m_playerBullRider;

    #endregion Fields

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        Transform tr = transform;

        if (firstInit)
        {
            // FindChild gives null when no child has that name, so GetComponent would then throw;
            // both children must exist under this transform.
            m_mdlBull = tr.FindChild(MODEL_BULL_NAME).GetComponent<ModelSheme>();
            m_exCloak = tr.FindChild(EX_CLOAK_NAME).GetComponent<exSpriteAnimation>();

            m_modelBullRider.AddObjectToParent(m_modelHead.transform, 0);
            m_modelBullRider.AddObjectToParent(m_exCloak.transform, 1);

            m_playerBullRider = playObject.GetComponent<PlayerBullRider>();
            m_playerBullRider.AddListener(this);
        }

        StartFly(); 
    }


    public void StartFly()
    {
        m_mdlBull.Play(ANIM_BULL_FLY);
        m_exCloak.Play(EX_ANIM_CLOAK_FLY);
        m_modelBullRider.Play(ANIM_BULL_FLY);
    }

}
