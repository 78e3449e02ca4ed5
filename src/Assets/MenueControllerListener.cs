/*
 * Handles the controller's VRTK events. The trigger drops a copy of a color marker prefab at the
 * controller's pose. Gripping enables the panelMoverController on the same object and, one second
 * later, gives it the cube under the left controller. Releasing the grip disables the
 * panelMoverController again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRTK;


public class MenueControllerListener : MonoBehaviour
{
    [SerializeField]
    private GameObject markerPrefabEl;
    private GameObject _markerEl;

    [SerializeField]
    private GameObject markerPrefabMag;
    private GameObject _markerMag;

    [SerializeField]
    private GameObject colorMarkerPrefab;
    private GameObject _colorMarker;

    private GameObject[] markers;
    public GameObject electricParent;
    public GameObject leftController;
    private panelMoverController moveControls;
    private Transform panelOrigin;

    public int dimensions = 4;
    public int spacing = 1;


    // Start is called before the first frame update
    void Start()
    {
        // If this component is missing, Start returns before subscribing, so no handler ever runs
        // and moveControls stays null.
        if (GetComponent<VRTK_ControllerEvents>() == null)
        {
            Debug.LogError("VRTK_ControllerEvents_ListenerExample is required to be attached to a Controller that has the VRTK_ControllerEvents script attached to it");
            return;
        }

        // update the current script along with the VRTK event handlers called 'events'
        GetComponent<VRTK_ControllerEvents>().TriggerPressed += new ControllerInteractionEventHandler(DoTriggerPressed);

        // Press enables the panelMoverController and release disables it, so panel movement lasts
        // only while the grip is held.
        GetComponent<VRTK_ControllerEvents>().GripPressed += new ControllerInteractionEventHandler(DoGripPressed);
        GetComponent<VRTK_ControllerEvents>().GripReleased += new ControllerInteractionEventHandler(DoGripReleased);

        moveControls = GetComponent<panelMoverController>();

    }
   
    private void DoTriggerPressed (object sender, ControllerInteractionEventArgs e)
    {

      // The pose is copied once, so the marker stays where it was dropped and does not follow the
      // controller.
      _colorMarker = Instantiate(colorMarkerPrefab);
       _colorMarker.transform.position = transform.position;
        _colorMarker.transform.rotation = transform.rotation;
    }
    private void DoGripPressed (object sender, ControllerInteractionEventArgs e)
    {
        moveControls.enabled = true; 
        SetOrigin();
    }

    private void SetOrigin()
    {
        // Running the delay as a coroutine lets the grip handler return at once.
        StartCoroutine(SetPublicVariable());
    }

    private void DoGripReleased (object sender, ControllerInteractionEventArgs e)
    {
        moveControls.enabled = false;
    }

    /// <summary>
    /// Builds dimensions cubed markers; with dimensions 4 and spacing 1 that is 64 markers at
    /// whole-number coordinates from 0 to 3 on each axis.
    /// </summary>
    private void MakeGrid()
    {
        // create the nodes based on dimension and spacing
        for (int x = 0; x < dimensions; x++)
        {
            for (int y = 0; y < dimensions; y++)
            {
                for (int z = 0; z < dimensions; z++)
                {
                    // create and place each game object
                    _markerEl = Instantiate(markerPrefabEl);
                    _markerEl.transform.parent = electricParent.transform;
                    _markerEl.transform.position = new Vector3(x * spacing, y * spacing, z * spacing);
                }
            }
        }
    }

    /// <summary>
    /// Removes the drawn paths and the moving charge along with both kinds of marker; Destroy takes
    /// effect at the end of the frame, so the objects still exist until then.
    /// </summary>
    private void ClearMarkers()
    {
        // clear all
        markers = GameObject.FindGameObjectsWithTag("markerEl");
        foreach (GameObject marker in markers)
        {
            Destroy(marker);
        }

        markers = GameObject.FindGameObjectsWithTag("markerMag");
        foreach (GameObject marker in markers)
        {
            Destroy(marker);
        }
        markers = GameObject.FindGameObjectsWithTag("ptCharge");
        foreach (GameObject marker in markers)
        {
            Destroy(marker);
        }
        markers = GameObject.FindGameObjectsWithTag("path");
        foreach (GameObject marker in markers)
        {
            Destroy(marker);
        }
    }

    // slections within menu 
    private IEnumerator SetPublicVariable()
    {
        // The lookup runs one second after the grip press; if the grip was released sooner, the
        // fields are set on an already disabled mover.
        yield return new WaitForSeconds(1);
        // The path is relative to leftController; when nothing is found, the mover keeps whatever
        // origin and panelMover it had before.
        panelOrigin = leftController.transform.Find("tip/attach/Cube");
        if (panelOrigin != null)
        {
            Debug.Log("there is something");
            moveControls.panelOrigin = panelOrigin.gameObject;
            moveControls.panelScript = panelOrigin.GetComponent<panelMover>();
        }
    }
}
