/*
 * Moves and turns the player from axis input each frame and counts down supper time, during which
 * BugScript lets the player destroy bugs. BeanScript starts supper time through GameRuleScript,
 * and bugs read it through IsSupper.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rigidbody2d;

    private const int speed = 3;   
    private const float supperTimeMax = 8.0f;
    private float supperTime = 0.0f;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");
        Vector3 move = new Vector3(x, y, 0);

        if (move != Vector3.zero)
        {
            Vector3 directionNorm = Vector3.Normalize(move);
            // This is the angle from +x in degrees, 0 to 180 from acos; for downward input it is
            // mirrored, so (0, -1) gives 90 and then 270.
            float rotateZ = Mathf.Acos(Vector3.Dot(directionNorm, Vector3.right)) * 180 / Mathf.PI;
            if (directionNorm.y < 0)
            {
                rotateZ = 360 - rotateZ;
            }
            rigidbody2d.transform.eulerAngles = new Vector3(0, 0, rotateZ);
            animator.SetInteger("run", 1);
            // Input is not normalized, so full diagonal input moves about 3 × 1.41 ≈ 4.24 units
            // per second.
            rigidbody2d.transform.position = rigidbody2d.transform.position + move * speed * Time.deltaTime;
        }
        else
        {
            animator.SetInteger("run", 0);
        }
        if(supperTime > 0.0f)
        {
            animator.SetBool("supper", true);
            supperTime -= Time.deltaTime;
        }
        else
        {
            animator.SetBool("supper", false);
        }
    }

    public void EnterSupperTime()
    {
        // Eating another supper bean resets the timer to 8 seconds rather than adding to it.
        this.supperTime = supperTimeMax;
    }

    public Vector3 GetPosition()
    {
        return this.rigidbody2d.transform.position;
    }

    public bool IsSupper()
    {
        return this.supperTime > 0.0f;
    }
}
