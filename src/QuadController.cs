/*
 * Sets the upward bounce speed of objects hitting this collider by their size tag, 5.5 for Ball_s
 * up to 8 for Ball_xl, and keeps their horizontal speed. Non-coin objects also get a hit particle
 * and hit sound at each contact point.
 */
using UnityEngine;

public class QuadController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Every colliding object needs a Rigidbody2D; its velocity is read here and written back
        // at the end, unchanged for unlisted tags.
        Vector2 velocity = coll.gameObject.GetComponent<Rigidbody2D>().velocity;
        if (coll.gameObject.tag == "Ball_s")
        {
            velocity.y = 5.5f;
        }
        else if (coll.gameObject.tag == "Ball_m")
        {
            velocity.y = 6f;
        }
        else if (coll.gameObject.tag == "Ball_l")
        {
            velocity.y = 7f;
        }
        else if(coll.gameObject.tag == "Ball_xl")
        {
            velocity.y = 8f;
            int currentIndex = SaveData.GetInstance().GetSkin();
            if (currentIndex == 2)
            {
                    SkinAnimation.Instance.shining();
                    AudioManager.Instance.PlayCoinHitAudio();
            }
        }
        //if is not coin do hit effect
        if (coll.gameObject.tag != "Coin_y" && coll.gameObject.tag != "Coin_b" && coll.gameObject.tag != "Coin_p" && coll.gameObject.tag != "Coin_r")
        {
            // One particle and one sound per contact point, so a two-point contact plays the sound
            // twice.
            foreach (ContactPoint2D point in coll.contacts)
            {
                Vector2 collisionPoint = point.point;
                ParticleManager.Instance.showHitParticle(collisionPoint);
                AudioManager.Instance.PlayHitAudio();
            }
        }
        
        coll.gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
    }
}
