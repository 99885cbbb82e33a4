/*
 * Polls every frame for any "Player"-tagged object closer than soundDistance. When one is found,
 * it plays aClip once and stops polling by setting isTemp; ticking isTemp in the inspector keeps
 * it silent.
 */
using UnityEngine;

public class TargetSound : MonoBehaviour
{
    public float soundDistance;
    private AudioSource _aSource;
	public AudioClip aClip;
    public bool isTemp;
	void Start ()
    {
        _aSource = GetComponent<AudioSource>();
	}
	
	
	void Update ()
    {
        if (isTemp == false)
        {
            FindSoundTarget();
        }
	}
    private void FindSoundTarget()
    {
        GameObject[] findPlayerGroup = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject findPlayer in findPlayerGroup)
        {
            float distance = Vector3.Distance(transform.position, findPlayer.transform.position);
            if (distance < soundDistance)
            {
                isTemp = true;
                _aSource.PlayOneShot(aClip);
            }
        }
    }

}
