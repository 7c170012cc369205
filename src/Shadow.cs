/*
 * While the object is at or below y = -1, its child shadowObj is held unrotated on the line y =
 * -2.7 under it; above that height the shadow is made fully transparent.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position.y <= -1f)
        {
            SpriteRenderer render = transform.Find("shadowObj").GetComponent<SpriteRenderer>();
            // The subtraction repeats every frame, so alpha drifts: a fall speed of -5 raises
            // alpha by 0.1 per frame.
            render.color = render.color - new Color(255f, 255f, 255f, this.gameObject.GetComponent<Rigidbody2D>().velocity.y / 50f);
            transform.Find("shadowObj").rotation = Quaternion.identity;
            transform.Find("shadowObj").position = new Vector3(transform.position.x, -2.7f, 0f);
        }
        else
        {
            transform.Find("shadowObj").GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0f);
        }
	}
}
