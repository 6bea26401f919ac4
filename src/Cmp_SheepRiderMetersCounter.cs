/*
 * Measures the meters run while this component is active. Each frame it feeds the new distance to
 * the "SheepRunTrial" and "SheepRun" objective groups. On deactivation it turns the ride's total
 * into achievement progress.
 */
using UnityEngine;

public class Cmp_SheepRiderMetersCounter : ComponentBase
{
	private float lastAddedMeters;
	private float totalMetersRow;
    #region Life
    public override void Initialize(bool firstInit)
    {
		// Baseline taken from the current run distance, so the first Update adds only meters
		// covered during this ride.
		lastAddedMeters = GameInfo.GetInstance().GetRun();
		totalMetersRow = 0.0f;
    }
    #endregion

    #region Deactivate
    public override void Deactivate()
    {
        // A ride of 250 m or more adds 100 to SHEEP_RIDER. RACERMAN gets the ride as a percentage
        // of 10000 m; for example, 500 m adds 5.
        if (totalMetersRow >= 250)
        {
            AchievementsListener.AddProgress(AchNames.SHEEP_RIDER, 100);
        }
        AchievementsListener.AddProgress(AchNames.RACERMAN, totalMetersRow * 100d / 10000d);
        // The trial group is zeroed on every exit, so progress toward it must come from a single
        // ride.
        ObjectiveController.Instance.SetZeroProgressByGroup("SheepRunTrial");
        totalMetersRow = 0.0f;
    }
    #endregion

	#region Update
	private void Update()
	{
		float currentMeters = GameInfo.GetInstance().GetRun();
		// Distance covered since the previous frame; it goes to both objective groups and the ride
		// total.
		float metersAddition = currentMeters - lastAddedMeters;
        ObjectiveController.Instance.ChangeProgressByGroup("SheepRunTrial", metersAddition, false);
        ObjectiveController.Instance.ChangeProgressByGroup("SheepRun", metersAddition, false);
		totalMetersRow += metersAddition;
		lastAddedMeters = currentMeters;
	}
	#endregion
}
