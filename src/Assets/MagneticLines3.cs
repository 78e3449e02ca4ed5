using UnityEngine;

/// <summary>
/// Velocity-only magnetic field: for each tagged charge it sums k/(c·d²)·(v × r̂) and draws from
/// the marker to that sum.
/// </summary>
public class MagneticLines3 : MonoBehaviour
{

    public float constantK = 1;
    public float constantQ = 1;
    public float constantC = 1;

    private float magnitude;
    private Vector3 direction;
    private Vector3 velcty;
    private Vector3 [] allEndPoints;
    private Vector3 endPoint;
    private Vector3 theEndPoint;
    public GameObject [] allPtCharges;
    private LineRenderer BVectorLine;


    // Start is called before the first frame update
    void Start()
    {
        BVectorLine = GetComponent<LineRenderer>();

    }

    // Update is called once per frame
    void Update()
    {
        MakeMagneticLines();
    }

    public void MakeMagneticLines() {

        // array of all the particle charges in the system
        allPtCharges = GameObject.FindGameObjectsWithTag("ptCharge");

        // array of endpoints for each point charge
        allEndPoints = new Vector3[allPtCharges.Length];

        //calculate the lines (and MgnFieldVector) based on velocity (1st term in Griffiths 343)
        for(int i = 0; i < allPtCharges.Length; i++) {

             //loop thru and create line to ptCharge (game object with script FollowDrawnLine3)
            velcty =  allPtCharges[i].GetComponent<FollowDrawnLine3>().velcity;

            // For example, k = 1, c = 1 and distance 2 give 0.25.
            magnitude = constantK / (constantC * Mathf.Pow(Vector3.Distance(allPtCharges[i].transform.position, transform.position),2));
        
            //Verify distance From ptCharge to node
            Vector3 result = transform.position - allPtCharges[i].transform.position;
            float mag = result.magnitude;//this represents distance
            // A charge exactly on the marker gives mag 0 and a NaN direction.
            direction = result / mag; // this creates a unit vector in the direction of result and therefore source to node
        
            // create endpoints 
            endPoint = magnitude * Vector3.Cross(velcty,direction);
            
            // One slot per charge, in the order the tag lookup returned them.
            allEndPoints[i] = endPoint;
        }

        //points of all field lines added to return a superposition -- controlling the visual aspects of line draw
        theEndPoint = transform.position;

        // Starting from the marker position makes the sum the line's end point directly. With no
        // charges the line has zero length.
        foreach(Vector3 point in allEndPoints)
        {
            theEndPoint += point;
        }

        // change color and populate lines on render and draw
        BVectorLine.material.color = Color.blue;
        BVectorLine.SetPosition(0, transform.position);
        BVectorLine.SetPosition(1, theEndPoint);

    }
}
