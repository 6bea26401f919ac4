/*
 * Counts down three seconds, then spawns a bull just left of the screen. Update passes each change
 * in the truncated remaining time to TimeChanged. TimeChanged tells listeners of each positive
 * second; at zero it spawns the bull, deactivates the timer and hides the listeners. The camera
 * and spawn height are static and are set on the first Initialize of any instance, which
 * GetNewBullPosition relies on.
 */
using UnityEngine;
using System.Collections.Generic;

public class BullTimer : PlayObject
{
    const float MAX_TIME = 3f;

    float time;
    int sec;
    static Camera mainCamera;
    static float bullStartY;

    TittleInfo[] newTittles = new TittleInfo[3];

    List<IBullTimer> m_listeners = new List<IBullTimer>();
    PlayObjectStorage storage;

    public override string GetKeyName()
    {
        return "_other/BullTimer";
    }

    public override void Initialize(bool firstInit)
    {
        time = MAX_TIME;
        // sec starts at 4. After a 0.02 s frame, time is 2.98 and truncates to 2, so the ticks go
        // 2, 1, then 0.
        sec = (int)time + 1;

        m_listeners.Clear();

        if (firstInit)
        {
            newTittles[0] = new TittleInfo("BULLS", 5f, 1.2f);
            newTittles[1] = new TittleInfo("ON", -3f, 1.2f);
            newTittles[2] = new TittleInfo("YOU!!!", 6f, 1.2f);

            storage = PlayObjectStorage.GetInstance();

            mainCamera = Camera.mainCamera;
            bullStartY = Ground.GetInstance().GetHeighGround() + 5f;
        }
        else
        {
            // The title text appears only on reuse, not on the first spawn.
            TittleManager.Instance.ShowText(newTittles, TittlePos.Left);
        }
    }

    public void AddListener(IBullTimer listener)
    {
        m_listeners.Add(listener);
    }

    void Update()
    {
        time -= Time.deltaTime;
        // Truncation toward zero keeps curSec at 0 while time is between 0 and -1, so the zero
        // branch runs once. -1 matches neither branch.
        int curSec = (int)time;
        if (curSec != sec)
        {
            TimeChanged(curSec);
        }
    }

    void TimeChanged(int seconds)
    {
        sec = seconds;
        if (sec > 0)
        {
            foreach (IBullTimer curListener in m_listeners)
            {
                curListener.TickTime(sec);
            }
        }
        else if (sec == 0)
        {
            Hide();
            foreach (IBullTimer curListener in m_listeners)
            {
                curListener.Hide();
            }
        }
    }

    void Hide()
    {
        storage.CreatePlayObjectByName("_other/Bull",
            GetNewBullPosition(), Quaternion.identity);
        storage.DeactivatePlayObject(this, 1f);
    }

    public static Vector3 GetNewBullPosition()
    {
        return new Vector3(mainCamera.ScreenToWorldPoint(Vector3.zero).x - 2f, bullStartY, 0);
    }
}
