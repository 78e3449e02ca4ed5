using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a cubic grid where each position gets one electric, one magnetic and one Poynting marker,
/// each under its own parent.
/// </summary>
public class GenerateGrid : MonoBehaviour
{

    // parent objects for table cleanliness
    [SerializeField]
    private GameObject electricParent;
    [SerializeField]
    private GameObject magneticParent;
    [SerializeField]
    private GameObject poyntingParent;

    // object physical prefab and allMarkersArray populated by parenting step
    [SerializeField]
    private GameObject markerElectric;
    [SerializeField]
    private GameObject markerMagnetic;
    [SerializeField]
    private GameObject markerPoynting;
    public GameObject[] allMarkersArray;

    // working variables
    private GameObject _markerEl;
    private GameObject _markerMag;
    private GameObject _markerPoy;

    // playerability variables
    public int dimensions;
    public float spacing = 1f;

    // methods for clearing grid
    public List<GameObject> allMarkersList = new List<GameObject>();
    private GameObject[] markers;
    public bool clear;
    public bool make;
   
    // Start is called before the first frame update
    void Start()
    {
        // This overrides any inspector value on every Start.
        dimensions = 4;

        // Removes any list-tracked markers before building, so grids do not stack.
        ClearGrid();
        MakeGrid();
    }

    // Update is called once per frame
    void Update()
    {
        // clear and make act as one-shot inspector buttons and reset after one use.
        if (clear) 
        {
            ClearGrid();
            clear = false;
        }

        if (make)
        {
            MakeGrid();
            make = false;
        }
    }

    /// <summary>
    /// With dimensions 4 there are 64 positions and 192 markers. Spacing 1 places them from 0 to 3
    /// on each world axis.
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
                    // create and place each game object for physical spawn
                    _markerEl = Instantiate(markerElectric);
                    // Position is assigned in world space after parenting, so the parent's
                    // transform does not offset the marker.
                    _markerEl.transform.parent = electricParent.transform;
                    _markerEl.transform.position = new Vector3(x * spacing, y * spacing, z * spacing);
                    
                    _markerMag = Instantiate(markerMagnetic);
                    _markerMag.transform.parent = magneticParent.transform;
                    _markerMag.transform.position = new Vector3(x * spacing, y * spacing, z * spacing);

                    _markerPoy = Instantiate(markerPoynting);
                    _markerPoy.transform.parent = poyntingParent.transform;
                    _markerPoy.transform.position = new Vector3(x * spacing, y * spacing, z * spacing);

                    // add to our list that generated the cleared array :(
                    allMarkersList.Add(_markerEl);
                    allMarkersList.Add(_markerMag);
                    allMarkersList.Add(_markerPoy);

                }
            }
        }

        // create final array on the grid
        allMarkersArray = allMarkersList.ToArray();
    }

    // for no play and editor mode, clear everything as it creates issues
    public void ClearScene()
    {
        // clear all
        markers = GameObject.FindGameObjectsWithTag("markerEl");
        foreach (GameObject marker in markers)
        {
            // DestroyImmediate is used because Destroy is not allowed outside play mode.
            DestroyImmediate(marker);
        }

        markers = GameObject.FindGameObjectsWithTag("markerMag");
        foreach (GameObject marker in markers)
        {
            DestroyImmediate(marker);
        }
        markers = GameObject.FindGameObjectsWithTag("ptCharge");
        foreach (GameObject marker in markers)
        {
            DestroyImmediate(marker);
        }
        markers = GameObject.FindGameObjectsWithTag("path");
        foreach (GameObject marker in markers)
        {
            DestroyImmediate(marker);
        }
    }

    /// <summary>
    /// Only markers recorded in allMarkersList are removed. Copying the list to the array first
    /// lets the list be emptied before the loop.
    /// </summary>
    public void ClearGrid()
    {
        allMarkersArray = allMarkersList.ToArray();

        allMarkersList.Clear();
        foreach(GameObject marker in allMarkersArray)
        {
            // Destroy is deferred to the end of the frame, so old markers stay findable by tag
            // while MakeGrid runs in the same call.
            Destroy(marker);
        }

    }

    
    /// <summary>
    /// This is the immediate variant, usable outside play mode.
    /// </summary>
    public void ClearGrid2()
    {
        allMarkersArray = allMarkersList.ToArray();

        allMarkersList.Clear();
        foreach(GameObject marker in allMarkersArray)
        {
            DestroyImmediate(marker);
        }

    }

    public void ChangeGridDimension(float newDimension)
    {
        // The slider value is rounded to the nearest int, with halves going to even, so 2.5 gives
        // 2.
        dimensions = Mathf.RoundToInt(newDimension);
        ClearGrid();
        MakeGrid();
    }
    public void ChangeGridSpacing(float newSpacing)
    {
        spacing = newSpacing;
        ClearGrid();
        MakeGrid();
    }
}
