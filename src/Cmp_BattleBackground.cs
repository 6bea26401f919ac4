/*
 * Reacts to battle results with a lightning particle effect and a LusterManager fade to opaque
 * black, then hands color control back when the battle is over. Initialize hides and stops the
 * lightning every time, but the listener is added only on the first initialization.
 */
using UnityEngine;

public class Cmp_BattleBackground : ComponentBase, IBattleGermesListener {

    [SerializeField]
    private ParticleSystem lightning = null;

    public override void Initialize(bool firstInit)
    {
        if(firstInit)
        {
            playObject.GetComponent<Cmp_BattleGermesGame>().AddListener(this);
        }

        lightning.gameObject.active = false;
        lightning.Stop();
    }

    #region IBattleGermesListener implementation
    public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
    {
        switch(battleEvent)
        {
            case Cmp_BattleGermesGame.BattleEvent.Lose:
                
                lightning.gameObject.active = true;                
                // Automatic color control is switched off before the black is set; the Over event
                // switches it back on.
                LusterManager.Insatnce.NeedColorControl = false;
                LusterManager.Insatnce.SetColor(new Color(0f, 0f, 0f, 1f), 0.3333f);
                lightning.Play();

                break;
            case Cmp_BattleGermesGame.BattleEvent.Win:

                lightning.gameObject.active = true;              
                LusterManager.Insatnce.NeedColorControl = false;

                // Same as Lose except for the second SetColor argument, 0.5 here against 0.3333
                // there.
                LusterManager.Insatnce.SetColor(new Color(0f, 0f, 0f, 1f), 0.5f);
                lightning.Play();

                break;
            case Cmp_BattleGermesGame.BattleEvent.Over:

                LusterManager.Insatnce.NeedColorControl = true;               

                // Over stops emission but leaves the lightning object active; only Initialize
                // deactivates it.
                lightning.Stop();

                break;
        }
    }

    #endregion
}
