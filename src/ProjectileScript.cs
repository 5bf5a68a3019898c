/*
 * Projectile shot by a player or an enemy. GoTo tweens it in a straight line to a target point,
 * and CheckHit runs when the tween ends: it damages whoever's sprite bounds contain that point,
 * then destroys the projectile. The parent field marks the shooter and must be set before GoTo.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ProjectileScript : MonoBehaviour {
    public ObjectScript parent;
    private Vector3 targetPosition;

    public float speed = 30.0f;
    public int damage = 1;
    public float timeBetweenFire = 0.5f;

    public Vector3 scaleFrom = new Vector3(0.3f, 0.3f, 0.3f);

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void GoTo(Vector3 position) {
        if (parent != null) {
            targetPosition = position;
            // Travel time is measured from the shooter's position: 15 units at speed 30 takes 0.5
            // s.
            float time = Vector3.Distance(this.parent.transform.position, position) / speed;

            iTween.MoveTo(this.gameObject, iTween.Hash("position", targetPosition, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "CheckHit", "oncompletetarget", this.gameObject));

            // Enemy shots grow from scaleFrom to full size, while player shots shrink down to it.
            if (parent is EnemyScript)
                iTween.ScaleFrom(this.gameObject, scaleFrom, time);
            else
                iTween.ScaleTo(this.gameObject, scaleFrom, time);

        } else {
            Debug.LogError("ProjectileScript: Voce deve setar o parent antes");
        }
    }

    public void CheckHit() {
        if (parent is EnemyScript) {
            // Temos que ver se colidiu com o player...
            foreach (PlayerScript player in GameLogic.Instance.Players) {
                // Only the end point is tested, not the path; the first player whose bounds hold
                // it takes the damage.
                if (player.InBoundingBox(targetPosition)) {
                    player.ReceiveDamage(this.damage);
                    break;
                }
            }
        } else {
            // Temos que ver se colidiu com o inimigo com maior layer
            EnemyScript preferedEnemy = null;

            foreach (EnemyScript enemy in GameLogic.Instance.Enemies) {
                if (enemy.InBoundingBox(targetPosition)) {
                    if (preferedEnemy == null)
                        preferedEnemy = enemy;

                    // Among the enemies hit, the highest sorting order wins; on a tie the first
                    // one found stays.
                    if (enemy.Layer > preferedEnemy.Layer)
                        preferedEnemy = enemy;
                }
            }

            if (preferedEnemy != null) {
                preferedEnemy.ReceiveDamage(this.damage);
            }
        }

        // De qualquer maneira, se houve colisão ou não, devemos ser destruídos :D
        GameObject.DestroyObject(this.gameObject);
    }
}
