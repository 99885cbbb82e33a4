/*
 * Each time it is enabled, deactivates its own GameObject after two seconds.
 */
using System.Collections;
using UnityEngine;

public class HillDelayTime : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine("DelayTime");
    }

    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(2.0f);

        transform.gameObject.SetActive(false);
    }


}
