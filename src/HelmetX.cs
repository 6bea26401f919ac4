/*
 * Helmet perk that, while activated, every two seconds randomly gives a 50 percent active-time
 * increase to either the magnet or the time bonus and sets the other to 0. Destruction zeroes
 * both. The timer uses the system tick count masked to a non-negative value, and Initialize resets
 * lastTick to 0.
 */
using UnityEngine;


public class HelmetX : HelmetBase
{
    [SerializeField]
    private string[] description;

    private int lastTick;

    public override string[] GetDescription()
    {
        return description;
    }

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {

        }
        this.lastTick = 0;
    }

    void OnDestroy()
    {
        PropertiesResolverMagnet.ValueActiveTimeBonusIncreasePersent = 0f;
        PropertiesResolverTime.ValueActiveTimeBonusIncreasePersent = 0f;
    }

    public void Update()
    {
        if (this.isHelmetActivated)
        {
            int tick = System.Environment.TickCount & int.MaxValue;
            // lastTick starts at 0 and the masked tick is usually far above 2000, so the first
            // activated frame usually applies a choice right away.
            if (tick - this.lastTick < 2000)
            {
                return;
            }
            this.lastTick = tick;
            // The cast truncates: values below 0.5 give 0, which picks the magnet, and values from
            // 0.5 up give 1, which picks time.
            int changeBonus = (int)(Random.value * 2f);
            PropertiesResolverMagnet.ValueActiveTimeBonusIncreasePersent = 50 * (changeBonus == 0 ? 1 : 0);
            PropertiesResolverTime.ValueActiveTimeBonusIncreasePersent = 50 * (changeBonus == 1 ? 1 : 0);
        }
    }
}
