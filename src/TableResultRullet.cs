/*
 * A roulette reward window. While isItem is false, Update rerolls a resource kind from 1 to 10 and
 * an amount from 1 to 5 every frame and shows the matching sprite and number. ItemSelectButton
 * stops the roll and its sound and swaps in the end button. EndSelectButton then adds the amount
 * to the chosen PlayerData resource, closes the roulette and opens resultWindow. OnEnable resets
 * these pieces each time the window is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableResultRullet : MonoBehaviour
{
    public Image itemImage;
    public Sprite[] itemImages;

    // 아이템 종류 -
    public int itemCount;

    // 갯수 -
    public int numberCount;
    private int resultCount;

    public GameObject resultWindow;
    public GameObject resultRulletWindow;

    public GameObject itemButton;
    public GameObject endButton;

    public Text numberText;

    public TButtonEvent tEvent;

    /// <summary>
    /// False while the roulette spins; once ItemSelectButton sets it, Update keeps showing the
    /// frozen pair.
    /// </summary>
    public bool isItem;

    private PlayerData _pData;

    private void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    private void OnEnable()
    {
        resultWindow.SetActive(false);
        isItem = false;
        itemButton.SetActive(true);
        endButton.SetActive(false);
        numberText.text = string.Empty;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Random.Range excludes its int upper bound, so itemCount is 1 to 10 and numberCount 1 to 5.
    /// RandomItem and numberText still run after the stop, redrawing the same values each frame.
    /// </summary>
    private void Update()
    {
        if (!isItem)
        {
            itemCount = Random.Range(1, 11);
            numberCount = Random.Range(1, 6);
            itemButton.SetActive(true);
        }

        RandomItem();
        numberText.text = numberCount.ToString();
    }

    public void ItemSelectButton()
    {
        GetComponent<AudioSource>().Stop();
        isItem = true;
        itemButton.SetActive(false);
        endButton.SetActive(true);
    }

    public void EndSelectButton()
    {
        ResultProcess(itemCount, numberCount);
        endButton.SetActive(false);
        resultRulletWindow.SetActive(false);
        resultWindow.SetActive(true);
        tEvent.UiTextView();
    }

    /// <summary>
    /// Maps itemCount k to itemImages[k - 1], so itemImages needs at least ten sprites; for
    /// example, itemCount 3 shows itemImages[2].
    /// </summary>
    private void RandomItem()
    {
        switch (itemCount)
        {
            case 1:
                itemImage.sprite = itemImages[0];
                break;
            case 2:
                itemImage.sprite = itemImages[1];
                break;
            case 3:
                itemImage.sprite = itemImages[2];
                break;
            case 4:
                itemImage.sprite = itemImages[3];
                break;
            case 5:
                itemImage.sprite = itemImages[4];
                break;
            case 6:
                itemImage.sprite = itemImages[5];
                break;
            case 7:
                itemImage.sprite = itemImages[6];
                break;
            case 8:
                itemImage.sprite = itemImages[7];
                break;
            case 9:
                itemImage.sprite = itemImages[8];
                break;
            case 10:
                itemImage.sprite = itemImages[9];
                break;
        }
    }

    /// <summary>
    /// Switches on the itemCount field, not on count, which EndSelectButton passes the same value.
    /// Example: itemCount 3 with Num 4 adds 4 to bone.
    /// </summary>
    private void ResultProcess(int count, int Num)
    {
        switch (itemCount)
        {
            case 1:
                _pData.wood += Num;
                break;
            case 2:
                _pData.leather += Num;
                break;
            case 3:
                _pData.bone += Num;
                break;
            case 4:
                _pData.till += Num;
                break;
            case 5:
                _pData.horn += Num;
                break;
            case 6:
                _pData.coal += Num;
                break;
            case 7:
                _pData.brass += Num;
                break;
            case 8:
                _pData.still += Num;
                break;
            case 9:
                _pData.silver += Num;
                break;
            case 10:
                _pData.misril += Num;
                break;
        }
    }
}
