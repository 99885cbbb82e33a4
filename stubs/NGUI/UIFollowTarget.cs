// Stand-in for NGUI's UIFollowTarget: makes a HUD element follow a world object on screen. There is
// no screen here, so it only keeps the target it was given (EnemyHud / FightPlaceHud set it).

using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    /// The world object the HUD element follows.
    public Transform target;
}
