/*
 * Pins the box's x unless beingPushed is set, and tints it yellow in any frame where it is pushed
 * or Detected was called; detected resets every Update.
 */
using UnityEngine;

public class BoxMoveScript : MonoBehaviour
{
    public bool beingPushed;
    private bool detected;
    private float x;

    void Start()
    {
        x = transform.position.x;
    }

    public void Detected()
    {
        detected = true;
    }

    void Update()
    {
        if (beingPushed)
        {
            x = transform.position.x;
        }
        transform.position = new Vector3(x, transform.position.y, 0);
        GetComponent<SpriteRenderer>().color = detected || beingPushed ? Color.yellow : Color.white;
        detected = false;
    }
}
