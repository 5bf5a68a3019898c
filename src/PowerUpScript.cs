using UnityEngine;

public class PowerUpScript : MonoBehaviour {

    public GameObject projetil;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
