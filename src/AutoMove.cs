using UnityEngine;

public class AutoMove : MonoBehaviour
{
    public float SpeedZ = 2f;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        Vector3 pos = transform.position;
        // The speed is in units per second and moves along world z only; at 2 with a frame of 0.5s
        // the step is 1 unit.
        pos.z += SpeedZ * Time.deltaTime;

        transform.position = pos;
	}
}
