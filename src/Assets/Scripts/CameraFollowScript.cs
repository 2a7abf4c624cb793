/*
 * Eases the camera toward a fixed offset from the player, which the game manager spawns during its
 * Awake, before this Start runs.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour
{
    private Transform target;
    private float smoothSpeed = 0.125f;
    private Vector3 offset = new Vector3(0f, 2f, -5f);

    // Start is called before the first frame update
    void Start()
    {
        target = FindObjectOfType<GameManagerScript>().player.transform;
    }
    private void LateUpdate()
    {
        Vector3 desiredposition = target.position + offset;
        // Each frame covers 12.5% of the remaining gap, so a camera 8 units away moves 1 unit.
        transform.position = Vector3.Lerp(transform.position, desiredposition, smoothSpeed);
    }

}
