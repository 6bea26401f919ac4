/*
 * Player object that fires sheep bullets with a slingshot gesture on pointer 1. In
 * UpdateBulletSheep, a press records the start point and the time, and slows time to 0.2. Dragging
 * sizes power from the drag length and aims the arrow. A release, or holding past 1000 ms,
 * restores time and spawns a SheepBullet whose velocity follows the drag direction. Each shot uses
 * up one of GameInfo's sheep bullets. UpdateEvent is the entry point and calls UpdateBulletSheep;
 * UpdateBulletCoin follows the same shape without the slow motion.
 */
using UnityEngine;
using System;

public class PlayerExtenser : PlayObject 
{
    private bool touchBegined;
    private Vector3 touchDown = Vector3.zero;
    private Vector3 touchCurrent = Vector3.zero;
    /// <summary>
    /// Power is always clamped to the range 20 to 35 before it is used.
    /// </summary>
    private float power = 10f;

    private int touchDownId = -1;

    [SerializeField]
    PlayerArrow playerArrow;

    [SerializeField]
    Transform parentForArrow;

    [SerializeField]
    Vector3 anchor;

    public override void Initialize( bool firstInit )
    {	
        base.Initialize(firstInit);

        if (playerArrow != null)
            playerArrow.SetSpriteEnabled(false);

        (PropertiesResolverLevitation.ValueIsPlayerSheepRider) = false;
    }

    public override string GetKeyName()
    {
        return "unknownKeyName";
    }

    protected void CancelBulletSheep()
    {
        touchBegined = false;
    }

    /// <summary>
    /// Returns true only when at least one sheep bullet is left and pointer 1 was pressed this
    /// frame.
    /// </summary>
    protected bool IsSkipJump()
    {
        if ( GameInfo.GetInstance().SheepBulletCount < 1 )
        { 
            return false;
        }
        
        if ( InputSwitcher.GetPointerDown(1) )
        {
           return true;
        }

        return false;
    }

    /// <summary>
    /// Tick count in milliseconds at the last press; the long-press test compares against it.
    /// </summary>
    private int lastTick = 0;

    protected bool UpdateEvent()
    {
        UpdateBulletSheep();

        return true;
    }

    bool UpdateBulletCoin()
    {
        if ( Time.timeScale < 0.01f )
            return false;

        if ( InputSwitcher.GetPointerMove(1) )
        {
            touchCurrent = InputSwitcher.GetPointerPosition(1);
        }

        if ( InputSwitcher.GetPointerDown(1) )
        {
            touchDown = InputSwitcher.GetPointerPosition(1);
            touchBegined = true;
        }
        
        Vector3 pos = Vector3.zero;

        if (touchBegined &&  InputSwitcher.GetPointerMove(1) )
        {
            pos = InputSwitcher.GetPointerPosition(1);

            Vector3 posf = Camera.mainCamera.ScreenToWorldPoint(pos);
            Vector3 downf = Camera.mainCamera.ScreenToWorldPoint(touchDown);

            Vector3 delta = posf - downf;
            delta.z = 0f;
            touchCurrent = pos;

            // Drag length times 4, clamped: length 6 gives 24, length 3 gives 12 and is raised to
            // 20, length 10 gives 40 and is cut to 35.
            power = delta.magnitude * 4f;
            if (power < 20f)
                power = 20;
            else if (power > 35f)
                power = 35;

            if (playerArrow != null)
            {
                playerArrow.SetSpriteEnabled(true);
                delta.Normalize();
                // The arrow's distance from the anchor is 0.3 + power / 20, so 1.3 at power 20 and
                // 2.05 at power 35.
                delta *= 0.3f + power / 20f;
                playerArrow.SetPositionLocal(delta.x + anchor.x, delta.y + anchor.y);
                // Adding 180 degrees turns the arrow to point opposite the drag direction.
                playerArrow.SetRotation2D(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg + 180f);
            }
            else
            {
                Debug.LogError("no sheepBulletDirection");
            }
        }

        Vector3 releasePos = Vector3.zero;

        // Masking with Int32.MaxValue keeps the tick count non-negative.
        int timeTicks = System.Environment.TickCount & System.Int32.MaxValue;
        bool isLongPress = (timeTicks - lastTick) > 1000 && touchBegined  ;
        if ( (InputSwitcher.GetPointerUp(1) && touchBegined) || isLongPress  )
        {
            releasePos = InputSwitcher.GetPointerPosition(1);

            if (playerArrow != null)
                playerArrow.SetSpriteEnabled(false);

            Vector3 posf = Camera.mainCamera.ScreenToWorldPoint(releasePos);
            Vector3 downf = Camera.mainCamera.ScreenToWorldPoint(touchDown);

            Vector3 delta = posf - downf;
            delta.z = 0f;

            touchBegined = false;
            Time.timeScale = 1f;

            // Drags shorter than about 0.71 world units (squared length under 0.5) fire nothing.
            // Time scale and touch state are already reset by then.
            if (delta.sqrMagnitude < 0.5f)
                return false;

            PlayObject bullet = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepBullet", rigidbody.position, rigidbody.rotation, null);

            if (bullet)
            {   
                Debug.Log("Power = " + power);

                // Velocity is the unit drag direction times power, plus the player's horizontal
                // velocity. For example, a drag (1, 0), power 25 and player x velocity 8 give (33,
                // 0).
                Vector2 d = new Vector2(delta.x, delta.y);
                d.Normalize();
                d *= power;
                d.x += rigidbody.velocity.x;
                bullet.rigidbody.velocity = d;
                GameInfo.GetInstance().SheepBulletCount--;

                // An AudioSource is added to the object the first time one is needed.
                AudioSource source = this.gameObject.GetComponent<AudioSource>();
                if (source == null)
                    source = this.gameObject.AddComponent<AudioSource>();
                source.volume = 1;

                SoundsPlayer.Instance.PlayFolder(source, "Objects/Sheep/Fly/Start", QueueType.NotEnqueueForce);

                SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, "Hero/JumpOn/Happy");
            }
        }

