/*
 * A track pickup that reacts to the five runner tags and changes the player's crystal count by the
 * shared count on GoleEvent. Counts 1 and 2 add a crystal, capped at 99, and counts 3 and 4 remove
 * one, floored at 0. In those four cases the pickup deactivates itself and shows the crystals
 * entry at index count minus one. Count 5, count 0 and any other value leave the pickup active and
 * change nothing.
 */
using UnityEngine;

public class RacingItemCreate : MonoBehaviour
{

    /// <summary>
    /// Indexed by count minus one, so it needs at least four entries.
    /// </summary>
    public GameObject[] crystals;    //부활석 (항상5개) 2개 

    private PlayerData playerData;
    private GoleEvent gEvent;

    /// <summary>
    /// Finds the player data and the goal ledger by tag, so both must exist in the scene when the
    /// pickup wakes.
    /// </summary>
    void Awake()
    {
        playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        gEvent = GameObject.FindGameObjectWithTag("GoleLine").GetComponent<GoleEvent>();
    }

    /// <summary>
    /// Only colliders tagged Black, Blue, Brown, Green or Red do anything. The five tag branches
    /// are identical, so a rule change must be made in all five.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        #region 블랙 캐릭터
        if (other.gameObject.tag == "Black")
        {
            // Example: at count 2 with 98 crystals, the pickup deactivates, crystals becomes 99
            // and crystals[1] appears. No second hit can follow, because an inactive object gets
            // no trigger calls.
            if (gEvent.count == 1)
            {
                gameObject.SetActive(false);

                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[0].SetActive(true);
            }
            else if (gEvent.count == 2)
            {
                gameObject.SetActive(false);
                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[1].SetActive(true);
            }
            else if (gEvent.count == 3)
            {
                // From count 3 on, the pickup costs a crystal instead, never going below zero: 0
                // stays 0 while crystals[2] is still shown.
                gameObject.SetActive(false);

                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[2].SetActive(true);
            }
            else if (gEvent.count == 4)
            {
                gameObject.SetActive(false);
                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[3].SetActive(true);
            }
            else if (gEvent.count == 5)
            {
                // Returns early, leaving the pickup active; count 0 ends the same way, since no
                // branch matches it.
                return;
            }   
        }
        #endregion

        #region 블루 캐릭터
        else if (other.gameObject.tag == "Blue") //블루
        {
            // Same count rules as the Black branch.
            if (gEvent.count == 1)
            {
                gameObject.SetActive(false);

                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[0].SetActive(true);
            }
            else if (gEvent.count == 2)
            {
                gameObject.SetActive(false);
                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[1].SetActive(true);
            }
            else if (gEvent.count == 3)
            {
                gameObject.SetActive(false);

                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[2].SetActive(true);
            }
            else if (gEvent.count == 4)
            {
                gameObject.SetActive(false);
                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[3].SetActive(true);
            }
            else if (gEvent.count == 5)
            {
                return;
            }   
        }
        #endregion

        #region 갈 캐릭터
        else if (other.gameObject.tag == "Brown") //갈
        {
            // Same count rules as the Black branch.
            if (gEvent.count == 1)
            {
                gameObject.SetActive(false);

                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[0].SetActive(true);
            }
            else if (gEvent.count == 2)
            {
                gameObject.SetActive(false);
                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[1].SetActive(true);
            }
            else if (gEvent.count == 3)
            {
                gameObject.SetActive(false);

                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[2].SetActive(true);
            }
            else if (gEvent.count == 4)
            {
                gameObject.SetActive(false);
                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[3].SetActive(true);
            }
            else if (gEvent.count == 5)
            {
                return;
            }   
        }
        #endregion

        #region 그린 캐릭터
        else if (other.gameObject.tag == "Green") //그린
        {
            // Same count rules as the Black branch.
            if (gEvent.count == 1)
            {
                gameObject.SetActive(false);

                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[0].SetActive(true);
            }
            else if (gEvent.count == 2)
            {
                gameObject.SetActive(false);
                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[1].SetActive(true);
            }
            else if (gEvent.count == 3)
            {
                gameObject.SetActive(false);

                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[2].SetActive(true);
            }
            else if (gEvent.count == 4)
            {
                gameObject.SetActive(false);
                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[3].SetActive(true);
            }
            else if (gEvent.count == 5)
            {
                return;
            }   
        }
        #endregion

        #region 레드 캐릭터
        else if (other.gameObject.tag == "Red") //레드
        {
            // Same count rules as the Black branch.
            if (gEvent.count == 1)
            {
                gameObject.SetActive(false);

                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[0].SetActive(true);
            }
            else if (gEvent.count == 2)
            {
                gameObject.SetActive(false);
                if (playerData.crystal < 99)
                {
                    playerData.crystal = playerData.crystal + 1;
                }
                crystals[1].SetActive(true);
            }
            else if (gEvent.count == 3)
            {
                gameObject.SetActive(false);

                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[2].SetActive(true);
            }
            else if (gEvent.count == 4)
            {
                gameObject.SetActive(false);
                if (playerData.crystal > 0)
                {
                    playerData.crystal = playerData.crystal - 1;
                }
                crystals[3].SetActive(true);
            }
            else if (gEvent.count == 5)
            {
                return;
            }   
        }
        #endregion
    }
}
