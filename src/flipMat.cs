using UnityEngine;

public class flipMat : MonoBehaviour
{
    public Material TSUMAT;

    // Use this for initialization
    void Start () { 
        // Replaces any Inspector value; null if Materials/tsu is missing.
        TSUMAT = Resources.Load("Materials/tsu", typeof(Material)) as Material;
        Debug.Log(TSUMAT);
        GetComponent<Renderer>().material = TSUMAT;
    }
	
	// Update is called once per frame
	void Update () {

    }
}
