using UnityEngine;

/// <summary>
/// Moves the crosshair from mouse deltas, keeps it inside a margin at the screen edges, and exposes
/// the shooting state and per-frame movement to the player.
/// Runs before PlayerScript, which reads DeltaPositionX in its own Update.
/// </summary>
[DefaultExecutionOrder(-1)]
public class AimController: MonoBehaviour {
	public float speed = 10.0f;
    public bool IsShooting;
    public bool isStopped;

	private GameObject aimAux;
    private bool isTouchedAim;

    private Vector3 lastPosition;

	// Use this for initialization
	private void Start () {
        TouchAim();
        // Hidding the mouse cursor
        Cursor.visible = false;
        // Lock the mouse cursor
        Cursor.lockState = CursorLockMode.Locked;
    }
    
	// Update is called once per frame
	private void Update () {
		MoveAimThroughMouse();
	}

	/// <summary>
	/// LateUpdate runs after every Update, so lastPosition holds this frame's final position, and
	/// DeltaPositionX/Y read during the next Update measure one frame of movement.
	/// </summary>
	private void LateUpdate () {
	    // Saving last position
	    lastPosition = transform.position;
	}

	private void MoveAimThroughMouse(){
        // Editor version:
        float screenHeight = 2f * Camera.main.orthographicSize;
        float screenWidth = screenHeight * Camera.main.aspect;

        // The margin is 2% of the screen in pixels, using integer math: at 1920x1080 it is
        // 3840/100 = 38 by 2160/100 = 21 pixels.
        float uiOffsetX = Screen.width * 2 / 100;
        float uiOffsetY = Screen.height * 2 / 100;

        Bounds bounds = new Bounds(Camera.main.transform.position, new Vector3(screenWidth, screenHeight, 0.0f));

        // Moving the aim relative to the mouse
        transform.Translate(Input.GetAxis("Mouse X") * Vector2.right * speed * Time.deltaTime);
        transform.Translate(Input.GetAxis("Mouse Y") * Vector2.up * speed * Time.deltaTime);
        // Clamping is done in screen space and mapped back with the same z, so the aim keeps its
        // distance from the camera.
        Vector3 screenAim = Camera.main.WorldToScreenPoint(transform.position);
        // Bound to stay on camera
        if (screenAim.y < uiOffsetY) {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(screenAim.x, uiOffsetY, screenAim.z));
        } else if(screenAim.y > Screen.height - uiOffsetY) {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(screenAim.x, Screen.height - uiOffsetY, screenAim.z));
        }
        screenAim = Camera.main.WorldToScreenPoint(transform.position);
        if (screenAim.x < uiOffsetX) {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(uiOffsetX, screenAim.y, screenAim.z));
        } else if (screenAim.x > Screen.width - uiOffsetX) {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - uiOffsetX, screenAim.y, screenAim.z));
        }

        // True only when both mouse axes read exactly zero this frame.
        isStopped = (Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0);

        // Fire button actions
        if (Input.GetButton("Fire1")) {
            IsShooting = true;
        } else {
            IsShooting = false;
        }
    }

    private void MoveAimThroughTouch() {
        // Moving aim and shooting with touch
        if (Input.touchCount > 0) {
            Touch myTouch = Input.GetTouch(0);
            if (myTouch.phase == TouchPhase.Moved) {
                aimAux.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x,
                                                                                       Input.GetTouch(0).position.y, 10.0f));
                if (isTouchedAim == true) {
                    transform.position = aimAux.transform.position;
                    IsShooting = true;
                }
            }
        } else if (Input.touchCount <= 0) {
            isTouchedAim = false;
            IsShooting = false;
        }
    }

    /// <summary>
    /// Builds a helper object with a small circle collider and a near-weightless rigidbody without
    /// gravity, under the aim's parent. OnTriggerEnter2D recognises it by its name.
    /// </summary>
    private void TouchAim () {
        aimAux = new GameObject();
        aimAux.name = "Aim Aux";
        aimAux.transform.parent = transform.parent;
        aimAux.AddComponent<CircleCollider2D>();
        aimAux.AddComponent<Rigidbody2D>();
        aimAux.GetComponent<CircleCollider2D>().radius = 0.3f;
        aimAux.GetComponent<Rigidbody2D>().mass = 0.000001f;
        aimAux.GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.name.Equals(aimAux.name)) {
            isTouchedAim = true;
        }
    }

    public Vector3 aimPosition() {
        return transform.position;
    }

    /// <summary>
    /// Movement since the end of the previous frame. A positive value means the aim moved right.
    /// </summary>
    public float DeltaPositionX {
        get {
            return transform.position.x - lastPosition.x;
        }
    }

    public float DeltaPositionY {
        get {
            return transform.position.y - lastPosition.y;
        }
    }
}
