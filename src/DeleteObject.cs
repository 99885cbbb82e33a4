/*
 * Destroys its own GameObject delTime seconds after its first Update.
 */
using UnityEngine;

public class DeleteObject : MonoBehaviour
{
    public float delTime = 1.5f;

    void Update()
    {
        Destroy(this.transform.gameObject, delTime);
    }

}
