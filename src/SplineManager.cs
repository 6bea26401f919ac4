/*
 * Holds two shared sets of five sheep flight splines, built once from the guide class's five
 * trajectories. The right set is ordered from trajectory 5 down to 1, and the left set uses the
 * inverse of each trajectory in the same order. Build must run before the getters, which clamp any
 * index to 0 through 4.
 */
using System.Collections.Generic;


public static class SplineManager
{
    private const int splinesCount = 5;
    private const int splineLast = splinesCount - 1;
    /// <summary>
    /// Prevents repeated Build calls, one from each Ropers initialization, from adding duplicate
    /// splines.
    /// </summary>
    private static bool needBuild = true;
    
    
    private static List<SheepFlySpline> leftSplines = new List<SheepFlySpline>(splinesCount);
    private static List<SheepFlySpline> rightSplines = new List<SheepFlySpline>(splinesCount);

    public static void Build()
    {
        if (!needBuild)
        {
            return;
        }
        needBuild = false;

        // Index 0 holds TRAJECTORY_5, and Ropers maps its sheep onto the highest indices for the
        // right-hand set.
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_5));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_4));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_3));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_2));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_1));

        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_5)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_4)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_3)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_2)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_1)));
        
    }

    public static SheepFlySpline GetLeftSpline(int index)
    {

        // Out-of-range indices are clamped instead of throwing, so -1 gives spline 0 and 7 gives
        // spline 4.
        return leftSplines[index < 0 ? 0 : index > splineLast ? splineLast : index];
    }
    
    public static SheepFlySpline GetRightSpline(int index)
    {
        return rightSplines[index < 0 ? 0 : index > splineLast ? splineLast : index];
    }
}
