using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spinner designs, filled by the scene: the same index holds a design's question button
/// (named with its 1-based number), its image and its spinner object.
/// </summary>
public class FidgetList : MonoBehaviour
{
    public static FidgetList instance;
    public List<GameObject> question_img_list = new List<GameObject>();
    public List<GameObject> fidget_img_list = new List<GameObject>();
    public List<GameObject> fidget_obj_list = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }
}
