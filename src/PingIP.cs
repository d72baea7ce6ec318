using UnityEngine;
using Debug = System.Diagnostics.Debug;

/// <summary>
/// Holds an address for pinging but sends nothing.
/// </summary>
public class PingIP : MonoBehaviour {
	
	string ip = "203.0.113.10";
	void Start () {}

	// Update is called once per frame
	void Update () {
	
	}
}
