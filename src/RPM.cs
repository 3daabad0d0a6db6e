using UnityEngine;

public class RPM : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Only logs; nothing else happens when a collider enters.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        print("coming innnn");
    }
}