        return true;
    }

    bool UpdateBulletSheep()
    {
        // With no bullets left, or time nearly frozen, no input is read at all.
        if( Time.timeScale < 0.01f || GameInfo.GetInstance().SheepBulletCount < 1)
            return false;

        if( InputSwitcher.GetPointerMove(1) )
        {
            touchCurrent = InputSwitcher.GetPointerPosition(1);

            // The press is read only inside the move branch, so it registers only on a frame where
            // GetPointerMove(1) also reports true.
            if( InputSwitcher.GetPointerDown(1) )
            {
                touchDown = InputSwitcher.GetPointerPosition(1);
                touchBegined = true;
                // Slow motion starts on press, is reapplied on every aiming frame, and is restored
                // to 1 on release.
                Time.timeScale = 0.2f;
                // Stores the press time that the long-press test measures from.
                lastTick = System.Environment.TickCount & System.Int32.MaxValue;
            }

            Vector3 pos = Vector3.zero;

            if( touchBegined )
            {
                if( InputSwitcher.GetPointerMove(1) )
                {
                    pos = InputSwitcher.GetPointerPosition(1);
                }

                Time.timeScale = 0.2f;

                Vector3 posf = Camera.mainCamera.ScreenToWorldPoint(pos);
                Vector3 downf = Camera.mainCamera.ScreenToWorldPoint(touchDown);

                Vector3 delta = posf - downf;
                delta.z = 0f;

                power = delta.magnitude * 4f;
                if( power < 20f )
                {
                    power = 20;
                }
                else if( power > 35f )
                {
                    power = 35;
                }

                if( playerArrow != null )
                {
                    playerArrow.SetSpriteEnabled(true);
                    delta.Normalize();
                    delta *= 0.3f + power / 20f;
                    playerArrow.SetPositionLocal(delta.x + anchor.x, delta.y + anchor.y);
                    playerArrow.SetRotation2D(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg + 180f);
                }
                else
                {
                    Debug.LogError("no sheepBulletDirection");
                }
            }
        }

        Vector3 releasePos = Vector3.zero;

        int timeTicks = System.Environment.TickCount & System.Int32.MaxValue;
        bool isLongPress = (timeTicks - lastTick) > 1000 && touchBegined;
        if( (InputSwitcher.GetPointerUp(1) && touchBegined) || isLongPress )
        {
            releasePos = InputSwitcher.GetPointerPosition(1);

            // On a long press, the last tracked pointer position is used as the release point.
            if( isLongPress )
            {
                releasePos = touchCurrent;
            }

            if( playerArrow != null )
            {
                playerArrow.SetSpriteEnabled(false);
            }

            Vector3 posf = Camera.mainCamera.ScreenToWorldPoint(releasePos);
            Vector3 downf = Camera.mainCamera.ScreenToWorldPoint(touchDown);

            Vector3 delta = posf - downf;
            delta.z = 0f;

            touchBegined = false;
            Time.timeScale = 1f;

            if( delta.sqrMagnitude < 0.5f )
                return false;

            PlayObject bullet = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepBullet", rigidbody.position, rigidbody.rotation, null);

            if( bullet )
            {   
                Debug.Log("Power = " + power);
                Vector2 d = new Vector2(delta.x, delta.y);
                d.Normalize();
                d *= power;
                d.x += rigidbody.velocity.x;
                bullet.rigidbody.velocity = d;
                GameInfo.GetInstance().SheepBulletCount--;
                AudioSource source = this.gameObject.GetComponent<AudioSource>();
                if( source == null )
                    source = this.gameObject.AddComponent<AudioSource>();
                source.volume = 1;
                SoundsPlayer.Instance.PlayFolder(source, "Objects/Sheep/Fly/Start", QueueType.NotEnqueueForce);
                SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, "Hero/JumpOn/Happy");
            }
        }

        return true;
    }

    
}
