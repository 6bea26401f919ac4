/*
 * Builds a uniform cubic B-spline from a list of positions and evaluates it by parameter or, after
 * sampling, by fraction of arc length. Initialize must run before GetPoint. PolylizeSpline fills
 * the poly arrays that GetPolyPosition and GetPolyRotation read, and these two share one cached
 * search index through GetPolyIndex.
 */
using UnityEngine;

public class BSpline
{
	public Vector3[] Points;
	
	private static float div6 = 1/6f;
	
	private float polyLenght;
	private Vector3[] polySpline;
	private Vector3[] polyDirection;
	private float[] polySegmentDistance;
	private float polyPrevTime = -1;
	private int polyPrevIndex = -1;
	
	/// <summary>
	/// Needs at least two positions. Each end gets a phantom control point reflected through the
	/// end point, so Points[0] = 2*positions[0] - positions[1].
	/// </summary>
	public void Initialize (Vector3[] positions)
	{		
		Points = new Vector3[positions.Length + 2];
		Points[0] = positions[0] - (positions[1] - positions[0]);
		for (int i = 0;i < positions.Length;i++)
		{
			Points[i + 1] = positions[i];
		}
		Points[Points.Length-1] = positions[positions.Length - 1] + (positions[positions.Length - 1] - positions[positions.Length - 2]);
	}
	
	/// <summary>
	/// Evaluates one span in Horner form with t from 0 to 1. At t = 0 it gives (p1 + 4*p2 + p3)/6,
	/// so the curve approximates the control points rather than passing through them.
	/// </summary>
	protected Vector3 Build(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
	{
		float[] lx = new float[4];
		float[] ly = new float[4];
		float[] lz = new float[4];
		
    	lx[0] = (-p1.x + 3*p2.x - 3*p3.x + p4.x) * div6;
    	lx[1] = (3*p1.x - 6*p2.x + 3*p3.x) * div6;
    	lx[2] = (-3*p1.x + 3*p3.x) * div6;					                	
    	lx[3] = (p1.x + 4*p2.x + p3.x) * div6;

    	ly[0] = (-p1.y + 3*p2.y - 3*p3.y + p4.y) * div6;
    	ly[1] = (3*p1.y - 6*p2.y + 3*p3.y) * div6;
    	ly[2] = (-3*p1.y + 3*p3.y) * div6;					                	
    	ly[3] = (p1.y + 4*p2.y + p3.y) * div6;

    	lz[0] = (-p1.z + 3*p2.z - 3*p3.z + p4.z) * div6;
    	lz[1] = (3*p1.z - 6*p2.z + 3*p3.z) * div6;
    	lz[2] = (-3*p1.z + 3*p3.z) * div6;					                	
    	lz[3] = (p1.z + 4*p2.z + p3.z) * div6;
 
    	float x = lx[3] + t*(lx[2] + t*(lx[1] + t*lx[0]));
    	float y = ly[3] + t*(ly[2] + t*(ly[1] + t*ly[0]));
    	float z = lz[3] + t*(lz[2] + t*(lz[1] + t*lz[0]));
    	
    	return new Vector3(x, y, z);
	}
	
	/// <summary>
	/// Spreads t over Points.Length - 3 spans. With 6 points, t = 0.5 becomes 1.5, which is span 1
	/// at local 0.5. A t of 1 or more evaluates the last span at its end.
	/// </summary>
	public Vector3 GetPoint(float t)
	{
		if (t >= 1)
		{
			t = 1;				
			int nSize = Points.Length - 1;

			return Build(Points[nSize - 3], Points[nSize - 2], Points[nSize - 1], Points[nSize], 1);
		}
		if (t < 0)
			t = 0;					
			
		int nPoints = Points.Length - 2 - 1; /* 	last point is last control point	*/
		float nPoint = t * nPoints;
		int nIndex = (int)Mathf.Floor(nPoint);
		nPoint -= nIndex;		
					
		return Build(Points[nIndex], Points[nIndex + 1], Points[nIndex + 2], Points[nIndex + 3], nPoint);
	}
	
	/// <summary>
	/// Samples at t = i/(precision-1). polySegmentDistance becomes cumulative length scaled to 0..1
	/// and starting at 0, and polyDirection[j-1] spans samples j-1 to j.
	/// </summary>
	public void PolylizeSpline(int precision)
	{
		polySpline = new Vector3[precision];
		polyDirection = new Vector3[precision];
		polySegmentDistance = new float[precision];

		polyPrevIndex = -1;
		polyPrevTime = -1;
		int i = 0;
		
		var pointCount = polySpline.Length;
		var maxIndex = pointCount - 1;
		
		for (; i < pointCount; ++i)
		{
			polySpline[i] = GetPoint((float)i / maxIndex);
		}
		
		polyLenght = 0;
		for (int j = 1, count = polySpline.Length; j < count; ++j)
		{
			var from = polySpline[j - 1];
			var to = polySpline[j];
			var direction = to - from;
			var length = direction.magnitude;
			polyLenght += length;
			polyDirection[j - 1] = direction;
			polySegmentDistance[j] = polyLenght;
		}
		for (int k = 0, count = polySegmentDistance.Length; k < count; ++k)
		{
			polySegmentDistance[k] = polySegmentDistance[k] / polyLenght;
		}
	}
	
	/// <summary>
	/// Finds the first cumulative fraction that reaches t and interpolates in the segment before
	/// it. With fractions 0, 0.4, 1 and t = 0.7, k = 2 and 1 - 0.3/0.6 = 0.5, the midpoint of
	/// segment 1.
	/// </summary>
	public Vector3 GetPolyPosition(float t)
	{
		int k = GetPolyIndex(t);
		for (int count = polySegmentDistance.Length; k < count; ++k)
		{
			float distance = polySegmentDistance[k];
			if (distance >= t)
			{
				int segment = k - 1;
				float segmentStart = polySegmentDistance[k - 1];
				var start = polySpline[segment];
				var direction = polyDirection[segment];
				float rest = distance - t;
				float fraction = 1 - rest / (distance - segmentStart);
				polyPrevIndex = k;
				return start + direction * fraction;
			}
		}
		return Vector3.zero;
	}
	
	public Quaternion GetPolyRotation(float t, Vector3 upVector)
	{
		int j = GetPolyIndex(t);
		for (int count = polySegmentDistance.Length; j < count; ++j)
		{
			float distance = polySegmentDistance[j];
			if (distance >= t)
			{
				var direction = polyDirection[j - 1];
				polyPrevIndex = j;
				return Quaternion.LookRotation(direction, upVector);
			}
		}
		return Quaternion.identity;
	}
	
	/// <summary>
	/// Resumes from the last found index only when t has risen since the previous call. Otherwise
	/// it restarts at 1, which also happens for a rotation query at the same t as a position query.
	/// </summary>
	private int GetPolyIndex(float t)
	{
		int index = 1;
		if (t > polyPrevTime && polyPrevIndex > -1)
		{
			index = polyPrevIndex;
		}
		polyPrevTime = t;
		return index;
	}
}
