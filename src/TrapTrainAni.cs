/*
 * Sets the speed of the Trap_Ani clip and plays a sound on request for nearby Player-tagged
 * objects.
 */
using UnityEngine;

public class TrapTrainAni : MonoBehaviour {

    public float aniTime;
    public AudioClip aClip;

    private AudioSource _aSource;
    private Animation ani;
    // Use this for initialization
    void Awake ()
    {
        ani = this.GetComponent<Animation>();
        _aSource = this.GetComponent<AudioSource>();
    }
	
	void Start ()
    {
        // aniTime is a speed multiplier, so 2 plays the clip twice as fast.
        ani["Trap_Ani"].speed = aniTime;
    }

    void Update()
    {

    }

    public void TrapSoundPlay()
    {
        FindSoundTarget();
    }
    void FindSoundTarget()
    {
        GameObject[] playerTarget = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject go in playerTarget)
        {
            float distance = Vector3.Distance(transform.position, go.transform.position);

            // With several Player-tagged objects, each one resets the source. The last one checked
            // decides whether it stays enabled, and each one in range triggers its own
            // PlayOneShot.
            if (distance < 10)
            {
                _aSource.enabled = true;
                _aSource.PlayOneShot(aClip);
            }
            else
            {
                _aSource.enabled = false;
            }
        }
    }
}
