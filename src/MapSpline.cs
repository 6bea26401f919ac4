/*
 * Draws a dotted path along a smooth curve through the given points. BuildSpline measures each
 * point's cumulative chord length and fits one cubic spline for x and one for y against it.
 * BuildSplinePoints places copies of pointPrefab as children at equal length steps, and
 * UpdateColor tints them by opened. Setting Points rebuilds both, setting Distance rebuilds only
 * the dots, and setting Opened recolours them. With needAnimation on, Update sweeps full opacity
 * along the dots, repeating every animationTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSpline : MonoBehaviour
{
    [SerializeField]
    private Vector2[] points;
    [SerializeField]
    public GameObject pointPrefab;

    /// <summary>
    /// This object owns the dot instances; RemoveSplinePoints destroys them before every rebuild.
    /// </summary>
    private List<GameObject> pointsSprites = new List<GameObject>();
    
    private CubicSpline splineX = new CubicSpline();
    private CubicSpline splineY = new CubicSpline();
    private float splineLength;

    /// <summary>
    /// The target spacing between dots, measured along the path length.
    /// </summary>
    private float distance = 1f;
    private float animationTime = 2f;
    private float time;

    [SerializeField]
    private bool needAnimation;
    private bool opened;

    public Vector2[] Points
    {
        get { return points; }
        set
        {
            points = value;
            BuildSpline();
            BuildSplinePoints();
        }
    }

    public float Distance
    {
        get { return distance; }
        set
        {
            distance = value;
            BuildSplinePoints();
        }
    }

    public float AnimationTime
    {
        get { return animationTime; }
        set { animationTime = value; }
    }

    public bool NeedAnimation
    {
        get { return needAnimation; }
        set { needAnimation = value; }
    }

    public bool Opened
    {
        get { return opened; }
        set
        {
            opened = value;
            UpdateColor();
        }
    }

    public void Show() {
        foreach (exSprite child in transform.GetComponentsInChildren<exSprite>()) {
            child.enabled = true;
        }
    }

    public void Hide() {
        foreach (exSprite child in transform.GetComponentsInChildren<exSprite>()) {
            child.enabled = false;
        }
    }

    private void BuildSpline()
    {
        // Fewer than two points count as no path, and points is cleared to null.
        if (points != null && points.Length < 2)
        {
            points = null;
        }

        if (points == null)
        {
            return;
        }
        
        var n = points.Length;

        double[] lengths = new double[n];
        double[] xs = new double[n];
        double[] ys = new double[n];

        // dx and dy start at 0, so the first point's length is 0.
        double dx = 0;
        double dy = 0;
        splineLength = 0;
        
        for (var i = 0; i < n; i++)
        {
            var point = points[i];
            xs[i] = point.x;
            ys[i] = point.y;

            if (i > 0)
            {
                dx = xs[i] - xs[i - 1];
                dy = ys[i] - ys[i - 1];
            }
            // lengths holds the running chord length; for points (0,0), (3,4), (3,10) it is 0, 5, 11,
            // and splineLength is 11.
            lengths[i] = splineLength += Mathf.Sqrt((float)(dx * dx + dy * dy));
        }

        // A failed fit is logged with this object as context instead of being thrown.
        try
        {
            splineX.BuildSpline(lengths, xs, n);
            splineY.BuildSpline(lengths, ys, n);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Build of Spline \"" + name + "\" is failed! Call for help programmers quickly!" + "\nError Text: " + e.ToString(), this);
        }
    }

    private void RemoveSplinePoints()
    {
        for (var i = pointsSprites.Count - 1; i >= 0; i--)
        {
            Destroy(pointsSprites[i]);
        }

        pointsSprites.Clear();
    }

    public void BuildSplinePoints()
    {
        // Without a prefab it returns before removal, so any existing dots stay.
        if (pointPrefab == null)
        {
            return;
        }

        RemoveSplinePoints();

        // Without a path there are no dots.
        if (points == null)
        {
            return;
        }

        // count is the floor of length / distance, and step stretches to reach the end. For length
        // 10.5 and distance 1, count is 10 and step is 1.05, giving 11 dots from 0 to 10.5. When
        // the length is below distance, count is 0 and only the start dot is placed.
        var count = (int)(splineLength / distance);
        var step = (double)splineLength / count;
        double curentLength = 0;

        for (var i = 0; i < count + 1; i++)
        {
            var pos = new Vector2((float)splineX.Func(curentLength), (float)splineY.Func(curentLength));
            // Spline values are used as world x and y, with z taken from this object.
            var point = (GameObject)Instantiate(pointPrefab, new Vector3(pos.x, pos.y, transform.position.z), Quaternion.identity);
            point.transform.parent = transform;
            // After parenting, the local scale is reset so each dot keeps its prefab size under
            // this object.
            point.transform.localScale = Vector3.one;
            pointsSprites.Add(point);

            curentLength += step;
        }

        UpdateColor();
    }

    private void UpdateColor()
    {
        foreach (var pointGO in pointsSprites)
        {
            var point = pointGO.GetComponent<exSprite>();

            // The dark tint is for opened and the light tint for closed.
            point.color = opened ? new Color(69f / 255f, 58f / 255f, 37f / 255f) : new Color(164f / 255f, 148f / 255f, 101f / 255f);
            point.ForceUpdateMesh(pointGO.GetComponent<MeshFilter>().sharedMesh);
        }
    }

    private void Awake()
    {
    }

    private void Update()
    {
        if (!needAnimation)
        {
            return;
        }

        time += Time.deltaTime;

        // Subtracting instead of resetting carries the overflow into the next loop.
        if (time > animationTime)
        {
            time -= animationTime;
        }

        var alpha = time / animationTime;

        // For 10 dots and alpha 0.37: opacityMax is 3 and rest is 0.7, so dots 0–2 get alpha 1,
        // dot 3 gets 0.7 and the rest get 0.5.
        var opacityMax = (int)(alpha * pointsSprites.Count);
        var rest = (alpha * pointsSprites.Count) % 1f;

        for (var i = 0; i < pointsSprites.Count; i++)
        {
            var point = pointsSprites[i].GetComponent<exSprite>();
            var color = point.color;
            // The dot at the front edge fades in, but never below the 0.5 floor the other dots
            // share.
            color.a = i < opacityMax ? 1f : i > opacityMax ? .5f : Mathf.Max(.5f, rest);
            point.color = color;
            point.ForceUpdateMesh(point.gameObject.GetComponent<MeshFilter>().sharedMesh);
        }
    }
}
