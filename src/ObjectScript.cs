/*
 * Base for players and enemies: on Start it registers each with GameLogic by its runtime type, on
 * destroy it removes it, and it turns damage into a Die call once Life reaches zero.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ObjectScript : MonoBehaviour {
    private SpriteRenderer m_spr;

    public int Life = 1;
    public int Layer {
        get {
            return m_spr.sortingOrder;
        }
    }

    void Start() {
        m_spr = GetComponent<SpriteRenderer>();

        // If GameLogic is not ready the registration throws; the error is logged and Initialize
        // still runs.
        try {
            if (this is EnemyScript) {
                GameLogic.Instance.RegisterObject((EnemyScript)this);
            } else if (this is PlayerScript) {
                GameLogic.Instance.RegisterObject((PlayerScript)this);
            }
        } catch (System.Exception) {
            Debug.LogError("Tem certeza que o start de GameLogic executa primeiro que este?");
        }
        Initialize();
    }

    public virtual void Initialize() {

    }

    public virtual void Die() {

    }

    public void ReceiveDamage(int damage) {
        Life -= damage;

        // Each hit that leaves Life at or below zero calls Die again, as with Life 1 and two hits
        // of 1.
        if (Life <= 0)
            Die();
    }

    public bool InBoundingBox(Vector3 point) {
        return m_spr.bounds.Contains(point);
    }

    void OnDestroy() {
        if (this is EnemyScript) {
            GameLogic.Instance.UnregisterObject((EnemyScript)this);
        } else if (this is PlayerScript) {
            GameLogic.Instance.UnregisterObject((PlayerScript)this);
        }
    }
}
