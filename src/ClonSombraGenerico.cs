/*
 * Copies the Original object's sprite onto this object's SpriteRenderer every frame, drawn one
 * sorting step below the given order and hidden while the jump flag is set.
 */
using UnityEngine;

public class ClonSombraGenerico : MonoBehaviour
{
	public GameObject Original;
	private SpriteRenderer duplicateRenderer;
	private bool checkJump;
	private int SortingOrd;

	void Start ()
	{
		duplicateRenderer = GetComponent<SpriteRenderer>();
	}
	
	void Update ()
	{
		// Read each frame so sprite changes on Original show at once.
		duplicateRenderer.sprite = Original.GetComponent<SpriteRenderer>().sprite;		
		duplicateRenderer.sortingOrder = SortingOrd;
		if (checkJump){
			duplicateRenderer.enabled = false;
		}else{
			duplicateRenderer.enabled = true;
		}
	}

	public void CheckJump (bool jumping){
		checkJump = jumping;
	}
	
	public void GiveSortingOrder (int SOrder){
		// Passing 5 gives order 4, so the clone draws behind.
		this.SortingOrd = SOrder - 1;
	}
}
