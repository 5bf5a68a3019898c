/*
 * Destroys its own game object, used as an iTween completion callback.
 */
using UnityEngine;

public class DestroyScript: MonoBehaviour {
    public void DestroyMe() {
        Object.DestroyObject(this.gameObject);
    }
}
