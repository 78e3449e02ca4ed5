using UnityEngine;

/// <summary>
/// Computes the same field as ElectricLinesAcc. Here the retarded time comes from the charge's
/// present distance, matched to the nearest stored timestamp.
/// </summary>
public class ElectricLinesAcc2 : MonoBehaviour
{

    public float constantK = 1;
    public float constantQ = 1;
    public float constantC = 1;
    private float magnitude;
    private Vector3 direction;
    private Vector3 [] allEndPoints;
    private Vector3 endPoint;
    private Vector3 theEndPoint;
    public GameObject [] allPtCharges;
    private LineRenderer EVectorLine;
    
    public Vector3 curlyr;
    public Vector3 u;
    public Vector3 rhat;
    public Vector3 accel;
    public float r;
    public Vector3 velcty;
    public float timeRet;
    public float time;
    public float Aa;
    public float Bb;
    public Vector3 Cc;
    public Vector3 Dd;

    public Vector3 [] velocities;
    public Vector3 [] pathPoints;
    public float [] timeStamps;

    public GameObject ptCharge;
    public int currentSpot;
    public int retIndex;

    public float velocityMultiplier;

    // Start is called before the first frame update
    void Start()
    {

        EVectorLine = GetComponent<LineRenderer>();

    }

    void FixedUpdate()
    {
        // see if the ptCharge has been spawned
        if (ptCharge == null) {
            PopulateArrays();
         }
        else if (ptCharge != null) {
            MakeElectricLinesAcceleration2();
        }
    }

    private void PopulateArrays() {

        ptCharge = GameObject.FindGameObjectWithTag("ptCharge");

        if (ptCharge != null) {
            pathPoints = ptCharge.GetComponent<FollowDrawnLine3>().pathPoints;
            velocities = ptCharge.GetComponent<FollowDrawnLine3>().velocitiesAlongPath;
            timeStamps = ptCharge.GetComponent<FollowDrawnLine3>().timeAlongPath;
        }
    }


    public void MakeElectricLinesAcceleration2() {

        currentSpot = ptCharge.GetComponent<FollowDrawnLine3>().currentSpot;

        // populate stuff
        time = timeStamps[currentSpot];

        // This uses the present distance to the charge. For example, time 5, distance 3 and c 1
        // give 2. Values below zero are clamped to 0.
        timeRet = timeStamps[currentSpot] - Vector3.Distance(transform.position, ptCharge.transform.position) / constantC;
        if (timeRet < 0) {
            timeRet = 0;
        }

        
        velcty = velocityMultiplier * velocities[currentSpot];

        // This equals the present distance unless the clamp above applied.
        r = constantC * (timeStamps[currentSpot] - timeRet);

        float diff = 0.0f;
        // -1 makes the first sample always taken. Only strictly smaller differences replace it, so
        // ties keep the earlier index.
        retIndex = -1; // init to invalid value so we can track
        for (int i = 0; i < timeStamps.Length; i++) {
            float d = Mathf.Abs(timeRet - timeStamps[i]);
            if ((retIndex == -1) || (d < diff)) {
                diff = d;
                retIndex = i;

                // exact match - won't get any better than that!
                if (diff == 0.0f) {
                    break;
                }
            }    
        }

        //populate other values
        curlyr = transform.position - pathPoints[retIndex];

        rhat = curlyr.normalized;

        u = constantC * rhat - velcty; 

        // Spots 0 and 1 have no previous pair for the backward difference below.
        if (currentSpot == 0 || currentSpot == 1) {
            accel = Vector3.zero;
        }

        else  {

            accel = (velocityMultiplier * velocities[currentSpot] - velocityMultiplier * velocities[currentSpot - 1]) / (timeStamps[currentSpot] - timeStamps[currentSpot - 1]);

        }

        // my adaptation of the electric acceleration equation
        Aa = constantQ * constantK;
        Bb = r / Mathf.Pow(Vector3.Dot(curlyr, u), 3);
        // use velcity when multiplier is seen as the current velocity with REF to in world viewer (OBSERVING FRAME), u is what changes in the addition
        Cc = (Mathf.Pow(constantC,2) - Mathf.Pow(Vector3.Magnitude(velcty),2)) * u; 
        // if we use the velocity at the current time loop then then the universe rotates at full constant speed C as the lines are created (no observable motion)
        Dd = Vector3.Cross(curlyr, Vector3.Cross(u, accel)); 


        // This is the field vector itself; the marker position is added next.
        endPoint = Aa * Bb * (Cc + Dd); 

        // assign endpoints
        theEndPoint = endPoint + transform.position;

        // change color and populate line positions
        EVectorLine.material.color = Color.green;
        EVectorLine.SetPosition(0, transform.position);
        EVectorLine.SetPosition(1, theEndPoint);
    }
}
