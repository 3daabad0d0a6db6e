using System;
using UnityEngine;

public enum SwipeDirection
{
    left,
    right
}

/// <summary>
/// Reads the mouse as swipes: a press, a drag and a release make one swipe, reported for the one
/// frame of the release, so one gesture is one of Spinner's swipes. deltaSwipe is the drag from
/// press to release, whose length Spinner turns into torque.
/// </summary>
public class Swipemanager : MonoBehaviour
{
    /// <summary>
    /// A drag shorter than this many pixels is a click, not a swipe.
    /// </summary>
    private const float dead_zone = 50f;
    public static Swipemanager Instance;
    public Vector3 deltaSwipe;
    private Vector3 start_touch;
    private bool is_dragging;
    private bool swipe_left;
    private bool swipe_right;

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        swipe_left = false;
        swipe_right = false;
        if (Input.GetMouseButtonDown(0))
        {
            is_dragging = true;
            start_touch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0) && is_dragging)
        {
            is_dragging = false;
            deltaSwipe = Input.mousePosition - start_touch;
            // Only a mostly sideways drag is a swipe.
            if (deltaSwipe.magnitude > dead_zone && Math.Abs(deltaSwipe.x) > Math.Abs(deltaSwipe.y))
            {
                swipe_left = deltaSwipe.x < 0;
                swipe_right = !swipe_left;
            }
        }
    }

    public bool IsSwiping(SwipeDirection direction)
    {
        return direction == SwipeDirection.left ? swipe_left : swipe_right;
    }
}
