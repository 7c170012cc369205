/*
 * Destroys every object that enters this object's 2D trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class EdgeController : MonoBehaviour
{

	private void OnTriggerEnter2D(Collider2D coll)
	{
		Destroy(coll.gameObject);
	}
}
