/*
 * Builds in code the scene the project's scripts run in: the grid generator with its field
 * parents, tagged marker, path and charge prefabs, two controllers with the menu cube, and four
 * menu sliders. Prefabs leave the scene as soon as they are made, so only their copies are found
 * by tag or run by a frame. Private serialized fields are filled by name through Player.Set,
 * public ones directly.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VRTK;

// The scene that Unity would load: the grid and its parents, the prefabs, both controllers and the menu.
public class Lab
{
    public readonly GameObject grid, electric, left, right, cube;
    public readonly GameObject markerElectric, markerMagnetic, colorMarker, path, charge;
    public readonly Slider velocity, c, dimension, spacing;

    public Lab()
    {
        Player.Clear();
        grid = new GameObject("Grid");
        GenerateGrid generator = grid.AddComponent<GenerateGrid>();
        electric = new GameObject("Electric");
        ElectricParentManager parentManager = electric.AddComponent<ElectricParentManager>();
        // Player.Set finds the field by reflection, so these strings must match GenerateGrid's
        // field names exactly or the call throws.
        Player.Set(generator, "electricParent", electric);
        Player.Set(generator, "magneticParent", new GameObject("Magnetic"));
        Player.Set(generator, "poyntingParent", new GameObject("Poynting"));

        markerElectric = Prefab("MarkerElectric", "markerEl");
        markerElectric.AddComponent<LineRenderer>();
        markerElectric.AddComponent<ElectricLinesAcc>();
        markerMagnetic = Prefab("MarkerMagnetic", "markerMag");
        markerMagnetic.AddComponent<LineRenderer>();
        // Set on the prefab, so every magnetic marker copied from it starts with seeTheLine = 1.
        markerMagnetic.AddComponent<MagneticLinesAcc>().seeTheLine = 1;
        Player.Set(generator, "markerElectric", markerElectric);
        Player.Set(generator, "markerMagnetic", markerMagnetic);
        // blank placeholders
        Player.Set(generator, "markerPoynting", Prefab("MarkerPoynting", null));
        colorMarker = Prefab("ColorMarker", "colorMarker");
        path = Prefab("Path", "path");
        path.AddComponent<LineRenderer>();
        charge = Prefab("Charge", "ptCharge");
        charge.AddComponent<Rigidbody>();
        charge.AddComponent<FollowDrawnLine3>();

        left = new GameObject("LeftController");
        left.AddComponent<LeftControllerManager3>();
        DrawLineManager drawing = left.AddComponent<DrawLineManager>();
        // Turning drawing off here already runs its OnDisable, which returns at once because no
        // point is recorded yet, so no charge appears.
        drawing.enabled = false;
        Player.Set(drawing, "pathPrefab", path);
        Player.Set(drawing, "chargePrefab", charge);
        cube = Child(Child(Child(left, "tip"), "attach"), "Cube");
        cube.AddComponent<panelMover>();

        right = new GameObject("RightController");
        right.AddComponent<VRTK_ControllerEvents>();
        MenueControllerListener listener = right.AddComponent<MenueControllerListener>();
        Player.Set(listener, "colorMarkerPrefab", colorMarker);
        listener.leftController = left;
        listener.electricParent = electric;
        right.AddComponent<panelMoverController>().enabled = false;

        // A slider's listener runs only when its value changes, and each slider starts at 0, so
        // setting one to 0 calls nothing.
        velocity = Menu(parentManager.ChangeVelocityMultiplier);
        c = Menu(parentManager.ChangeVelocityConstantC);
        dimension = Menu(generator.ChangeGridDimension);
        spacing = Menu(generator.ChangeGridSpacing);
    }

    /// <summary>
    /// Copies made by Instantiate keep the tag given here, which is how markers, paths and charges
    /// are found later.
    /// </summary>
    private static GameObject Prefab(string name, string tag) => Player.Prefab(new GameObject(name) { tag = tag });

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static Slider Menu(UnityAction<float> call)
    {
        Slider slider = new GameObject("Slider").AddComponent<Slider>();
        slider.onValueChanged.AddListener(call);
        return slider;
    }
}
