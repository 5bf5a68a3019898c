/*
 * Keeps at most one enemy alive per spawner. It creates one after timeDelay seconds whenever
 * GameLogic allows more enemies.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
    public GameObject Enemy;
    public bool enemyExist;

    private float time;
    public float timeDelay;

	// Use this for initialization
	void Start () {
        enemyExist = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (enemyExist == false && GameLogic.Instance.podeSpawnar) {
            if (time > timeDelay) {
                GameObject obj = Instantiate(Enemy, this.transform.position, this.transform.rotation) as GameObject;
                // The enemy is parented here so EnemyScript.DestroyMe can find this spawner and
                // clear enemyExist.
                obj.transform.parent = this.transform;
                time = 0;
                enemyExist = true;
            } else {
                time += Time.deltaTime;
            }
        }
    }
}
