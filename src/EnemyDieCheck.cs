/*
 * Holds one public bool, false until some other code sets it.
 */
using UnityEngine;

public class EnemyDieCheck : MonoBehaviour
{
    public bool isEnemyDie = false;
}
