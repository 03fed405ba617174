/*
 * Physics-driven player ball whose speed drives a live Pd pitch. FixedUpdate turns arrow or WASD
 * input into force, or brakes. Update converts speed to pitch, sends it as "playerSpeed", and
 * handles jumping and the Shift+R reset. LateUpdate places a follow camera. When another script
 * clears playing (ActivateMachine does on reaching the platform), input and pitch updates stop,
 * "unityMusicBang" is sent once, and the camera jumps to a fixed pose. Touching an "Obstacle"
 * parents the ball to it until shortly after contact ends.
 */
using UnityEngine;
using System.Collections;

public class BallController : MonoBehaviour
{

    private Vector3 MoveInput;
    /// <summary>
    /// Force is added only below this speed, and this is also the speed that maps to full pitch.
    /// </summary>
    float maxInputVelocity = 9.5f;
    float speed = 35f;
    private Rigidbody rigidbody;
    public Camera camera;
    public GameObject cameraLookAt;
    private Vector3 initialPos;
    private float velocityMag;
    private float pitch;
    private float minPitch = 0.75f;
    private float maxPitch = 2f;
    private float pitchRange = 1.25f;
    private RaycastHit hit;
    private bool grounded;
    private float mousePos;
    private bool collided;

    public bool playing = true;
    /// <summary>
    /// Latch so "unityMusicBang" is sent once after playing turns false.
    /// </summary>
    public bool musicPlaying = true;

    // Use this for initialization
    void Start()
    {
        initialPos = transform.position;
        rigidbody = GetComponent<Rigidbody>();
        hit = new RaycastHit();
    }

    // Update is called once per frame
    void Update()
    {
        if (playing)
        {
            calculatePitch();
            LibPDBinding.LibPD.SendFloat("playerSpeed", pitch);
            Jump();
            reset();    
        }
        else {
            if(musicPlaying) {
                LibPDBinding.LibPD.SendBang("unityMusicBang");
                musicPlaying = false;
            }
        }
    }

    /// <summary>
    /// Restores the starting position and rotation only; the Rigidbody's velocity is left as it
    /// was.
    /// </summary>
    void reset()
    {
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.R))
        {
            transform.position = initialPos;
            transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// The ground test is a 1-unit ray straight down from the ball's centre. A jump needs the key
    /// press in a frame where that ray hits; it sends the Pd jump bang, then adds an upward force
    /// of 365.
    /// </summary>
    void Jump()
    {
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 1f))
        {
            if (!grounded)
            {
                grounded = true;
            }
        }
        else
        {
            grounded = false;
        }


        if (Input.GetKeyDown(KeyCode.Space) && grounded)
        {
            LibPDBinding.LibPD.SendBang("unityJumpBang");
            rigidbody.AddForce(new Vector3(0, 365, 0));
        }
    }

    /// <summary>
    /// pitch = 0.75 + 1.25 × speed / 9.5, clamped to 0.75–2. For example, speed 0 gives 0.75, speed
    /// 4.75 gives 1.375, and 9.5 or more gives 2.
    /// </summary>
    void calculatePitch()
    {
        float speedPercent = 0;
        float pitchOffset = 0;
        velocityMag = rigidbody.velocity.magnitude;
        speedPercent = velocityMag * 100 / maxInputVelocity;
        pitchOffset = speedPercent * pitchRange / 100;
        pitch = minPitch + pitchOffset;
        if (pitch > maxPitch)
        {
            pitch = maxPitch;
        }
        if (pitch < minPitch)
        {
            pitch = minPitch;
        }
    }

    /// <summary>
    /// The look-at point is set 1 below and 4.5 ahead of the ball on world z, and the camera 10
    /// above and 15 behind, so the view follows position but never the ball's spin.
    /// </summary>
    void LateUpdate()
    {
        if (playing)
        {
            cameraLookAt.transform.rotation = new Quaternion(0, 0, 0, 0);
            cameraLookAt.transform.localPosition = new Vector3(0, 1, 4.5f);
            cameraLookAt.transform.position = new Vector3(transform.position.x, transform.position.y - 1, transform.position.z + 4.5f);

            cameraLookAt.transform.rotation = new Quaternion(0, 0, 0, 0);

            camera.transform.position = new Vector3(transform.position.x, transform.position.y + 10, transform.position.z - 15);
            camera.transform.LookAt(cameraLookAt.transform);
        }
        else
        {
            // Fixed overview pose used once playing is off.
            camera.transform.position = new Vector3(9.83f, 10.08f, 5.49f);
            camera.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Accumulates horizontal mouse movement; beyond ±1.5 it swings the look-at point around the
    /// ball at 80 degrees per second.
    /// </summary>
    void rotateCamera()
    {
        mousePos += Input.GetAxis("Mouse X");
        if (mousePos > 1.5)
        {
            cameraLookAt.transform.RotateAround(transform.position, Vector3.up, 80 * Time.deltaTime);
        }
        else if (mousePos < -1.5)
        {
            cameraLookAt.transform.RotateAround(transform.position, Vector3.up, -80 * Time.deltaTime);
        }
    }

    void FixedUpdate()
    {
        if (playing)
        {
            Movement();
        }
    }

    /// <summary>
    /// Parenting makes the ball move with the obstacle's transform.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        collided = true;
        if (collision.gameObject.tag == "Obstacle")
        {
            transform.parent = collision.transform;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        collided = false;
        if (collision.gameObject.tag == "Obstacle")
        {
            StartCoroutine(UnchildObstacle());
        }
    }

    /// <summary>
    /// collided is one flag shared by all contacts, so any new collision within the 0.75 s keeps
    /// the ball parented.
    /// </summary>
    IEnumerator UnchildObstacle()
    {
        yield return new WaitForSeconds(0.75f);
        if (!collided)
        {
            transform.parent = null;
        }
    }

    /// <summary>
    /// Normalizing gives every nonzero input the same length, so diagonals are not stronger; zero
    /// input stays zero.
    /// </summary>
    void Movement()
    {
        float X = Input.GetAxis("Horizontal");
        float Z = Input.GetAxis("Vertical");
        MoveInput = new Vector3(X, 0, Z);
        MoveInput.Normalize();

        // Left Control brakes only the horizontal components; vertical velocity is untouched.
        if (Input.GetKey(KeyCode.LeftControl))
        {
            rigidbody.velocity = new Vector3(Brake(rigidbody.velocity.x), rigidbody.velocity.y, Brake(rigidbody.velocity.z));
        }
        else
        {
            if (rigidbody.velocity.magnitude < maxInputVelocity)
            {
                rigidbody.AddForce(MoveInput * speed);
            }
        }
    }

    // Computing velocity drop
    float Brake(float _vel)
    {
        // Speeds above 1 shrink by one-thirtieth per physics step (6 becomes 5.8); any magnitude
        // between 0 and 1, including exactly 1, snaps straight to 0.
        if (_vel > 1)
        {
            _vel -= (_vel / 30);
            return _vel;
        }
        if (_vel > 0)
        {
            _vel -= (_vel);
            return _vel;
        }
        if (_vel < -1)
        {
            _vel += (-_vel / 30);
            return _vel;
        }
        if (_vel < 0)
        {
            _vel += (-_vel);
            return _vel;
        }
        return _vel;
    }
}
