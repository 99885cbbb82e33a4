// Stand-in for NGUI's UISprite widget: only the fill amount that EnemyHud drives as the enemy's
// health bar (0 = empty, 1 = full). Nothing is drawn; the value is kept for the host to read.

using UnityEngine;

public class UISprite : MonoBehaviour
{
    [SerializeField]
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
