using UnityEngine;

/// <summary>
/// Records whether the mouse is held down: set on a press, cleared on the release, or by Spinner
/// when the player stops the spin.
/// </summary>
public class HoldingDetection : MonoBehaviour
{
    public static HoldingDetection instance;
    public bool mouse_down;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouse_down = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            mouse_down = false;
        }
    }
}
