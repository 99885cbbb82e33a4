/*
 * Plays the "Shake" or "Shake02" clip of this object's Animation component on request.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public FollowMon _fMon;

    public void UseCamShake()
    {
        GetComponent<Animation>().Play("Shake");
    }
    public void UseCamShake02()
    {
        GetComponent<Animation>().Play("Shake02");
    }
}
