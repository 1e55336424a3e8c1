/*
 * Moves the object left along world x at BaseSpeed units per second.
 */
using UnityEngine;

public class SuperSlowMo : MonoBehaviour 
{

	public  float BaseSpeed;

	void Start () 
	{

	}
	
	void Update () 
	{

		Vector3 moveDir = (Vector3.right * -1 + Vector3.up * 0) * BaseSpeed * Time.deltaTime;
		transform.position += moveDir;
	}
}
