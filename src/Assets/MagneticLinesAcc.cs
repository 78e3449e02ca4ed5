using UnityEngine;

/// <summary>
/// Recomputes the acceleration field of ElectricLinesAcc, then draws B = (1/c) r̂ × E instead of E.
/// </summary>
public class MagneticLinesAcc : MonoBehaviour
{

    public float constantK = 1;
    public float constantQ = 1;
    public float constantC = 1;
    public float velocityMultiplier;

    private float magnitude;
    private Vector3 direction;
    private Vector3 [] allEndPoints;
    private Vector3 endPoint;
    private Vector3 theEndPoint;
    public GameObject [] allPtCharges;
    private LineRenderer BVectorLine;
    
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

    public Vector3 electricField;
    public Vector3 magneticField;

    public float Fj1;
    public float Fj2;

    public float seeTheLine; // 1 if you want to count, 0 if you don't want to count

    // Start is called before the first frame update
    void Start()
    {
        BVectorLine = GetComponent<LineRenderer>();

    }

    void FixedUpdate()
    {
        // see if the ptCharge has been spawned
        if (ptCharge == null) {
            // The lookup is retried each physics step until the charge exists.
            PopulateArrays();
         }
        else if (ptCharge != null) {
            MakeMagneticAccLines();
        }
    }

    private void PopulateArrays() {

        ptCharge = GameObject.FindGameObjectWithTag("ptCharge");

        if (ptCharge != null) {

            // These share the arrays FollowDrawnLine3 holds at lookup time. Later reassignment
            // there is not seen here.
            pathPoints = ptCharge.GetComponent<FollowDrawnLine3>().pathPoints;
            velocities = ptCharge.GetComponent<FollowDrawnLine3>().velocitiesAlongPath;
            timeStamps = ptCharge.GetComponent<FollowDrawnLine3>().timeAlongPath;

        }
    }

    public void MakeMagneticAccLines() {

        // All three arrays must hold at least currentSpot + 1 entries.
        currentSpot = ptCharge.GetComponent<FollowDrawnLine3>().currentSpot;
        velcty = velocityMultiplier * velocities[currentSpot];
        time = timeStamps[currentSpot];
        // the path's first point unless the search below finds the crossing
        timeRet = timeStamps[0];
        retIndex = 0;

        //loop thru all previous pathPoints in descending order utilizing int j to get all points between current and a previous spot
        for(int j = currentSpot - 1; j > 0; j--) {
            
            // The loop runs only for currentSpot >= 2, so this fires only at 2. At spots 0 and 1,
            // sample 0 stays the retarded point.
            if (currentSpot < 3) {
                
                timeRet = 0;
                retIndex = currentSpot;
                break;
            }

            //field of points
            Fj1 = constantC * (time - timeStamps[j]) - Vector3.Distance(transform.position, pathPoints[j]); // ret time and retarded position
            // A root of c*(time - tj) - distance means light from sample j just arrives now. j
            // stops at 1, keeping j - 1 valid.
            Fj2 = constantC * (time - timeStamps[j - 1]) - Vector3.Distance(transform.position, pathPoints[j - 1]); // 'next' time and position

            // when the magnitude of Fj1 is less than that of Fj2 we have the crossing of the boundary b/t spots
            if (Mathf.Abs(Fj1) < Mathf.Abs(Fj2)) {
                // The first backward j nearer the root than j - 1 is taken. If none qualifies, the
                // sample 0 defaults stand.
                timeRet = timeStamps[j];
                retIndex = j;
                break;
            }
        }

        //populate other values
        r = constantC * (time - timeRet);
        // r comes from the time difference, not from |curlyr|. They agree only as far as the
        // chosen sample zeroes Fj.
        curlyr = transform.position - pathPoints[retIndex];

        rhat = curlyr.normalized;

        u = constantC * rhat - velcty; 

        // A backward velocity difference needs two prior samples, so spots 0 and 1 get zero.
        if (currentSpot < 2) {
            accel = Vector3.zero;
        }
        else {
            accel = (velocityMultiplier * velocities[currentSpot] - velocityMultiplier * velocities[currentSpot - 1])/(timeStamps[currentSpot] - timeStamps[currentSpot - 1]);
        }
        // my adaptation of the electric acceleration equation
        Aa = constantQ * constantK;
        // A zero curlyr·u makes this infinite or NaN.
        Bb = r / Mathf.Pow(Vector3.Dot(curlyr, u), 3);
        // use velcity when multiplier is seen as the current velocity with REF to in world viewer (OBSERVING FRAME), u is what changes in the addition
        // if we use the velocity at the current time loop then then the universe rotates at full constant speed C as the lines are created (no observable motion)
        Cc = (Mathf.Pow(constantC,2) - Mathf.Pow(Vector3.Magnitude(velcty),2)) * u; 
        Dd = Vector3.Cross(curlyr, Vector3.Cross(u, accel));
        
        // E is computed only as the input to B. This script draws only the magnetic line.
        electricField = Aa * Bb * (Cc + Dd);
        // 1/c * rhat x eField = bField
        magneticField = seeTheLine * ( 1 / constantC ) * Vector3.Cross(rhat, electricField);

        // assign endpoints
        theEndPoint = magneticField + transform.position;

        // change color and populate line positions
        BVectorLine.material.color = Color.blue;
        // The line's length in world units equals |B|.
        BVectorLine.SetPosition(0, transform.position);
        BVectorLine.SetPosition(1, theEndPoint);
    }

    /// <summary>
    /// Scales the stored velocities and accel from the next physics step.
    /// </summary>
    public void ChangeVelocity(float newVelocity) {

        velocityMultiplier = newVelocity;
    }
}
