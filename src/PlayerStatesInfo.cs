/*
 * Manages five panel windows and the pause state. Each toggle method flips its own window and
 * hides the GameController-tagged stick while that window is open. It then deactivates the other
 * four windows and clears their flags, so after any toggle at most one of the five is active. The
 * pause flag drives Time.timeScale from Update, and pausing first saves through DataManager.Save.
 */
using UnityEngine;

public class PlayerStatesInfo : MonoBehaviour
{

    public GameObject statsWindow;

    public GameObject stuffWindow;

    public GameObject antiquesWindow;

    public GameObject magicmonWindow;

    public GameObject shopWindow;

    GameObject stick;

    bool ismagicmon;

    bool isstate;

    bool isstuff;

    bool isantiques;

    bool isShop;

    bool isPause;
    void Awake()
    {
        // The object tagged GameController, which is hidden whenever a window or pause is active.
        stick = GameObject.FindGameObjectWithTag("GameController").gameObject;
    }


    void Update()
    {
        // Reapplied every frame, so a timeScale set elsewhere is overwritten on the next Update.
        if (isPause)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1;
        }
    }



    public void MagicmonOnoff()
    {
        if (ismagicmon == false)
        {
            ismagicmon = true;
            magicmonWindow.SetActive(true);
            stick.SetActive(false);
        }
        else if (ismagicmon == true)
        {
            ismagicmon = false;
            magicmonWindow.SetActive(false);
            stick.SetActive(true);

        }

        // Closing the others here lets one button switch straight from any open window to this
        // one, with the stick staying hidden.
        statsWindow.SetActive(false);
        stuffWindow.SetActive(false);
        antiquesWindow.SetActive(false);
        shopWindow.SetActive(false);
        isstate = isstuff = isantiques = isShop = false;
    }
    public void StateOnoff()
    {
        if (isstate == false)
        {
            isstate = true;
            statsWindow.SetActive(true);
            stick.SetActive(false);
        }
        else if (isstate == true)
        {
            isstate = false;
            statsWindow.SetActive(false);
            stick.SetActive(true);

        }

        stuffWindow.SetActive(false);
        antiquesWindow.SetActive(false);
        magicmonWindow.SetActive(false);
        shopWindow.SetActive(false);
        isstuff = isantiques = ismagicmon = isShop = false;
    }

    public void StuffOnoff()
    {
        if (isstuff == false)
        {
            isstuff = true;
            stuffWindow.SetActive(true);
            stick.SetActive(false);
        }
        else if (isstuff == true)
        {
            isstuff = false;
            stuffWindow.SetActive(false);
            stick.SetActive(true);
        }

        statsWindow.SetActive(false);
        antiquesWindow.SetActive(false);
        magicmonWindow.SetActive(false);
        shopWindow.SetActive(false);
        isstate = isantiques = ismagicmon = isShop = false;
    }

    public void AntiquesOnoff()
    {
        if (isantiques == false)
        {
            isantiques = true;
            antiquesWindow.SetActive(true);
            stick.SetActive(false);
        }
        else if (isantiques == true)
        {
            isantiques = false;
            antiquesWindow.SetActive(false);
            stick.SetActive(true);
        }

        statsWindow.SetActive(false);
        stuffWindow.SetActive(false);
        magicmonWindow.SetActive(false);
        shopWindow.SetActive(false);
        isstate = isstuff = ismagicmon = isShop = false;
    }

    public void ShopOnoff()
    {
        if (isShop == false)
        {
            isShop = true;
            shopWindow.SetActive(true);
            stick.SetActive(false);
        }
        else if (isShop == true)
        {
            isShop = false;
            shopWindow.SetActive(false);
            stick.SetActive(true);
        }
        antiquesWindow.SetActive(false);
        statsWindow.SetActive(false);
        stuffWindow.SetActive(false);
        magicmonWindow.SetActive(false);
        isantiques = isstate = isstuff = ismagicmon = false;


    }

    public void PauseOnOff()
    {
        if (isPause == false)
        {
            // Saves before freezing time, so pausing also persists progress.
            DataManager.Save();
            stick.SetActive(false);
            isPause = true;
        }
        else if (isPause == true)
        {
            stick.SetActive(true);
            isPause = false;
        }

    }

    /// <summary>
    /// Same toggle as PauseOnOff, sharing the isPause flag, so either button can undo the other.
    /// </summary>
    public void VillageePauseOnOff()
    {

        if (isPause == false)
        {
            DataManager.Save();
            stick.SetActive(false);
            isPause = true;
        }
        else if (isPause == true)
        {
            stick.SetActive(true);
            isPause = false;
        }
    }


    public void GameEndButton()
    {


        // Saves and quits on Android; on any other platform the button does nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            DataManager.Save();

            Application.Quit();
            return;
        }





    }





}
