/*
 * Enemy that, once given a projectile prefab, fires at a player on a fixed timer. On death it tips
 * over, shows a floating score and adds its points to the total. Registration with GameLogic and
 * the Initialize call come from the ObjectScript base.
 */
using UnityEngine;
using System;

public class EnemyScript : ObjectScript {
    public GameObject projetil;

    public float timeToAttack = 1f;

    public float timeDie = 0.5f;

    public int pontos = 100;

    private float m_lastAttack;

    public override void Initialize() {
        m_lastAttack = 0f;
    }

    void Update() {
        if (projetil != null) {
            // The timer grows after this check, so with timeToAttack 1 a shot comes on the frame
            // after more than one second has built up.
            if (m_lastAttack > timeToAttack) {
                Attack();
                m_lastAttack = 0f;
            }

            m_lastAttack += Time.deltaTime;
        }
    }

    void Attack() {
        GameObject proj = GameObject.Instantiate(projetil);
        proj.GetComponent<ProjectileScript>().parent = this;
        proj.transform.position = transform.position;

        // Random.Range with integer bounds excludes the upper one, so any registered player can be
        // picked.
        if (GameLogic.Instance.Players.Length > 1) {
            proj.GetComponent<ProjectileScript>().GoTo(PickRandomPlayer().transform.position);
        } else {
            proj.GetComponent<ProjectileScript>().GoTo(GameLogic.Instance.Players[0].transform.position);
        }
    }

    PlayerScript PickRandomPlayer() {
        return GameLogic.Instance.Players[UnityEngine.Random.Range(0, GameLogic.Instance.Players.Length)];
    }

    public override void Die() {
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(90, 0, 0), "time", this.timeDie, "oncomplete", "DestroyMe", "oncompletetarget", this.gameObject));

        GameObject score = GameObject.Instantiate(Resources.Load("Prefabs/Score") as GameObject);
        score.transform.position = this.transform.position;
        score.GetComponent<TextMesh>().text = pontos.ToString();
        iTween.MoveBy(score, iTween.Hash("amount", 2.0f * Vector3.up, "time", 0.8f, "easetype", iTween.EaseType.linear, "oncomplete", "DestroyMe", "oncompletetarget", score));

        GameLogic.Instance.UpdatePontuacao(pontos);
    }

    public void DestroyMe() {
        // The parent must carry a Spawner; clearing enemyExist lets that spawner create the next
        // enemy.
        this.transform.parent.gameObject.GetComponent<Spawner>().enemyExist = false;
        GameObject.DestroyObject(this.gameObject);
    }
}
