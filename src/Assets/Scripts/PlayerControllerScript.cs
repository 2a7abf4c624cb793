/*
 * Drives the player. Update only latches jump and grab presses; FixedUpdate consumes them, moves
 * and flips the character, checks the ground, and attaches a pushable box through the box's
 * FixedJoint2D. Jumping and pushing stay locked until the matching photo triggers unlock them.
 * Each photo also advances the greyscale fade and shows its UI image. The finish photo returns the
 * player to the menu, and kill zones respawn the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerControllerScript : MonoBehaviour
{
    Rigidbody2D rb2D;
    SpriteRenderer sprR;
    GameManagerScript gms;
    Animator animator;
    DontDestroyOnloadScript dontDestroyOnloadScript;
    private float speed = 3f;

    //jumpstuff
    [SerializeField] Transform groundCheck;
    private bool isGrounded;
    private float jumpStrength = 7f;
    bool jumpUnlocked = false;

    //Pushing&Grabbing
    bool facingright = true;
    bool grabPushUnlocked = false;
    float grabPushDistance = 0.5f;
    GameObject box;
    bool jumpPressed, grabPressed;

    //UI
    public LevelUIScript levelUIScript;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        gms = FindObjectOfType<GameManagerScript>();
        rb2D = GetComponent<Rigidbody2D>();
        sprR = GetComponent<SpriteRenderer>();
        // This is a global setting: queries that start inside a collider ignore it, so casts from
        // the player's position don't report the player.
        Physics2D.queriesStartInColliders = false;

        levelUIScript = FindObjectOfType<LevelUIScript>();
        dontDestroyOnloadScript = FindObjectOfType<DontDestroyOnloadScript>();
    }

    void OnDrawGizmos()
    {
        //Set- Line
        Gizmos.color = Color.yellow;
        //Set- Line from where to when
        Gizmos.DrawLine(transform.position, (Vector2)transform.position + Vector2.right * transform.localScale.x*grabPushDistance);
    }

    void Update()
    {
        // Presses are OR-ed in, so a press on a frame with no physics step still counts at the
        // next FixedUpdate, which clears both flags.
        jumpPressed |= Input.GetKeyDown("space") || Input.GetKeyDown("up");
        grabPressed |= Input.GetKeyDown(KeyCode.E);
    }

    private void FixedUpdate()
    {
        //Raycasting
        //in 2D please use Physics2D.Raycast(from, direction, distance)
        RaycastHit2D raycastHit2D = Physics2D.Raycast(transform.position, Vector2.right*transform.localScale.x, grabPushDistance, 1 << LayerMask.NameToLayer("Ground"));
        
        //If getting raycast collider is pushable AND not Null
        if(((raycastHit2D.collider)!=null))
        {
            if(raycastHit2D.collider.gameObject.tag == "pushable" && grabPushUnlocked)
            {
                box = raycastHit2D.collider.gameObject;

                //Prepare joint
                box.GetComponent<BoxMoveScript>().Detected();
            
                //Press and connect
                if (grabPressed && isGrounded)
                {
                    box.GetComponent<FixedJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
                    box.GetComponent<FixedJoint2D>().enabled = true;
            
                    box.GetComponent<BoxMoveScript>().beingPushed = true;
        
                    animator.SetBool("isPushing", true);
                }
            }
        }
        
        //Release joint and stop pushing
        if (!Input.GetKey("e") && box!=null)
        {
            box.GetComponent<FixedJoint2D>().enabled = false;

            box.GetComponent<BoxMoveScript>().beingPushed = false;

            animator.SetBool("isPushing", false);
        }
        

        // The player is grounded when the line from its centre to groundCheck crosses Ground
        // geometry; landing also clears the jumping animation.
        if (Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground")))
        {
            isGrounded = true;
            animator.SetBool("isJumping", false);
        }
        else
        {
            isGrounded = false;
        }

        // Right wins when both directions are held. Horizontal velocity is set directly, with no
        // acceleration, and vertical velocity is kept.
        if (Input.GetKey("d") || Input.GetKey("right"))
        {
            rb2D.velocity = new Vector2(speed, rb2D.velocity.y);
            animator.SetBool("isMoving", true);
            if (!facingright)
            {
                Flip();
            }
        }
        else if (Input.GetKey("a") || Input.GetKey("left"))
        {
            rb2D.velocity = new Vector2(-speed, rb2D.velocity.y);
            animator.SetBool("isMoving", true);
            if (facingright)
            {
                Flip();
            }
        }
        else
        {
            rb2D.velocity = new Vector2(0f, rb2D.velocity.y);
            animator.SetBool("isMoving", false);
        }

        // A press made in the air is dropped rather than buffered, because the flag is cleared
        // below.
        if (jumpPressed)
        {
            if (isGrounded && jumpUnlocked)
            {
                rb2D.velocity = new Vector2(rb2D.velocity.x, jumpStrength);
                animator.SetBool("isJumping", true);
            }
        }
        jumpPressed = grabPressed = false;
    }

    private void Flip()
    {
        // Turning is blocked while pushing, so the player keeps facing the attached box.
        if (!animator.GetBool("isPushing"))
        {
        Vector3 temp = transform.localScale;
        temp.x *= -1;
        transform.localScale = temp;
        facingright = !facingright;
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.CompareTag("Photo_Jump")){
            jumpUnlocked = true;
            gms.UpdateGreyscaling();
            // Dissappear disables the pickup's collider at once, so it cannot trigger twice while
            // fading.
            StartCoroutine(Dissappear(collision));
            levelUIScript.PhotoJump();
        }
        if (collision.transform.CompareTag("Photo_GrabPush")){
            grabPushUnlocked = true;
            gms.UpdateGreyscaling();
            StartCoroutine(Dissappear(collision));
            levelUIScript.PhotoPush();
        }
        if (collision.transform.CompareTag("Photo_Finish")){
            gms.UpdateGreyscaling();
            StartCoroutine(Dissappear(collision));
            StartCoroutine(Win());
            levelUIScript.PhotoWin();
        }
        if (collision.transform.CompareTag("Killzone"))
        {
            gms.Respawn();
        }
    }

    private IEnumerator Win()
    {
        dontDestroyOnloadScript.PlayHappy();
        // Ten seconds of happy music before the scene returns to the menu.
        yield return new WaitForSeconds(10);
        SceneManager.LoadScene("MainMenu");
    }

    private IEnumerator Dissappear(Collider2D col)
    {
        col.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        col.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0.5f);
        yield return new WaitForSeconds(2.5f);
        Destroy(col.gameObject);
    }
}
