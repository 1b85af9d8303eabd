/*
 * Drives the player character: while controllable it reads input each frame to run, face, jump and
 * fire a randomly chosen note, and it tracks collected notes and health. Four pickups raise
 * OpenGoal, touching the girlfriend raises OnWin and ends control, and a tutorial end raises
 * OnTutorialWin; GameSceneController subscribes to these. Health at zero loads the lose screen
 * through the LevelManager found in Start.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public delegate void GoalHandler();
    public delegate void KillHandler();
    public delegate void WinHandler();
    public delegate void TutorialWinHandler();

    public event GoalHandler OpenGoal;
    public event KillHandler OnKill;
    public event WinHandler OnWin;
    public event TutorialWinHandler OnTutorialWin;

    [Header("Game")]
    public float runningSpeed;
    public float jumpingHeight;
    private int maxJumps = 2;
    public int health;
    public GameObject container;
    /// <summary>
    /// Static, so every Player shares it; it holds the last note picked, 1 to 4.
    /// </summary>
    public static int randomNote;

    [Header("Prefabs")]
    public GameObject songOnePrefab;
    public GameObject songTwoPrefab;
    public GameObject songThreePrefab;
    public GameObject songFourPrefab;

    [Header("Audio")]
    public AudioSource songOne;
    public AudioSource songTwo;
    public AudioSource songThree;
    public AudioSource songFour;
    public AudioSource jumpSound;

    [Header("Canvas Groups")]
    public CanvasGroup canvasNoteOne;
    public CanvasGroup canvasNoteTwo;
    public CanvasGroup canvasNoteThree;
    public CanvasGroup canvasNoteFour;


    private Rigidbody2D playerRigidbody;
    private Animator playerAnimator;
    private bool lookingRight = true;
    private float height;
    /// <summary>
    /// Starts at 0, so no jump is possible until the first touch of Ground sets it to maxJumps.
    /// </summary>
    private int jumps;
    private bool isControllable;

    private int noteCount = 0;
    private bool noteOneSung = false;

    LevelManager levelManager;

    void Start() {
        playerRigidbody = gameObject.GetComponent<Rigidbody2D>();
        playerAnimator = gameObject.GetComponent<Animator>();
        noteCount = 0;
        randomNote = Random.Range(1, 5);
        height = gameObject.GetComponent<CapsuleCollider2D>().size.y;
        isControllable = true;
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();


    }

    void Update() {

        if (isControllable == true) {
            // Only horizontal speed comes from input; vertical speed is kept so gravity and jumps
            // still act.
            playerRigidbody.velocity = new Vector2(Input.GetAxis("Horizontal") * runningSpeed, playerRigidbody.velocity.y);

            // At zero speed neither branch runs, so the character keeps facing its last direction.
            if (playerRigidbody.velocity.x > 0.0f) {
                lookingRight = true;
                container.transform.localScale = new Vector3(1f, 1f, 1f);
            } else if (playerRigidbody.velocity.x < 0.0f) {
                lookingRight = false;
                container.transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            playerAnimator.SetBool("isWalking", playerRigidbody.velocity.magnitude > 0f);

            // Check for jumping
            RaycastHit2D raycastHit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - height / 2 - 0.01f), Vector2.down, 0.02f);
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z))  {
                Jump();
            }
            // The ray starts 0.01 below a point half the collider's height under the center and
            // reaches 0.02 further, so any collider in that short band counts as standing; no hit
            // means airborne.
            playerAnimator.SetBool("isJumping", raycastHit.collider == null);
            // end check for jumping


            //Music Box Play
            if (Input.GetKeyDown(KeyCode.X))
            {
                // Random.Range with ints excludes the upper bound, so this picks 1, 2, 3 or 4,
                // each firing the matching note.
                randomNote = Random.Range(1, 5);
                Debug.Log(randomNote);
                if (randomNote == 1)
                {
                    SongOne();
                } if (randomNote == 2)
                {
                    SongTwo();
                }
                if (randomNote == 3)
                {
                    SongThree();
                }
                if (randomNote == 4)
                {
                    SongFour();
                }

            }
        }

        // Runs even when control is off; the counter goes back to 0 so the goal opens once per
        // four pickups.
        if (noteCount == 4)
        {
            playerAnimator.SetBool("addGlasses", true);
            OpenGoal();
            noteCount = 0;
        }


        // Checked every frame; the lose scene loads when health reaches zero or below.
        if (health <= 0)
        {
            levelManager.LoadLevel("03b Lose Screen");
        }
    }

    private void Jump(){
        if (jumps > 0) {
            // Vertical speed is set directly rather than added to, so a jump reaches the same
            // upward speed whether the player was rising or falling.
            playerRigidbody.velocity = new Vector2(playerRigidbody.velocity.x, jumpingHeight);
            jumps--;
            jumpSound.Play();
        }
    }

    // Music notes are fired like bullets
    //This portion is the Bullets for NoteOne
    private void SongOne()
    {
        // A 180-degree turn on z points the note's right axis left, which SongNote uses as its
        // direction of travel; notes are parented to this object's parent.
        Instantiate(songOnePrefab, new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.Euler(0, 0, lookingRight ? 0 : 180), transform.parent);
        songOne.Play();  
    }
    //This portion is the Bullets for NoteTwo
    private void SongTwo()
    {
        Instantiate(songTwoPrefab, new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.Euler(0, 0, lookingRight ? 0 : 180), transform.parent);
        songTwo.Play();
    }
    //This portion is the Bullets for NoteThree
    private void SongThree()
    {
        Instantiate(songThreePrefab, new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.Euler(0, 0, lookingRight ? 0 : 180), transform.parent);
        songThree.Play();
    }
    //This portion is the Bullets for NoteFour
    private void SongFour()
    {
        Instantiate(songFourPrefab, new Vector3(transform.position.x, transform.position.y, 0f), Quaternion.Euler(0, 0, lookingRight ? 0 : 180), transform.parent);
        songFour.Play();
    }

    //This portion is Collision detection and if the player is dead
    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Ground") {
            // Landing on Ground refills the jump count to two, which is what allows a second jump
            // in the air.
            jumps = maxJumps;
        }
        if(collision.gameObject.tag == "Hazard")
        {
            // Each new contact with a Hazard costs one point, so resting on one costs only one
            // until contact ends and starts again.
            health -= 1;
        }
    }

    //Trigger collider that controls the note collectibles
    void OnTriggerEnter2D(Collider2D otherCollider) {
        if (otherCollider.gameObject.tag == "NoteOneBool")
        {
            // Each pickup shows its note's canvas group and is destroyed so it cannot be counted
            // again.
            noteCount++;
            canvasNoteOne.alpha = 1;
            Destroy(otherCollider.gameObject);
        }
        if (otherCollider.gameObject.tag == "NoteTwoBool")
        {
            noteCount++;
            canvasNoteTwo.alpha = 1;
            Destroy(otherCollider.gameObject);
        }
        if (otherCollider.gameObject.tag == "NoteThreeBool")
        {
            noteCount++;
            canvasNoteThree.alpha = 1;
            Destroy(otherCollider.gameObject);
        }

        if (otherCollider.gameObject.tag == "NoteFourBool")
        {
            noteCount++;
            canvasNoteFour.alpha = 1;
            Destroy(otherCollider.gameObject);
        }

        if (otherCollider.gameObject.tag == "Girlfriend") {
            OnWin();
            isControllable = false;
            playerAnimator.SetBool("isWalking", false);
            // Vertical speed is kept so the player still lands; with control off, Update no longer
            // overwrites this velocity.
            playerRigidbody.velocity = new Vector2(0, playerRigidbody.velocity.y);
            playerAnimator.SetBool("victory", true);
        }
        if (otherCollider.gameObject.tag == "TutorialEnd") {
            OnTutorialWin();
        }
    }



}
