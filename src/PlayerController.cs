/*
 * Moves the object in world space with the arrow keys, relative to its own facing, at speed units
 * per second.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public float speed = 5.0f;
    
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 direction = new Vector3();
        

        // When both keys of a pair are held, Left wins over Right and Up wins over Down.
        if (Input.GetKey (KeyCode.LeftArrow) ) {
            direction -= this.transform.right;
        } else if (Input.GetKey (KeyCode.RightArrow) ) {
            direction += this.transform.right;
        }

        
        if(Input.GetKey(KeyCode.UpArrow)) {
            direction += this.transform.forward;
        } else if (Input.GetKey(KeyCode.DownArrow)) {
            direction -= this.transform.forward;
        }

        // Normalizing keeps diagonal speed equal to straight speed. With no key held the zero
        // vector stays zero, so the object does not move.
        direction.Normalize();
        this.transform.Translate(direction * Time.deltaTime * speed, Space.World);

    }
}
