using System.Collections.Generic;
using UnityEngine;

public class DrawLineManager : MonoBehaviour
{
    // prefabs for the drawn line and the charge that follows it
    [SerializeField]
    private GameObject pathPrefab;
    [SerializeField]
    private GameObject chargePrefab;

    // working variables for the path being drawn
    private List<Vector3> points = new List<Vector3>();
    private List<float> times = new List<float>();
    private LineRenderer pathLine;

    // start a new path each time drawing is turned on
    void OnEnable()
    {
        points.Clear();
        times.Clear();
        pathLine = null;
    }

    // Update is called once per frame
    void Update()
    {
        // record the controller only where it has moved
        if (points.Count > 0 && transform.position == points[points.Count - 1])
        {
            return;
        }
        points.Add(transform.position);
        times.Add(Time.time);

        if (pathLine == null)
        {
            // The path object appears with the first recorded point; every later point lengthens
            // the same line.
            pathLine = Instantiate(pathPrefab).GetComponent<LineRenderer>();
        }
        pathLine.positionCount = points.Count;
        pathLine.SetPosition(points.Count - 1, transform.position);
    }

    // drawing turned off: spawn a charge that follows the drawn path
    void OnDisable()
    {
        // No frame ran while drawing, so no charge is made.
        if (points.Count == 0)
        {
            return;
        }

        FollowDrawnLine3 follower = Instantiate(chargePrefab).GetComponent<FollowDrawnLine3>();
        // ToArray gives the follower its own arrays, since OnEnable clears these lists for the
        // next path.
        follower.pathPoints = points.ToArray();
        // times from the path's start, which the markers take as time 0
        follower.timeAlongPath = times.ConvertAll(t => t - times[0]).ToArray();
        // The first velocity stays zero; each other is its step over its time, e.g. 0.4 over 0.04
        // s gives 10.
        follower.velocitiesAlongPath = new Vector3[points.Count];
        for (int i = 1; i < points.Count; i++)
        {
            follower.velocitiesAlongPath[i] = (points[i] - points[i - 1]) / (times[i] - times[i - 1]);
        }
    }
}
