using UnityEngine;

/// <summary>
/// Steps the rigidbody through pathPoints, one point per `speed` frames, wrapping back to the
/// start.
/// </summary>
public class FollowDrawnLine3 : MonoBehaviour
{
    private Rigidbody rb;
    public Vector3[] pathPoints;
    public int speed = 2;
    public int currentSpot;
    public Vector3 dirction;
    public Vector3 velcity;
    public int counter;
    public Vector3[] velocitiesAlongPath;
    public int sampleFreq = 1;
    public Vector3[] acclerationArray;
    public float[] timeAlongPath;
    public float velocityMulti = 1;   

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();

        // reset initial position 
        rb.transform.position = pathPoints[0];
    }

    // Update is called once per frame
    void Update()
    {
        // if we have a populated array of points then move
        if (pathPoints != null)
        {
            MoveToNextPoint();
        }
    }

    private void MoveToNextPoint()
    {
        // This fires when counter % speed equals 1, so with speed 3 it fires on counters 1, 4, 7
        // and so on.
        if (counter % speed == 1) {
            // Unity's Vector3 == is approximate, so arrival counts within a tiny tolerance. The
            // spot only advances once the body has reached it.
            if (transform.position == pathPoints[currentSpot])
            {
                currentSpot = (currentSpot + 1) % pathPoints.Length;
            }
            rb.MovePosition(pathPoints[currentSpot]);

            // reset values depending on sample frequency (every 2 means ever other value used, etc)
            if (currentSpot % sampleFreq == 0) {

                velcity = velocitiesAlongPath[currentSpot];
            }
        }
        counter++;
    }
}
