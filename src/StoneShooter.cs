/*
 * A stone that flies straight along its forward axis at speed units per second. Touching the
 * player deals 100 to 120 percent of attack, plays the sound, spawns boomFx and removes the stone.
 * Touching a StoneWall just removes it.
 */
using UnityEngine;

public class StoneShooter : MonoBehaviour {

    public AudioClip boomFxs;
    public GameObject boomFx;
    GameObject dumboomFx;

    public int attack;
    Transform _playerB;
    bool isboom;

    public float speed = 1f;
    public float limitDistance = 10f;

    void Awake()
    {
        _playerB = GameObject.FindGameObjectWithTag("Player").transform;
    }

	void Update () 
    {
        MoveForwrd();
    }

	void OnTriggerEnter (Collider other) 
    {
        if(other.gameObject.tag == "Player")
        {

            int thisAttack = (int)Random.Range(attack, attack * 1.2f);
            _playerB.SendMessage("PlayerDamage", thisAttack);

            HitResult();
        }

        if(other.gameObject.tag == "StoneWall")
        {
            Destroy(gameObject);
        }
	}

    void HitResult()
    {
        isboom = true;

        AudioSource.PlayClipAtPoint(boomFxs, transform.position);
        // The effect spawns at the player's position, not the stone's.
        dumboomFx = Instantiate(boomFx, _playerB.position, Quaternion.identity) as GameObject;

        Destroy(gameObject);
    }



    void MoveForwrd()
    {
        Vector3 Z = transform.forward * speed * Time.deltaTime;
        transform.position += Z;
    }
}
