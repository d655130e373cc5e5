using UnityEngine;

public class Spider : MonoBehaviour {

    public Transform cable;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setCableDist(float s)
    {
        Vector3 pos = Vector3.one;
        // Only y stretches: s of 1 gives a scale of 2.3, x and z stay 1.
        pos.y = s * 2.3f;
        cable.localScale = pos;
    }
}
