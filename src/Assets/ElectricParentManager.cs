/*
 * Pushes slider values out to every marker in the scene. Each call looks up the objects tagged
 * "markerEl" and "markerMag" again, so markers made after an earlier call are also reached. It
 * writes the new value into their ElectricLinesAcc and MagneticLinesAcc components, which read it
 * on their next FixedUpdate. The fields keep only the latest lookup and carry nothing between
 * calls.
 */
using UnityEngine.UI;
using UnityEngine;

public class ElectricParentManager : MonoBehaviour
{
    // private markers and scripts for stateless updating
    private GameObject[] electricMarkers;
    private ElectricLinesAcc _markerEl;
    private GameObject[] magMarkers;
    private MagneticLinesAcc _markerMag;
   
    

    public void ChangeVelocityMultiplier(float newVelocityMult) {

        // electric vector change
        electricMarkers = GameObject.FindGameObjectsWithTag("markerEl");
        foreach (GameObject marker in electricMarkers) {
            _markerEl = marker.GetComponent<ElectricLinesAcc>();
            _markerEl.velocityMultiplier = newVelocityMult;
        }

        magMarkers = GameObject.FindGameObjectsWithTag("markerMag");
        foreach (GameObject marker in magMarkers) {
            _markerMag = marker.GetComponent<MagneticLinesAcc>();
            _markerMag.velocityMultiplier = newVelocityMult;
        }
    }

    /// <summary>
    /// constantC sets how far back the retarded-point search reaches and the scale of each field.
    /// MagneticLinesAcc also multiplies by 1 / constantC, so a value of zero divides by zero there.
    /// </summary>
    public void ChangeVelocityConstantC(float newConstantC) {
        // electric vector change
        electricMarkers = GameObject.FindGameObjectsWithTag("markerEl");
        foreach (GameObject marker in electricMarkers) {
            _markerEl = marker.GetComponent<ElectricLinesAcc>();
            _markerEl.constantC = newConstantC;
        }

        magMarkers = GameObject.FindGameObjectsWithTag("markerMag");
        foreach (GameObject marker in magMarkers) {
            _markerMag = marker.GetComponent<MagneticLinesAcc>();
            _markerMag.constantC = newConstantC;
        }
    }
}
