/*
 * Player character driven by a separate aim object: it walks the way the aim moved this frame,
 * fires at the aim while the fire button is held, dashes in an arc toward the aim on a right click
 * and turns to face it. Initialize, called by the ObjectScript base after registration, creates
 * the aim and caches its AimController, which Update reads each frame; AimController runs earlier,
 * so its per-frame movement is already known. Dash and Flip start iTween animations whose
 * completion callbacks, DashDone and FlipDone, clear the flags that block a second start.
 */
using UnityEngine;

public class PlayerScript: ObjectScript {
	// Development movimentation speed
	public float speed = 1.0f;
    public GameObject projetil;
    public GameObject aimObj;

    public float jumpAmmount = 10.0f;
    public float jumpTime = 0.4f;

	private AimController m_aimController;
    private Animator animator;

	private float m_lastFire;
	// Time for fire booster
	private float m_timeBetweenFire;
    // Left = 'e' Right = 'd'
    private char LookTo;
    // Flip not repeats while fliping :P
    private bool isFlipping;
    private bool isDash;
    /// <summary>
    /// Sign of the facing: 1 at start and flipped on each turn. Translate moves in local space,
    /// whose right points world left after a 180 degree turn, so multiplying by this keeps walking
    /// in the world direction of the aim.
    /// </summary>
    private int fliped = 1;

    /// <summary>
    /// Forwards the aim's fire state; CameraMoves only scrolls while this is false.
    /// </summary>
    public bool IsShooting {
        get {
            return m_aimController.IsShooting;
        }
    }

    public override void Initialize(){
        // The aim starts one unit left of the player, matching LookTo 'e'. It goes under the
        // player's parent rather than the player, so it does not turn or move with the player.
        aimObj = Instantiate(Resources.Load("Prefabs/Aim"),
                                   this.transform.position + new Vector3(-1, 0, 0),
                                   Quaternion.identity) as GameObject;
        aimObj.name = "Aim: " + this.gameObject.name;
        aimObj.transform.parent = this.gameObject.transform.parent;
        m_aimController = aimObj.GetComponent<AimController>();
        animator = GetComponent<Animator>();
        LookTo = 'e';
        isFlipping = false;
        isDash = false;
        if (m_aimController == null){
            Debug.LogError("PlayerScript: Cade a mira, meu fio?");
        }

        // A null projetil falls back to the basic prefab in SetProjectile.
        SetProjectile(projetil);
    }

    private void Update() {
        if (m_aimController.IsShooting) {
            // m_lastFire grows every frame, even while not shooting, so a press after a pause
            // fires at once. With timeBetweenFire 0.5, later shots follow once more than 0.5 s has
            // passed.
            if (m_lastFire > m_timeBetweenFire) {
                Fire();
                m_lastFire = 0.0f;
            }
            animator.SetBool("Walking", false);
        } else if (m_aimController.DeltaPositionX > 0) {
            transform.Translate(Vector3.right * speed * Time.deltaTime * fliped);
            animator.SetBool("Walking", true);
        } else if (m_aimController.DeltaPositionX < 0) {
            transform.Translate(Vector3.left * speed * Time.deltaTime * fliped);
            animator.SetBool("Walking", true);
        } else {
            animator.SetBool("Walking", false);
        }

        if (Input.GetMouseButtonDown(1)) {
            // The cast truncates toward zero: an aim 2.5 units right gives 2 and a right dash,
            // while an aim less than one unit away on either side gives 0 and no dash.
            Dash((int)(m_aimController.transform.position.x - transform.position.x));
        }

        m_lastFire += Time.deltaTime;

        // Flip Action!
        if (aimObj.transform.position.x > transform.position.x) {
            // Facing only changes when no turn is running; equal x positions keep the current
            // facing.
            if (LookTo != 'd' && !isFlipping) {
                LookTo = 'd';
                Flip();
            }
        } else if (aimObj.transform.position.x < transform.position.x) {
            if (LookTo != 'e' && !isFlipping) {
                LookTo = 'e';
                Flip();
            }
        }
    }

    void Fire() {
        GameObject proj = GameObject.Instantiate(projetil);
        proj.GetComponent<ProjectileScript>().parent = this;
        proj.transform.position = transform.position;
        proj.GetComponent<ProjectileScript>().GoTo(m_aimController.aimPosition());
    }

    void Dash(int side) {
        if (!isDash) {

            // With jumpAmmount 10 and jumpTime 0.4, a left dash passes through (x-5, y+5) and
            // lands at (x-10, y) in 0.4 s; a right dash mirrors it. isDash stays set until
            // DashDone.
            if (side < 0) { 
                isDash = true;
                iTween.MoveTo(this.gameObject, iTween.Hash("path", new Vector3[] {
                                                                            new Vector3((this.transform.position.x - (jumpAmmount/2)),
                                                                                        (this.transform.position.y + (jumpAmmount/2)),
                                                                                         this.transform.position.z),
                                                                             new Vector3((this.transform.position.x - jumpAmmount),
                                                                                         this.transform.position.y,
                                                                                         this.transform.position.z)
                                                                           },
                                                                            "time", jumpTime,
                                                                            "easetype", iTween.EaseType.linear,
                                                                            "oncomplete", "DashDone",
                                                                            "oncompletetarget", this.gameObject)
                            );
            } else if (side > 0) {
                isDash = true;
                iTween.MoveTo(this.gameObject, iTween.Hash("path", new Vector3[] {
                                                                            new Vector3((this.transform.position.x + (jumpAmmount/2)),
                                                                                        (this.transform.position.y + (jumpAmmount/2)),
                                                                                         this.transform.position.z),
                                                                             new Vector3((this.transform.position.x + jumpAmmount),
                                                                                         this.transform.position.y,
                                                                                         this.transform.position.z)
                                                                           },
                                                                            "time", jumpTime,
                                                                            "easetype", iTween.EaseType.linear,
                                                                            "oncomplete", "DashDone",
                                                                            "oncompletetarget", this.gameObject)
                            );
            }
        }
    }

    /// <summary>
    /// Requests made while the 0.3 s rotation runs are dropped. The caller waits for it to end before
    /// it updates LookTo, so an aim that crossed back meanwhile turns the player once more.
    /// </summary>
    void Flip(){
        if (!isFlipping) {
            isFlipping = true;
            fliped *= -1;
            iTween.RotateTo(this.gameObject, iTween.Hash("rotation", this.transform.eulerAngles + new Vector3(0f, 180f, 0f), "time", 0.3f, "easetype", iTween.EaseType.linear, "oncomplete", "FlipDone", "oncompletetarget", this.gameObject));
        }
    }

    public void FlipDone() {
        isFlipping = false;
    }

    public void DashDone() {
        isDash = false;
    }

    /// <summary>
    /// The prefab must carry a ProjectileScript, whose timeBetweenFire becomes the fire interval.
    /// </summary>
    public void SetProjectile(GameObject proj) {
        if (proj == null) {
            proj = Resources.Load<GameObject>("Prefabs/ProjetilBasico");
        }
        projetil = proj;
        m_timeBetweenFire = projetil.GetComponent<ProjectileScript>().timeBetweenFire;
    }
}
