using UnityEngine;

public class Rotation : MonoBehaviour {

    public float speed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // speed is in degrees per second around the z axis.
        transform.Rotate(0, 0, Time.deltaTime * speed);
    }
}
