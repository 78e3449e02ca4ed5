using UnityEngine;
using VRTK;

public class LeftControllerManager3 : MonoBehaviour
{
    /// <summary>
    /// true means the next trigger call enables DrawLineManager, so the first call turns drawing
    /// on.
    /// </summary>
    private bool drawEnabled = true;
    private bool teleportEnabled = true;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void DrawingTrigger()
    {
        // turn the scripts on if either is off
        if (drawEnabled)
        {
            GetComponent<DrawLineManager>().enabled = true;
            drawEnabled = false;
        }
        // turn both off if not
        else
        {
            GetComponent<DrawLineManager>().enabled = false;
            drawEnabled = true;
        }
    }

    /// <summary>
    /// This shares drawEnabled with DrawingTrigger, so either call flips the state left by the
    /// other.
    /// </summary>
    public void TeleportingTrigger()
    {
        // turn the scripts on if either is off
        if (drawEnabled)
        {
            GetComponent<DrawLineManager>().enabled = true;
            drawEnabled = false;
        }
        // turn both off if not
        else
        {
            GetComponent<DrawLineManager>().enabled = false;
            drawEnabled = true;
        }
    }
}
