/*
 * A skip button that slides on and off screen; a click has RevivalTimer321 kill the player and
 * hides the save-me menu with true. Awake stores the most recently awakened instance in a static
 * field, records its placed height as the shown position, and starts it 5 units lower, hidden.
 * Show and Hide register or unregister it with BoxButtonListener and set a state that Update plays
 * out.
 */
using UnityEngine;

public class SkipButton : BoxButton
{
    protected static SkipButton instance;

    float startY;
    float hideY;
    float speed = 15f;

    State state;

    Transform selfTransform;

    void Awake()
    {
        instance = this;

        selfTransform = transform;

        startY = selfTransform.position.y;
        hideY = startY - 5f;

        Vector3 tPos = selfTransform.position;
        tPos.y = hideY;
        selfTransform.position = tPos;

        state = State.Ready;
    
        Hide();
    }

    public static SkipButton GetInstance()
    {
        return instance;
    }

    public void Show()
    {
       
        BoxButtonListener.GetInstance().AddButton(this, 1);

        state = State.ShowButton;
    }


    public void Hide()
    {
        BoxButtonListener bl = BoxButtonListener.GetInstance();

        // A missing listener is skipped, but the state still changes.
        if (bl != null)
            bl.RemoveButton(this);

        state = State.HideButton;
    }


    void Update()
    {
        switch(state)
        {
            case State.HideButton:
                if(selfTransform.position.y > hideY)
                {
                    // Hiding moves down at a constant 15 units per second, then snaps to hideY and
                    // goes idle.
                    selfTransform.Translate(0f, -speed * Time.deltaTime, 0f);
                }
                else
                {
                    Vector3 tPos = selfTransform.position;
                    tPos.y = hideY;
                    selfTransform.position = tPos;

                    state = State.Ready;
                }
                break;
            case State.ShowButton:            
                if (selfTransform.position.y < startY)
                {
                    // Showing moves by the remaining gap times 15 × deltaTime, so it slows near
                    // startY; at 60 fps each frame covers a quarter of the gap.
                    selfTransform.Translate(0f, (startY - selfTransform.position.y) * speed * Time.deltaTime, 0f);
                }
                else
                {
                    Vector3 tPos = selfTransform.position;
                    tPos.y = startY;
                    selfTransform.position = tPos;

                    state = State.Ready;
                }
                break;
        }
    }

    public override void Down() {}
    public override void Click() {

        RevivalTimer321.Instance.KillPlayer();

        SaveMeMenu.GetInstance().HideMenu(true);
    }
    public override void Out() {}

    enum State
    {
        HideButton,
        Ready,
        ShowButton,
    }
}
