/*
 * Moves a bug from waypoint to waypoint at a constant speed. Each segment gets its end point from
 * BugPathScript and its duration from distance over speed, and the position is interpolated every
 * frame. Touching the player destroys the bug during supper time; otherwise it destroys the
 * player, which GameRuleScript then reports as a loss.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class BugScript : MonoBehaviour
{
    public float speed = 2.0f;
    public GameRuleScript gameRule;
    public BugPathScript bugPathScript;

    private Rigidbody2D rigidbody2d;
    private AudioSource audioSource;
    private float moveTime = 0.0f;
    private float moveTimeRemaining = 0.0f;
    private Vector3 startPosition;
    private Vector3 endPosition;

    private void Awake()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        startPosition = rigidbody2d.transform.position;
        endPosition = rigidbody2d.transform.position;
        InitMoveInfo();
    }

    // Update is called once per frame
    private void Update()
    {
        OnBugMove();
    }
    private void InitMoveInfo()
    {
        startPosition = endPosition;
        endPosition = bugPathScript.BugGetEndPoint(startPosition, gameRule.GetPlayerPosition(), gameRule.PlayerIsSupper());
        if(startPosition == endPosition)
        {
            return;
        }
        // A 5-unit segment at speed 2 lasts 2.5 seconds.
        moveTime = Vector3.Distance(startPosition, endPosition) / speed;
        moveTimeRemaining = moveTime;
    }

    private void OnBugMove()
    {
        if(startPosition == endPosition)
        {
            InitMoveInfo();
            return;
        }
        // When this frame's time exceeds what is left of the segment, the leftover is charged to
        // the next segment and the move is retried on it.
        if (moveTimeRemaining < Time.deltaTime)
        {
            float deltaTime = Time.deltaTime - moveTimeRemaining;
            InitMoveInfo();
            moveTimeRemaining -= deltaTime;
            OnBugMove();
            return;
        }
        moveTimeRemaining -= Time.deltaTime;
        // This is the fraction of the segment done: with moveTime 2.5 and 1.0 remaining, the bug
        // sits 60% of the way along.
        float lerpValue = (moveTime - moveTimeRemaining) / moveTime;
        rigidbody2d.transform.position = Vector3.Lerp(startPosition, endPosition, lerpValue);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (gameRule.PlayerIsSupper())
            {
                // PlayClipAtPoint plays from a separate temporary object, so the sound outlives
                // this bug's Destroy.
                AudioSource.PlayClipAtPoint(audioSource.clip, transform.position);
                Destroy(gameObject);
                return;
            }
            Destroy(collision.gameObject);
        }
    }
}
