using UnityEngine;

public class panelMoverController : MonoBehaviour
{
    // handed on by MenueControllerListener once the grip is pressed
    public GameObject panelOrigin;
    public panelMover panelScript;

    // Update is called once per frame
    void Update()
    {
        // the panel follows this controller
        if (panelOrigin != null && panelScript != null)
        {
            panelScript.MovePanel(transform.position, transform.rotation);
        }
    }
}
