using UnityEngine;

/// <summary>
/// Pans the camera sideways when the aim nears the screen edge, but only while the player is not
/// shooting.
/// </summary>
public class CameraMoves: MonoBehaviour {
    public PlayerScript player;
    // The bound on X to move
    public float offsetXLimit = 5.0f;
    // Number of unit to camera starts move
    private int screenUnit;
    // The camera translate counter
    private float deltaX = 0;

    // Speed to camera properbly acompaniate player movimentation
    public float slideSpeed = 1.0f;

    // Use this for initialization
    private void Start() {
        // Calculating number of units camera see from start position
        screenUnit = Mathf.Abs(Mathf.RoundToInt(Camera.main.transform.position.x - (Camera.main.orthographicSize * Screen.width / Screen.height)));
    }

    // Update is called once per frame
    private void Update() {
        // player stays null until WarningCamera runs on player registration.
        if (player != null && player.IsShooting == false) {
            Moves();
        }
    }

    /// <summary>
    /// screenUnit / 4 is integer division done before * 3, so screenUnit 9 gives 2 * 3 = 6, not
    /// 6.75.
    /// </summary>
    private void Moves() {
        // Three quarters of the units camera can see, for camera starts move with boundary
        float screenLimitUnit = screenUnit / 4 * 3;

        // Camera moving on X right axis
        if (player != null) {
            if (player.aimObj.GetComponent<AimController>().aimPosition().x > 0) {
                if (Mathf.Abs(player.aimObj.GetComponent<AimController>().aimPosition().x) > screenLimitUnit + deltaX) {
                    if (offsetXLimit > transform.position.x) {
                        transform.Translate(Vector2.right * slideSpeed * Time.deltaTime);
                        // deltaX is the net pan. It raises the right-hand threshold and lowers the
                        // left-hand one as the camera moves right.
                        deltaX += Vector2.right.x * slideSpeed * Time.deltaTime;
                    }
                }
            } else {
                if (Mathf.Abs(player.aimObj.GetComponent<AimController>().aimPosition().x) > screenLimitUnit - deltaX) {
                    if (offsetXLimit > (-transform.position.x)) {
                        transform.Translate(-Vector2.right * slideSpeed * Time.deltaTime);
                        deltaX += (-Vector2.right.x) * slideSpeed * Time.deltaTime;
                    }
                }
            }
        }
    }

    /// <summary>
    /// GameLogic calls this on every player registration, so the camera follows the first
    /// registered player.
    /// </summary>
    public void WarningCamera() {
        player = GameLogic.Instance.Players[0];
    }
}
