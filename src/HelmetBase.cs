/*
 * Base for helmet perks. On first initialization it enables the component only when the owning
 * play object matches one of the serialized player modes, keeping a typed reference for each
 * matched kind. Awake disables the component first, so a helmet whose modes match nothing never
 * gets Update or FixedUpdate. isHelmetActivated is set on every Initialize and cleared by
 * Deactivate; subclasses check it before writing their shared resolver values.
 */
using UnityEngine;

public abstract class HelmetBase : ComponentBase
{
    protected enum PlayerMode
    {
        PLAYER,
        PLAYER_BULL_RIDER,
        PLAYER_SHEEP_RIDER,
        HERMES_FIGHT
    }

    [SerializeField]
    protected PlayerMode[] playerModes;

    protected Player player;
    protected PlayerBullRider playerBullRider;
    protected PlayerSheepRider playerSheepRider;

    protected bool isHelmetActivated;

    public abstract string[] GetDescription();

    void Awake()
    {
        this.enabled = false;
    }

    public override void Initialize(bool firstInit)
    {
        PlayObject playObject = this.playObject;
        // Modes are matched only on the first initialization; later calls keep the enabled state
        // and references set then.
        if (firstInit)
        {
            foreach (PlayerMode currentMode in this.playerModes)
            {
                switch (currentMode)
                {
                    case PlayerMode.PLAYER:
                        if (playObject is Player)
                        {
                            this.enabled = true;
                            this.player = playObject as Player;
                        }
                        break;
                    case PlayerMode.PLAYER_BULL_RIDER:
                        if (playObject is PlayerBullRider)
                        {
                            this.enabled = true;
                            this.playerBullRider = playObject as PlayerBullRider;
                        }
                        break;
                    case PlayerMode.PLAYER_SHEEP_RIDER:
                        if (playObject is PlayerSheepRider)
                        {
                            this.enabled = true;
                            this.playerSheepRider = playObject as PlayerSheepRider;
                        }
                        break;
                    // HERMES_FIGHT enables the helmet for any play object and stores no reference.
                    // For example, modes {PLAYER, HERMES_FIGHT} on a PlayerBullRider: PLAYER does
                    // not match, HERMES_FIGHT enables, and every reference stays null.
                    case PlayerMode.HERMES_FIGHT:
                        this.enabled = true;
                        break;
                    // Reached only by a value outside the four named modes; it also undoes matches
                    // made by earlier entries in the list.
                    default:
                        this.enabled = false;
                        this.player = null;
                        this.playerBullRider = null;
                        this.playerSheepRider = null;
                        break;
                }
            }
        }

        this.isHelmetActivated = true;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        this.isHelmetActivated = false;
    }
}
