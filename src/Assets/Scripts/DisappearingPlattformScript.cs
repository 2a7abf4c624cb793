/*
 * Makes a platform blink out on a repeating cycle. After a random start delay it stays solid for 5
 * seconds, turns half-transparent for 0.3 seconds as a warning, then loses its sprite and collider
 * for 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisappearingPlattformScript : MonoBehaviour
{
    private SpriteRenderer spR;
    private BoxCollider2D boxCol2D;

    // Start is called before the first frame update
    void Start()
    {
        spR = GetComponent<SpriteRenderer>();
        boxCol2D = GetComponent<BoxCollider2D>();
        StartCoroutine(Dissappearing());
    }

    private IEnumerator Dissappearing()
    {
        bool keepDisappearing = true;
        // The int overload returns 0, 1 or 2 seconds, so platforms in a scene fall out of step
        // with each other.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0,3));
        while(keepDisappearing)
        {
            yield return new WaitForSeconds(5f);
            spR.color = new Color(255f, 255f, 255f, 0.5f);
            yield return new WaitForSeconds(0.3f);
            boxCol2D.enabled = false;
            spR.enabled = false;
            yield return new WaitForSeconds(2);
            boxCol2D.enabled = true;
            spR.enabled = true;
            yield return new WaitForSeconds(0.3f);
            spR.color = new Color(255f, 255f, 255f, 1f);
        }
    }
}
