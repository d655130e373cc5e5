using UnityEngine;

public class RandomMove : MonoBehaviour {

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Random step of at most 0.6 units per second; z stays unchanged.
        Vector2 v = Random.insideUnitCircle * Time.deltaTime * .6f;
        Vector3 p = transform.position;
        p.x += v.x;
        p.y += v.y;
        transform.position = p;

	}
}
