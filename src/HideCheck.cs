/*
 * Each time it is enabled, snaps to playrPos with a random yaw of 0–359 degrees, activates every
 * spark effect, and deactivates itself three seconds later.
 */
using UnityEngine;

public class HideCheck : MonoBehaviour
{

    public GameObject[] targetSparkFxs;

    public Transform playrPos;

    void OnEnable()
    {
        float dumPos = Random.Range(0, 360);
        transform.position = playrPos.position;
        transform.rotation = Quaternion.Euler(0, dumPos, 0);
        for (int i = 0; i < targetSparkFxs.Length; i++)
        {
            targetSparkFxs[i].SetActive(true);
        }

        Invoke("HideThis", 3);

    }

    void HideThis()
    {

        gameObject.SetActive(false);
    }
}
