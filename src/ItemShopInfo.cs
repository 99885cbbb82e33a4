/*
 * Runs an in-game shop panel. Each Buy*Button handler stores a numeric selection code in
 * itemSelectNumber. It then opens the confirm panel selectByRoot, opens the warning panel when the
 * balance is short, or equips gear that is already owned. BuyYesButton reads that code to deduct
 * the price from the shared PlayerData, set ownership and mount flags and play a sound;
 * BuyNoButton only closes the panel. Every handler path ends in ItemInfoView, which rewrites
 * prices and the description, then relabels each gear slot as price, owned or mounted. OnEnable
 * sets bottle prices from player level, and OnDisable calls MountWeapon on the wear component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopInfo : MonoBehaviour
{

    /// <summary>
    /// Index 0 is played by BuyYesButton after a purchase and index 1 by the Buy*Button handlers
    /// when owned gear is equipped. The array therefore needs at least two clips, or the element
    /// lookup throws IndexOutOfRangeException the first time that path runs.
    /// </summary>
    public AudioClip[] aClip;
    /// <summary>
    /// Taken from this same GameObject in Awake; it plays both the purchase clip and the equip clip
    /// through PlayOneShot, so overlapping clicks layer their sounds rather than cutting each other
    /// off.
    /// </summary>
    private AudioSource _aSource;

    /// <summary>
    /// Selection code shared by every handler. 0 means nothing chosen, 1 gold-for-points, 2
    /// respawn, 3 HP bottle, 4 MP bottle, 5-9 swords 01-05, 10-14 shields 01-05, 15-19 swords
    /// 06-10, 20-24 shields 06-10, 25-29 hats 01-05 and 30-34 armors 01-05. A Buy*Button sets it,
    /// BuyYesButton acts on it and ItemInfoView picks the description from it. A new item needs
    /// matching branches in all three places.
    /// </summary>
    public int itemSelectNumber;
    /// <summary>
    /// Confirm panel. While it is active every Buy*Button returns at once, so itemSelectNumber
    /// cannot change between opening the panel and BuyYesButton or BuyNoButton closing it.
    /// </summary>
    public GameObject selectByRoot;

    /// <summary>
    /// Shown when the balance is below the price. Like selectByRoot, it blocks every Buy*Button
    /// while active, and no method in this class deactivates it.
    /// </summary>
    public GameObject warning;
    /// <summary>
    /// Its PlayerUiView is called at the end of every ItemInfoView and once more at the end of
    /// OnEnable.
    /// </summary>
    public PlayerInfo pView;
    /// <summary>
    /// Overwritten by ItemInfoView with the localized stat text for the current itemSelectNumber; a
    /// code with no branch leaves the previous text.
    /// </summary>
    public Text description;
    /// <summary>
    /// Four labels, indexes 0 to 3: the gold-for-points price with suffix G, then the respawn, HP
    /// and MP prices with suffix P. All four are rewritten on every ItemInfoView call.
    /// </summary>
    public Text[] itemMoneyText;
    /// <summary>
    /// Ten labels, index n-1 for sword n. Each shows the price until the sword is bought, then an
    /// owned or mounted label. Indexes follow sword numbers, not selection codes, so sword 06 (code
    /// 15) uses index 5.
    /// </summary>
    public Text[] swordMoneyText;
    /// <summary>
    /// Ten labels, index n-1 for shield n, filled by the same price/owned/mounted rule as the sword
    /// labels.
    /// </summary>
    public Text[] shieldMoneyText;
    /// <summary>
    /// Ten labels shared by two categories: indexes 0-4 are hats 01-05 and indexes 5-9 are armors
    /// 01-05.
    /// </summary>
    public Text[] equipMoneyText;

    /// <summary>
    /// Gold price of the gold-for-points purchase. It is the only price compared against
    /// _pData.gold; every other price is compared against _pData.point.
    /// </summary>
    public int pointGold;
    public int respawnPoint;
    /// <summary>
    /// Overwritten by OnEnable from the player's level each time the shop is activated, so a value
    /// given before activation never reaches the player.
    /// </summary>
    public int hpBottlePoint;
    public int mpBottlePoint;
    /// <summary>
    /// Per-item point prices, read in three places: when a Buy*Button checks the balance, when
    /// BuyYesButton deducts, and when weaponUiView prints unbought prices. Nothing in this class
    /// assigns them, so they keep whatever values the component was given before use.
    /// </summary>
    public int sword01Point;
    public int sword02Point;
    public int sword03Point;
    public int sword04Point;
    public int sword05Point;
    public int sword06Point;
    public int sword07Point;
    public int sword08Point;
    public int sword09Point;
    public int sword10Point;
    public int shield01Point;
    public int shield02Point;
    public int shield03Point;
    public int shield04Point;
    public int shield05Point;
    public int shield06Point;
    public int shield07Point;
    public int shield08Point;
    public int shield09Point;
    public int shield10Point;
    public int hat01Point;
    public int hat02Point;
    public int hat03Point;
    public int hat04Point;
    public int hat05Point;
    public int armor01Point;
    public int armor02Point;
    public int armor03Point;
    public int armor04Point;
    public int armor05Point;


    /// <summary>
    /// Shared PlayerData holding balances, consumable counts, buy flags (0 not owned, 1 owned) and
    /// one mount array per gear category. Each equip or purchase here leaves only the chosen slot
    /// of that category at 1.
    /// </summary>
    private PlayerData _pData;
    /// <summary>
    /// Only OnDisable uses it; nothing in this class assigns it, so it must be set before the shop
    /// is disabled.
    /// </summary>
    public WeaponWear _wear;

    /// <summary>
    /// Caches the two references every other method uses. Unity runs Awake before the first
    /// OnEnable, so _pData is ready when OnEnable reads playerLevel.
    /// </summary>
    void Awake()
    {
        // Looks up the object tagged DataManager. If no such object exists, FindGameObjectWithTag
        // returns null and the GetComponent call throws NullReferenceException, so the scene must
        // carry that tag.
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _aSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Runs each time the shop GameObject is activated. It reprices both bottles by level, resets
    /// the selection to 0 so the default description shows, and refreshes all labels. Example:
    /// playerLevel 25 fails the first two tests and lands in the 20-29 branch, so both bottles cost
    /// 60 points.
    /// </summary>
    void OnEnable()
    {
        // 소모품 업데이트
        if (_pData.playerLevel < 10)
        {
            // Levels below 10, including zero or a negative value, cost 30.
            hpBottlePoint = 30;
            mpBottlePoint = 30;
        }
        else if (_pData.playerLevel >= 10 && _pData.playerLevel < 20)
        {
            // Each later branch also checks a lower bound the earlier else-if already guarantees.
            // The tiers are contiguous (40 for 10-19, 60, 90, 100, then 120), so every integer
            // level sets both prices exactly once.
            hpBottlePoint = 40;
            mpBottlePoint = 40;
        }
        else if (_pData.playerLevel >= 20 && _pData.playerLevel < 30)
        {
            hpBottlePoint = 60;
            mpBottlePoint = 60;
        }
        else if (_pData.playerLevel >= 30 && _pData.playerLevel < 40)
        {
            hpBottlePoint = 90;
            mpBottlePoint = 90;
        }
        else if (_pData.playerLevel >= 40 && _pData.playerLevel < 50)
        {
            hpBottlePoint = 100;
            mpBottlePoint = 100;
        }
        else if (_pData.playerLevel >= 50)
        {
            // There is no upper cap: level 50 and anything above it pay 120.
            hpBottlePoint = 120;
            mpBottlePoint = 120;
        }
        

        // 아이템 상점 구조
        itemSelectNumber = 0;
        // With code 0, ItemInfoView picks the default description and refreshes every gear label
        // before the player panel is drawn.
        ItemInfoView();

        // Calls PlayerUiView a second time, since ItemInfoView already ended with the same call.
        pView.PlayerUiView();
    }

    /// <summary>
    /// Calls MountWeapon on _wear when the shop is deactivated. By then, every equip made inside
    /// the shop has already been written to _pData's mount arrays.
    /// </summary>
    void OnDisable()
    {
        _wear.MountWeapon();
    }

    // 구매 포인트
    public void BuyPointButton()
    {
        // Both guards return before itemSelectNumber changes, so a click while either panel is
        // open does nothing, not even a description refresh.
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Compares gold, not points, because this is the one purchase paid in gold. With gold 100
        // and pointGold 100 the >= test passes and the confirm panel opens; with gold 99 the
        // warning opens instead.
        if(_pData.gold >= pointGold)
        {
            // The code is set on both branches, so ItemInfoView shows this item's description
            // behind either the confirm or the warning panel.
            itemSelectNumber = 1;
            selectByRoot.SetActive(true);
        }
        else
        {
            itemSelectNumber = 1;
            warning.SetActive(true);
        }

        // Only the panels and the description change here; no balance moves until BuyYesButton
        // runs.
        ItemInfoView();

    }

    // 구매 부활주문서
    public void BuyRespawnButton()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // An equal balance is enough. Point 50 against respawnPoint 50 opens the confirm panel and
        // leaves 0 after confirming.
        if (_pData.point >= respawnPoint)
        {
            itemSelectNumber = 2;
            selectByRoot.SetActive(true);
        }   
        else
        {
            itemSelectNumber = 2;
            warning.SetActive(true);
        }

        ItemInfoView();


    }

    // 구매 HP 포션
    public void BuyHpBottleButton()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Compares against the level-based price from OnEnable. A player who levels up while the
        // shop stays open keeps the old price until the shop is reactivated.
        if (_pData.point >= hpBottlePoint)
        {
            itemSelectNumber = 3;
            selectByRoot.SetActive(true);
        }
        else
        {
            itemSelectNumber = 3;
            warning.SetActive(true);
        }

        ItemInfoView();

    }

    // 구매 MP 포션
    public void BuyMpButtonButton()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Same check as the HP bottle but with its own price field. The two prices start equal
        // after OnEnable, yet they are separate fields.
        if (_pData.point >= mpBottlePoint)
        {            
            itemSelectNumber = 4;
            selectByRoot.SetActive(true);
        }            
        else
        {
            itemSelectNumber = 4;
            warning.SetActive(true);
        }


        ItemInfoView();

    }

    // 구매 무기 스키아보나
    public void BuySword01Button()
    {               
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }  

        // Set before the ownership check so the owned branches, which open no panel, still show
        // this item's description.
        itemSelectNumber = 5;  

        // buySword01 0 means not owned, so the purchase goes through the confirm or warning panel.
        // 1 means owned, so the sword is equipped at once at no cost. Any other value matches
        // neither branch; only the description refreshes.
        if (_pData.buySword01 == 0)
        {
            if (_pData.point >= sword01Point)
            {
                itemSelectNumber = 5;
                selectByRoot.SetActive(true);
            } 
            else
            {
                itemSelectNumber = 5;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword01 == 1)
        {            
            // Owned but not mounted. Clearing every slot of mountSwords before setting slot 0
            // keeps only one sword mounted; without the loop, the previously mounted sword would
            // stay at 1 as well.
            if (_pData.mountSwords[0] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[0] = 1;
                // aClip[1] marks an equip, distinct from aClip[0], which BuyYesButton plays for
                // purchases.
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[0] == 1)
            {               
                // Already mounted: a second click does not unmount. It only refreshes and returns,
                // the same outcome as reaching the final ItemInfoView.
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();

    }

    // 구매 무기 로롱 롱소드
    public void BuySword02Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 6 pairs with sword 02, mount slot 1 and swordMoneyText[1]. The handler mirrors
        // BuySword01Button with these values.
        itemSelectNumber = 6;

        if (_pData.buySword02 == 0)
        {
            if (_pData.point >= sword02Point)
            {
                itemSelectNumber = 6;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 6;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword02 == 1)
        {
            if (_pData.mountSwords[1] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[1] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[1] == 1)
            {                
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();

    }

    // 구매 무기 카타나
    public void BuySword03Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 7 pairs with sword 03 and mount slot 2.
        itemSelectNumber = 7;

        if (_pData.buySword03 == 0)
        {
            if (_pData.point >= sword03Point)
            {
                itemSelectNumber = 7;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 7;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword03 == 1)
        {
            if (_pData.mountSwords[2] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[2] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[2] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();

    }

    // 구매 무기 건설브로드
    public void BuySword04Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 8 pairs with sword 04 and mount slot 3.
        itemSelectNumber = 8;

        if (_pData.buySword04 == 0)
        {
            if (_pData.point >= sword04Point)
            {
                itemSelectNumber = 8;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 8;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword04 == 1)
        {
            if (_pData.mountSwords[3] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[3] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[3] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();

    }

    // 구매 무기 나무 메이스
    public void BuySword05Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 9 is the last sword code in the 5-9 block; code 10 begins the shields.
        itemSelectNumber = 9;

        if (_pData.buySword05 == 0)
        {
            if (_pData.point >= sword05Point)
            {
                itemSelectNumber = 9;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 9;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword05 == 1)
        {
            if (_pData.mountSwords[4] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[4] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[4] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();

    }

    // 구매 무기 어드밴스 쉴드 쇼드
    public void BuySword06Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Sword 06 uses code 15, not 10, because codes 10-14 belong to shields 01-05. Its mount
        // slot is still 5 and its label is swordMoneyText[5].
        itemSelectNumber = 15;

        if (_pData.buySword06 == 0)
        {
            if (_pData.point >= sword06Point)
            {
                itemSelectNumber = 15;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 15;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword06 == 1)
        {
            if (_pData.mountSwords[5] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[5] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[5] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 무기 아랑곳 시미타
    public void BuySword07Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 16 pairs with sword 07 and mount slot 6.
        itemSelectNumber = 16;

        if (_pData.buySword07 == 0)
        {
            if (_pData.point >= sword07Point)
            {
                itemSelectNumber = 16;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 16;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword07 == 1)
        {
            if (_pData.mountSwords[6] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[6] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[6] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 무기 대지의 철 망치
    public void BuySword08Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 17 pairs with sword 08 and mount slot 7.
        itemSelectNumber = 17;

        if (_pData.buySword08 == 0)
        {
            if (_pData.point >= sword08Point)
            {
                itemSelectNumber = 17;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 17;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword08 == 1)
        {
            if (_pData.mountSwords[7] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[7] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[7] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 무기 맑은 대지의 검
    public void BuySword09Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 18 pairs with sword 09 and mount slot 8.
        itemSelectNumber = 18;

        if (_pData.buySword09 == 0)
        {
            if (_pData.point >= sword09Point)
            {
                itemSelectNumber = 18;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 18;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword09 == 1)
        {
            if (_pData.mountSwords[8] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[8] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[8] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 무기 진정한 네크로마운서
    public void BuySword10Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 19 pairs with mount slot 9, so mountSwords needs at least ten entries or equipping
        // this owned sword throws. The clearing loop uses Length and works for any size.
        itemSelectNumber = 19;

        if (_pData.buySword10 == 0)
        {
            if (_pData.point >= sword10Point)
            {
                itemSelectNumber = 19;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 19;
                warning.SetActive(true);
            }
        }
        else if (_pData.buySword10 == 1)
        {
            if (_pData.mountSwords[9] == 0)
            {
                for (int i = 0; i < _pData.mountSwords.Length; i++)
                {
                    _pData.mountSwords[i] = 0;
                }

                _pData.mountSwords[9] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountSwords[9] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }


    // 구매 방패 도!
    public void BuyShield01Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }       

        // Shields 01-05 use codes 10-14 and the separate mountShields array. Clearing that array
        // leaves mounted swords untouched, so one sword and one shield can be mounted together.
        itemSelectNumber = 10;

        if (_pData.buyShield01 == 0)
        {
            if (_pData.point >= shield01Point)
            {
                itemSelectNumber = 10;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 10;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield01 == 1)
        {

            
            // Same exclusivity rule as the swords, applied only within mountShields.
            if (_pData.mountShields[0] == 0)
            {
       

                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[0] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[0] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 방패 테라스!
    public void BuyShield02Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 11 pairs with shield 02 and mount slot 1.
        itemSelectNumber = 11;

        if (_pData.buyShield02 == 0)
        {
            if (_pData.point >= shield02Point)
            {
                itemSelectNumber = 11;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 11;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield02 == 1)
        {
            if (_pData.mountShields[1] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[1] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[1] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 방패 제로스!
    public void BuyShield03Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 12 pairs with shield 03 and mount slot 2.
        itemSelectNumber = 12;

        if (_pData.buyShield03 == 0)
        {
            if (_pData.point >= shield03Point)
            {
                itemSelectNumber = 12;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 12;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield03 == 1)
        {
            if (_pData.mountShields[2] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[2] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[2] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 방패 론조!
    public void BuyShield04Button()
    {  
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }    
        
        // Code 13 pairs with shield 04 and mount slot 3.
        itemSelectNumber = 13;

        if (_pData.buyShield04 == 0)
        {
            if (_pData.point >= shield04Point)
            {
                itemSelectNumber = 13;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 13;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield04 == 1)
        {
            if (_pData.mountShields[3] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[3] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[3] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 방패 버프!
    public void BuyShield05Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 14 ends the first shield block; the next codes, 15-19, are swords.
        itemSelectNumber = 14;

        if (_pData.buyShield05 == 0)
        {
            if (_pData.point >= shield05Point)
            {
                itemSelectNumber = 14;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 14;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield05 == 1)
        {
            if (_pData.mountShields[4] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[4] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[4] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();


    }

    // 구매 방패 삼각형 방패
    public void BuyShield06Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Shield 06 jumps to code 20, after the sword 06-10 codes 15-19. Its mount slot is 5.
        itemSelectNumber = 20;

        if (_pData.buyShield06 == 0)
        {
            if (_pData.point >= shield06Point)
            {
                itemSelectNumber = 20;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 20;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield06 == 1)
        {
            if (_pData.mountShields[5] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[5] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[5] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();


    }

    // 구매 방패 용의 방패
    public void BuyShield07Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 21 pairs with shield 07 and mount slot 6.
        itemSelectNumber = 21;

        if (_pData.buyShield07 == 0)
        {
            if (_pData.point >= shield07Point)
            {
                itemSelectNumber = 21;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 21;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield07 == 1)
        {
            if (_pData.mountShields[6] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[6] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[6] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();


    }

    // 구매 방패 대지의 가디언 방패
    public void BuyShield08Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 22 pairs with shield 08 and mount slot 7.
        itemSelectNumber = 22;

        if (_pData.buyShield08 == 0)
        {
            if (_pData.point >= shield08Point)
            {
                itemSelectNumber = 22;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 22;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield08 == 1)
        {
            if (_pData.mountShields[7] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[7] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[7] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();


    }

    // 구매 방패 아랑곳 방패
    public void BuyShield09Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 23 pairs with shield 09 and mount slot 8.
        itemSelectNumber = 23;

        if (_pData.buyShield09 == 0)
        {
            if (_pData.point >= shield09Point)
            {
                itemSelectNumber = 23;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 23;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield09 == 1)
        {
            if (_pData.mountShields[8] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[8] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[8] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 방패 진정한 프로텍터
    public void BuyShield10Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 24 pairs with mount slot 9, so mountShields needs ten entries for this path.
        itemSelectNumber = 24;

        if (_pData.buyShield10 == 0)
        {
            if (_pData.point >= shield10Point)
            {
                itemSelectNumber = 24;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 24;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyShield10 == 1)
        {
            if (_pData.mountShields[9] == 0)
            {
                for (int i = 0; i < _pData.mountShields.Length; i++)
                {
                    _pData.mountShields[i] = 0;
                }

                _pData.mountShields[9] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountShields[9] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 투구 용사의 투구
    public void BuyHat01Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Hats use codes 25-29 and mountHats slots 0-4. Their labels are equipMoneyText 0-4.
        itemSelectNumber = 25;

        if (_pData.buyHat01 == 0)
        {
            if (_pData.point >= hat01Point)
            {
                itemSelectNumber = 25;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 25;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyHat01 == 1)
        {
            // Equipping a hat clears only mountHats, so any mounted armor, sword or shield stays
            // mounted.
            if (_pData.mountHats[0] == 0)
            {
                for (int i = 0; i < _pData.mountHats.Length; i++)
                {
                    _pData.mountHats[i] = 0;
                }

                _pData.mountHats[0] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountHats[0] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 투구 착란의 투구
    public void BuyHat02Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 26 pairs with hat 02 and mount slot 1.
        itemSelectNumber = 26;

        if (_pData.buyHat02 == 0)
        {
            if (_pData.point >= hat02Point)
            {
                itemSelectNumber = 26;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 26;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyHat02 == 1)
        {
            if (_pData.mountHats[1] == 0)
            {
                for (int i = 0; i < _pData.mountHats.Length; i++)
                {
                    _pData.mountHats[i] = 0;
                }

                _pData.mountHats[1] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountHats[1] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 투구 제로스의 투구
    public void BuyHat03Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 27 pairs with hat 03 and mount slot 2.
        itemSelectNumber = 27;

        if (_pData.buyHat03 == 0)
        {
            if (_pData.point >= hat03Point)
            {
                itemSelectNumber = 27;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 27;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyHat03 == 1)
        {
            if (_pData.mountHats[2] == 0)
            {
                for (int i = 0; i < _pData.mountHats.Length; i++)
                {
                    _pData.mountHats[i] = 0;
                }

                _pData.mountHats[2] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountHats[2] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 투구 론조의 투구
    public void BuyHat04Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 28 pairs with hat 04 and mount slot 3.
        itemSelectNumber = 28;

        if (_pData.buyHat04 == 0)
        {
            if (_pData.point >= hat04Point)
            {
                itemSelectNumber = 28;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 28;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyHat04 == 1)
        {
            if (_pData.mountHats[3] == 0)
            {
                for (int i = 0; i < _pData.mountHats.Length; i++)
                {
                    _pData.mountHats[i] = 0;
                }

                _pData.mountHats[3] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountHats[3] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 투구 삼각 투구
    public void BuyHat05Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 29 pairs with mount slot 4, so mountHats needs at least five entries.
        itemSelectNumber = 29;

        if (_pData.buyHat05 == 0)
        {
            if (_pData.point >= hat05Point)
            {
                itemSelectNumber = 29;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 29;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyHat05 == 1)
        {
            if (_pData.mountHats[4] == 0)
            {
                for (int i = 0; i < _pData.mountHats.Length; i++)
                {
                    _pData.mountHats[i] = 0;
                }

                _pData.mountHats[4] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountHats[4] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 갑옷 영웅의 갑옷
    public void BuyArmor01Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Armors use codes 30-34 and mountArmors slots 0-4. Their labels are equipMoneyText 5-9,
        // because the hats take 0-4.
        itemSelectNumber = 30;

        if (_pData.buyArmor01 == 0)
        {
            if (_pData.point >= armor01Point)
            {
                itemSelectNumber = 30;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 30;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyArmor01 == 1)
        {
            // Clears only mountArmors, so a mounted hat stays mounted beside the armor.
            if (_pData.mountArmors[0] == 0)
            {
                for (int i = 0; i < _pData.mountArmors.Length; i++)
                {
                    _pData.mountArmors[i] = 0;
                }

                _pData.mountArmors[0] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountArmors[0] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 갑옷 착란의 갑옷
    public void BuyArmor02Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 31 pairs with armor 02 and mount slot 1.
        itemSelectNumber = 31;

        if (_pData.buyArmor02 == 0)
        {
            if (_pData.point >= armor02Point)
            {
                itemSelectNumber = 31;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 31;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyArmor02 == 1)
        {
            if (_pData.mountArmors[1] == 0)
            {
                for (int i = 0; i < _pData.mountArmors.Length; i++)
                {
                    _pData.mountArmors[i] = 0;
                }

                _pData.mountArmors[1] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountArmors[1] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 갑옷 제로스의 갑옷
    public void BuyArmor03Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 32 pairs with armor 03 and mount slot 2.
        itemSelectNumber = 32;

        if (_pData.buyArmor03 == 0)
        {
            if (_pData.point >= armor03Point)
            {
                itemSelectNumber = 32;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 32;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyArmor03 == 1)
        {
            if (_pData.mountArmors[2] == 0)
            {
                for (int i = 0; i < _pData.mountArmors.Length; i++)
                {
                    _pData.mountArmors[i] = 0;
                }

                _pData.mountArmors[2] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountArmors[2] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 갑옷 론조의 갑옷
    public void BuyArmor04Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 33 pairs with armor 04 and mount slot 3.
        itemSelectNumber = 33;

        if (_pData.buyArmor04 == 0)
        {
            if (_pData.point >= armor04Point)
            {
                itemSelectNumber = 33;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 33;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyArmor04 == 1)
        {
            if (_pData.mountArmors[3] == 0)
            {
                for (int i = 0; i < _pData.mountArmors.Length; i++)
                {
                    _pData.mountArmors[i] = 0;
                }

                _pData.mountArmors[3] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountArmors[3] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 갑옷 베테랑의 갑옷
    public void BuyArmor05Button()
    {
        if (selectByRoot.activeSelf) { return; }
        if (warning.activeSelf) { return; }

        // Code 34 is the highest code; the chains in BuyYesButton and ItemInfoView also end at 34.
        itemSelectNumber = 34;

        if (_pData.buyArmor05 == 0)
        {
            if (_pData.point >= armor05Point)
            {
                itemSelectNumber = 34;
                selectByRoot.SetActive(true);
            }
            else
            {
                itemSelectNumber = 34;
                warning.SetActive(true);
            }
        }
        else if (_pData.buyArmor05 == 1)
        {
            if (_pData.mountArmors[4] == 0)
            {
                for (int i = 0; i < _pData.mountArmors.Length; i++)
                {
                    _pData.mountArmors[i] = 0;
                }

                _pData.mountArmors[4] = 1;
                _aSource.PlayOneShot(aClip[1]);

            }
            else if (_pData.mountArmors[4] == 1)
            {
                ItemInfoView();
                return;
            }
        }

        ItemInfoView();
    }

    // 구매 예스!
    public void BuyYesButton()
    {
        // 구매 포인트
        if (itemSelectNumber == 1)
        {
            // Code 1 takes pointGold from gold and grants a fixed 30 point, independent of any
            // field.
            _pData.gold -= pointGold;
            // The 30 points received are fixed by this literal. Changing pointGold alters the gold
            // cost but not the amount granted.
            _pData.point += 30;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 부활주문서
        else if (itemSelectNumber == 2)
        {
            // Takes respawnPoint and increments the respawn count by one per confirm.
            _pData.point -= respawnPoint;
            // Consumables have no ownership flag, so the same code can be confirmed again each
            // time the panel is reopened, and counts keep rising.
            _pData.respawn++;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 HP 포션
        else if (itemSelectNumber == 3)
        {
            // Takes hpBottlePoint as set in OnEnable for the current level.
            _pData.point -= hpBottlePoint;
            // Deducts the price as it stands now. Only OnEnable changes it, so it matches the
            // price checked when the panel opened.
            _pData.hpBottle++;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 MP 포션
        else if (itemSelectNumber == 4)
        {
            // Takes mpBottlePoint as set in OnEnable for the current level.
            _pData.point -= mpBottlePoint;
            _pData.mpBottle++;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 스키아보나
        else if (itemSelectNumber == 5)
        {
            // A gear purchase charges points and sets the buy flag to 1, so later clicks take the
            // equip path. It then mounts the new sword exclusively. Example: point 500 and
            // sword01Point 200 leave 300, with buySword01 at 1 and only mountSwords[0] at 1.
            _pData.point -= sword01Point;
            _pData.buySword01 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[0] = 1;
            // Plays aClip[0], the purchase sound, even though the item is also mounted in this
            // branch.
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 로롱 롱소드
        else if (itemSelectNumber == 6)
        {
            // Code 6 buys sword 02 and mounts it into slot 1.
            _pData.point -= sword02Point;
            _pData.buySword02 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[1] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 카타나
        else if (itemSelectNumber == 7)
        {
            _pData.point -= sword03Point;
            _pData.buySword03 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[2] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 건설브로드
        else if (itemSelectNumber == 8)
        {
            _pData.point -= sword04Point;
            _pData.buySword04 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[3] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 나무 메이스
        else if (itemSelectNumber == 9)
        {
            _pData.point -= sword05Point;
            _pData.buySword05 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[4] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 도!
        else if (itemSelectNumber == 10)
        {
            // Code 10 is the first shield, so this branch writes mountShields[0] and leaves the
            // sword slots alone.
            _pData.point -= shield01Point;
            _pData.buyShield01 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[0] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 테라스!
        else if (itemSelectNumber == 11)
        {
            _pData.point -= shield02Point;
            _pData.buyShield02 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[1] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 제로스
        else if (itemSelectNumber == 12)
        {
            _pData.point -= shield03Point;
            _pData.buyShield03 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[2] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 론조!
        else if (itemSelectNumber == 13)
        {
            _pData.point -= shield04Point;
            _pData.buyShield04 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[3] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 버프!
        else if (itemSelectNumber == 14)
        {
            _pData.point -= shield05Point;
            _pData.buyShield05 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[4] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 어드밴스 쉴드 쇼드
        else if (itemSelectNumber == 15)
        {
            // Code 15 belongs to sword 06 and writes mountSwords[5]. The branch order here follows
            // code numbers, not item categories.
            _pData.point -= sword06Point;
            _pData.buySword06 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[5] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 아랑곳 시미타
        else if (itemSelectNumber == 16)
        {
            _pData.point -= sword07Point;
            _pData.buySword07 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[6] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 대지의 철 망치
        else if (itemSelectNumber == 17)
        {
            _pData.point -= sword08Point;
            _pData.buySword08 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[7] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 맑은 대지의 검
        else if (itemSelectNumber == 18)
        {
            _pData.point -= sword09Point;
            _pData.buySword09 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[8] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 무기 진정한 네크로마운서
        else if (itemSelectNumber == 19)
        {
            _pData.point -= sword10Point;
            _pData.buySword10 = 1;

            for (int i = 0; i < _pData.mountSwords.Length; i++)
            {
                _pData.mountSwords[i] = 0;
            }

            _pData.mountSwords[9] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 삼각형 방패
        else if (itemSelectNumber == 20)
        {
            // Code 20 returns to shields and writes slot 5.
            _pData.point -= shield06Point;
            _pData.buyShield06 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[5] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 용의 방패
        else if (itemSelectNumber == 21)
        {
            _pData.point -= shield07Point;
            _pData.buyShield07 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[6] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 대지의 가디언 방패
        else if (itemSelectNumber == 22)
        {
            _pData.point -= shield08Point;
            _pData.buyShield08 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[7] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // 구매 방패 아랑곳 방패
        else if (itemSelectNumber == 23)
        {
            _pData.point -= shield09Point;
            _pData.buyShield09 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[8] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 방패 진정한 프로텍터
        else if (itemSelectNumber == 24)
        {
            _pData.point -= shield10Point;
            _pData.buyShield10 = 1;

            for (int i = 0; i < _pData.mountShields.Length; i++)
            {
                _pData.mountShields[i] = 0;
            }

            _pData.mountShields[9] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 투구 용사의 투구
        else if (itemSelectNumber == 25)
        {
            // Hat purchases clear only mountHats before mounting slot 0.
            _pData.point -= hat01Point;
            _pData.buyHat01 = 1;

            for (int i = 0; i < _pData.mountHats.Length; i++)
            {
                _pData.mountHats[i] = 0;
            }

            _pData.mountHats[0] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 투구 착란의 투구
        else if (itemSelectNumber == 26)
        {
            _pData.point -= hat02Point;
            _pData.buyHat02 = 1;

            for (int i = 0; i < _pData.mountHats.Length; i++)
            {
                _pData.mountHats[i] = 0;
            }

            _pData.mountHats[1] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 투구 제로스의 투구
        else if (itemSelectNumber == 27)
        {
            _pData.point -= hat03Point;
            _pData.buyHat03 = 1;

            for (int i = 0; i < _pData.mountHats.Length; i++)
            {
                _pData.mountHats[i] = 0;
            }

            _pData.mountHats[2] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 투구 론조의 투구
        else if (itemSelectNumber == 28)
        {
            _pData.point -= hat04Point;
            _pData.buyHat04 = 1;

            for (int i = 0; i < _pData.mountHats.Length; i++)
            {
                _pData.mountHats[i] = 0;
            }

            _pData.mountHats[3] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 투구 삼각 투구
        else if (itemSelectNumber == 29)
        {
            _pData.point -= hat05Point;
            _pData.buyHat05 = 1;

            for (int i = 0; i < _pData.mountHats.Length; i++)
            {
                _pData.mountHats[i] = 0;
            }

            _pData.mountHats[4] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 갑옷 영웅의 갑옷
        else if (itemSelectNumber == 30)
        {
            // Armor purchases clear only mountArmors. Slot 0 here is the one weaponUiView shows
            // through equipMoneyText[5].
            _pData.point -= armor01Point;
            _pData.buyArmor01 = 1;

            for (int i = 0; i < _pData.mountArmors.Length; i++)
            {
                _pData.mountArmors[i] = 0;
            }

            _pData.mountArmors[0] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 갑옷 착란의 갑옷
        else if (itemSelectNumber == 31)
        {
            _pData.point -= armor02Point;
            _pData.buyArmor02 = 1;

            for (int i = 0; i < _pData.mountArmors.Length; i++)
            {
                _pData.mountArmors[i] = 0;
            }

            _pData.mountArmors[1] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 갑옷 제로스의 갑옷
        else if (itemSelectNumber == 32)
        {
            _pData.point -= armor03Point;
            _pData.buyArmor03 = 1;

            for (int i = 0; i < _pData.mountArmors.Length; i++)
            {
                _pData.mountArmors[i] = 0;
            }

            _pData.mountArmors[2] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 갑옷 론조의 갑옷
        else if (itemSelectNumber == 33)
        {
            _pData.point -= armor04Point;
            _pData.buyArmor04 = 1;

            for (int i = 0; i < _pData.mountArmors.Length; i++)
            {
                _pData.mountArmors[i] = 0;
            }

            _pData.mountArmors[3] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }


        // 구매 갑옷 베테랑의 갑옷
        else if (itemSelectNumber == 34)
        {
            _pData.point -= armor05Point;
            _pData.buyArmor05 = 1;

            for (int i = 0; i < _pData.mountArmors.Length; i++)
            {
                _pData.mountArmors[i] = 0;
            }

            _pData.mountArmors[4] = 1;
            _aSource.PlayOneShot(aClip[0]);
        }

        // Every branch ends here, including code 0 or any code above 34, where nothing is charged.
        // The balance is not rechecked in this method. It relies on the check made when the
        // confirm panel opened and on the guards that keep itemSelectNumber fixed while the panel
        // stays open.
        ItemInfoView();

        // The panel closes only after the refresh. itemSelectNumber keeps its value, so the
        // description stays on the item just bought.
        selectByRoot.SetActive(false);

    }

    // 구매 노우!
    public void BuyNoButton()
    {
        // Only closes the panel. Nothing is charged, and itemSelectNumber keeps the cancelled
        // code, so that item's description remains shown.
        selectByRoot.SetActive(false);
    }

    // UI 등록
    public void ItemInfoView()
    {
        // The consumable prices are rewritten on every call, which is how the level-based bottle
        // prices from OnEnable reach their labels.
        itemMoneyText[0].text = pointGold + " G";
        itemMoneyText[1].text = respawnPoint + " P";
        itemMoneyText[2].text = hpBottlePoint + " P";
        itemMoneyText[3].text = mpBottlePoint + " P";

        // Picks the description from the code. A code outside 0-34 leaves the previous text in
        // place, but the labels below are still refreshed.
        if (itemSelectNumber == 0)
        {
            // Code 0, the value OnEnable sets, gets a single localized text with no stat lines.
            description.text = DataManager.MultiLanguage(103);
        }
        // 구매 포인트
        else if (itemSelectNumber == 1)
        {
            description.text = DataManager.MultiLanguage(118);
        }

        // 구매 부활주문서
        else if (itemSelectNumber == 2)
        {
            description.text = DataManager.MultiLanguage(119);
        }

        // 구매 HP 포션
        else if (itemSelectNumber == 3)
        {
            description.text = DataManager.MultiLanguage(120);
        }        

        // 구매 MP 포션
        else if (itemSelectNumber == 4)
        {
            description.text = DataManager.MultiLanguage(121); 
        }

        // 구매 무기 스키아보나
        else if (itemSelectNumber == 5)
        {
            // Each stat line joins a localized label from DataManager.MultiLanguage with fixed
            // text. The figures exist only in these literals, not in any field, so changing an
            // item's stats here changes only what is displayed.
            description.text = DataManager.MultiLanguage(122) + "      +4\n" + DataManager.MultiLanguage(123) + "    25%\n" + DataManager.MultiLanguage(124) + "      5%";
        }

        // 구매 무기 로롱 롱소드
        else if (itemSelectNumber == 6)
        {
            description.text = DataManager.MultiLanguage(122) + "      +7\n" + DataManager.MultiLanguage(123) + "    17%\n" + DataManager.MultiLanguage(124) + "      10%";
        }

        // 구매 무기 카타나
        else if (itemSelectNumber == 7)
        {
            description.text = DataManager.MultiLanguage(122) + "      +10\n" + DataManager.MultiLanguage(123) + "    10%\n" + DataManager.MultiLanguage(124) + "      20%";
        }

        // 구매 무기 건설브로드
        else if (itemSelectNumber == 8)
        {
            description.text = DataManager.MultiLanguage(122) + "      +15\n" + DataManager.MultiLanguage(123) + "    30%\n" + DataManager.MultiLanguage(124) + "      15%";
        }

        // 구매 무기 나무 메이스
        else if (itemSelectNumber == 9)
        {
            description.text = DataManager.MultiLanguage(122) + "      +20\n" + DataManager.MultiLanguage(123) + "    20%\n" + DataManager.MultiLanguage(124) + "      20%";
        }

        // 구매 방패 도!
        else if (itemSelectNumber == 10)
        {
            description.text = DataManager.MultiLanguage(125) + "     10%\n" + DataManager.MultiLanguage(126) + "          20%\n" + DataManager.MultiLanguage(127) + "        5%";
        }

        // 구매 방패 테라스!
        else if (itemSelectNumber == 11)
        {
            description.text = DataManager.MultiLanguage(125) + "     15%\n" + DataManager.MultiLanguage(126) + "          15%\n" + DataManager.MultiLanguage(127) + "        20%";
        }

        // 구매 방패 제로스!
        else if (itemSelectNumber == 12)
        {
            description.text = DataManager.MultiLanguage(125) + "     30%\n" + DataManager.MultiLanguage(126) + "          10%\n" + DataManager.MultiLanguage(127) + "        10%";
        }

        // 구매 방패 론조!
        else if (itemSelectNumber == 13)
        {
            description.text = DataManager.MultiLanguage(125) + "     20%\n" + DataManager.MultiLanguage(126) + "          20%\n" + DataManager.MultiLanguage(127) + "        15%";
        }

        // 구매 방패 버프!
        else if (itemSelectNumber == 14)
        {
            description.text = DataManager.MultiLanguage(125) + "     35%\n" + DataManager.MultiLanguage(126) + "          15%\n" + DataManager.MultiLanguage(127) + "        5%";
        }

        // 구매 무기 어드밴스 쉴드 쇼드
        else if (itemSelectNumber == 15)
        {
            // Swords 06-10 show two stat lines instead of the three used by swords 01-05.
            description.text = DataManager.MultiLanguage(122) + "      +15\n" + DataManager.MultiLanguage(123) + "    15%";
        }

        // 구매 무기 아랑곳 시미타
        else if (itemSelectNumber == 16)
        {
            description.text = DataManager.MultiLanguage(122) + "      +18\n" + DataManager.MultiLanguage(126) + "    20%";
        }

        // 구매 무기 대지의 철 망치
        else if (itemSelectNumber == 17)
        {
            description.text = DataManager.MultiLanguage(122) + "      +28\n" + DataManager.MultiLanguage(123) + "    10%";
        }

        // 구매 무기 맑은 대지의 검
        else if (itemSelectNumber == 18)
        {
            description.text = DataManager.MultiLanguage(122) + "      +20\n" + DataManager.MultiLanguage(126) + "    25%";
        }

        // 구매 무기 진정한 네크로마운서
        else if (itemSelectNumber == 19)
        {
            description.text = DataManager.MultiLanguage(122) + "      +25\n" + DataManager.MultiLanguage(123) + "    25%"; 
        }


        // 구매 방패 삼각형 방패
        else if (itemSelectNumber == 20)
        {
            // Shields 06-10 show two or three lines, each built from the same labels that shields
            // 01-05 use.
            description.text = DataManager.MultiLanguage(125) + "     15%\n" + DataManager.MultiLanguage(122) + "      +5";
        }

        // 구매 방패 용의 방패
        else if (itemSelectNumber == 21)
        {
            description.text = DataManager.MultiLanguage(125) + "     20%\n" + DataManager.MultiLanguage(126) + "      20%";
        }

        // 구매 방패 대지의 가디언 방패
        else if (itemSelectNumber == 22)
        {
            description.text = DataManager.MultiLanguage(125) + "     25%\n" + DataManager.MultiLanguage(123) + "      10%\n" + DataManager.MultiLanguage(126) + "      10%";
        }

        // 구매 방패 아랑곳 방패
        else if (itemSelectNumber == 23)
        {
            description.text = DataManager.MultiLanguage(125) + "     30%\n" + DataManager.MultiLanguage(123) + "      20%\n" + DataManager.MultiLanguage(127) + "      15%";         
        }


        // 구매 방패 진정한 프로텍터
        else if (itemSelectNumber == 24)
        {
            description.text = DataManager.MultiLanguage(125) + "     30%\n" + DataManager.MultiLanguage(122) + "      +8\n" + DataManager.MultiLanguage(127) + "      10%";
        }

        // 구매 투구 용사의 투구
        else if (itemSelectNumber == 25)
        {
            // Hats and armors each show two stat lines.
            description.text = DataManager.MultiLanguage(122) + "     +2\n" + DataManager.MultiLanguage(123) + "      3%";
        }

        // 구매 투구 착란의 투구
        else if (itemSelectNumber == 26)
        {
            description.text = DataManager.MultiLanguage(123) + "     4%\n" + DataManager.MultiLanguage(126) + "      4%";
        }        

        // 구매 투구 제로스의 투구
        else if (itemSelectNumber == 27)
        {
            description.text = DataManager.MultiLanguage(122) + "     +5\n" + DataManager.MultiLanguage(126) + "      5%";
        }

        // 구매 투구 론조의 투구
        else if (itemSelectNumber == 28)
        {
            description.text = DataManager.MultiLanguage(122) + "     +3\n" + DataManager.MultiLanguage(126) + "      10%";
        }

        // 구매 투구 삼각 투구
        else if (itemSelectNumber == 29)
        {
            description.text = DataManager.MultiLanguage(123) + "     7%\n" + DataManager.MultiLanguage(126) + "      7%";
        }


        // 구매 갑옷 영웅의 갑옷
        else if (itemSelectNumber == 30)
        {
            description.text = DataManager.MultiLanguage(122) + "     +2\n" + DataManager.MultiLanguage(126) + "      5%";
        }


        // 구매 갑옷 착란의 갑옷
        else if (itemSelectNumber == 31)
        {
            description.text = DataManager.MultiLanguage(123) + "     5%\n" + DataManager.MultiLanguage(126) + "      5%";
        }

        // 구매 갑옷 제로스의 갑옷
        else if (itemSelectNumber == 32)
        {
            description.text = DataManager.MultiLanguage(122) + "     +3\n" + DataManager.MultiLanguage(126) + "      10%";
        }


        // 구매 갑옷 론조의 갑옷
        else if (itemSelectNumber == 33)
        {
            description.text = DataManager.MultiLanguage(122) + "     +5\n" + DataManager.MultiLanguage(123) + "      10%";
        }


        // 구매 갑옷 베테랑의 갑옷
        else if (itemSelectNumber == 34)
        {
            description.text = DataManager.MultiLanguage(123) + "     10%\n" + DataManager.MultiLanguage(126) + "      10%";
        }

        // Runs after the description so every gear label and the player panel reflect the latest
        // buy and mount flags, whichever handler called this method.
        weaponUiView();
        pView.PlayerUiView();
    }

    // 무기 장비 UI 설정
    void weaponUiView()
    {
        // 무기 스킬 가격 UI
        if (_pData.buySword01 == 0) { swordMoneyText[0].text = sword01Point + " P"; }
        // Price text is written only for items whose buy flag is 0. Owned items are relabelled
        // further down, so one pass covers both states.
        if (_pData.buySword02 == 0) { swordMoneyText[1].text = sword02Point + " P"; }
        if (_pData.buySword03 == 0) { swordMoneyText[2].text = sword03Point + " P"; }
        if (_pData.buySword04 == 0) { swordMoneyText[3].text = sword04Point + " P"; }
        if (_pData.buySword05 == 0) { swordMoneyText[4].text = sword05Point + " P"; }
        if (_pData.buySword06 == 0) { swordMoneyText[5].text = sword06Point + " P"; }
        if (_pData.buySword07 == 0) { swordMoneyText[6].text = sword07Point + " P"; }
        if (_pData.buySword08 == 0) { swordMoneyText[7].text = sword08Point + " P"; }
        if (_pData.buySword09 == 0) { swordMoneyText[8].text = sword09Point + " P"; }
        if (_pData.buySword10 == 0) { swordMoneyText[9].text = sword10Point + " P"; }


        // 방패 스킬 가격 UI
        if (_pData.buyShield01 == 0) { shieldMoneyText[0].text = shield01Point + " P"; }
        // Shield indexes follow shield numbers 01-10, unlike their selection codes 10-14 and
        // 20-24.
        if (_pData.buyShield02 == 0) { shieldMoneyText[1].text = shield02Point + " P"; }
        if (_pData.buyShield03 == 0) { shieldMoneyText[2].text = shield03Point + " P"; }
        if (_pData.buyShield04 == 0) { shieldMoneyText[3].text = shield04Point + " P"; }
        if (_pData.buyShield05 == 0) { shieldMoneyText[4].text = shield05Point + " P"; }
        if (_pData.buyShield06 == 0) { shieldMoneyText[5].text = shield06Point + " P"; }
        if (_pData.buyShield07 == 0) { shieldMoneyText[6].text = shield07Point + " P"; }
        if (_pData.buyShield08 == 0) { shieldMoneyText[7].text = shield08Point + " P"; }
        if (_pData.buyShield09 == 0) { shieldMoneyText[8].text = shield09Point + " P"; }
        if (_pData.buyShield10 == 0) { shieldMoneyText[9].text = shield10Point + " P"; }


        // 장비 스킬 가격 UI
        if (_pData.buyHat01 == 0) { equipMoneyText[0].text = hat01Point + " P"; }
        // Hats fill equipMoneyText 0-4; the armor lines below continue at 5-9.
        if (_pData.buyHat02 == 0) { equipMoneyText[1].text = hat02Point + " P"; }
        if (_pData.buyHat03 == 0) { equipMoneyText[2].text = hat03Point + " P"; }
        if (_pData.buyHat04 == 0) { equipMoneyText[3].text = hat04Point + " P"; }
        if (_pData.buyHat05 == 0) { equipMoneyText[4].text = hat05Point + " P"; }
        // Armor 01 goes to index 5 because the hats occupy 0-4.
        if (_pData.buyArmor01 == 0) { equipMoneyText[5].text = armor01Point + " P"; }
        if (_pData.buyArmor02 == 0) { equipMoneyText[6].text = armor02Point + " P"; }
        if (_pData.buyArmor03 == 0) { equipMoneyText[7].text = armor03Point + " P"; }
        if (_pData.buyArmor04 == 0) { equipMoneyText[8].text = armor04Point + " P"; }
        if (_pData.buyArmor05 == 0) { equipMoneyText[9].text = armor05Point + " P"; }

        // 무기 스킬
        if (_pData.buySword01 == 1)
        {
            // An owned sword gets green text with label 129 when not mounted, and yellow text with
            // label 130 when mounted. A mount value other than 0 or 1 leaves the label as it was.
            if (_pData.mountSwords[0] == 0)
            {
                // Color is set only for owned items. The price lines above change only the text,
                // so a label keeps whatever color it already had.
                swordMoneyText[0].color = Color.green;
                swordMoneyText[0].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[0] == 1)
            {
                swordMoneyText[0].color = Color.yellow;
                swordMoneyText[0].text = DataManager.MultiLanguage(130);
            }
        }

        // The same owned/mounted rule repeats for every sword. Equipping clears the whole array,
        // so after any equip or purchase here only one sword label can be yellow.
        if (_pData.buySword02 == 1)
        {
            if (_pData.mountSwords[1] == 0)
            {
                swordMoneyText[1].color = Color.green;
                swordMoneyText[1].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[1] == 1)
            {
                swordMoneyText[1].color = Color.yellow;
                swordMoneyText[1].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword03 == 1)
        {
            if (_pData.mountSwords[2] == 0)
            {
                swordMoneyText[2].color = Color.green;
                swordMoneyText[2].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[2] == 1)
            {
                swordMoneyText[2].color = Color.yellow;
                swordMoneyText[2].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword04 == 1)
        {
            if (_pData.mountSwords[3] == 0)
            {
                swordMoneyText[3].color = Color.green;
                swordMoneyText[3].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[3] == 1)
            {
                swordMoneyText[3].color = Color.yellow;
                swordMoneyText[3].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword05 == 1)
        {
            if (_pData.mountSwords[4] == 0)
            {
                swordMoneyText[4].color = Color.green;
                swordMoneyText[4].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[4] == 1)
            {
                swordMoneyText[4].color = Color.yellow;
                swordMoneyText[4].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword06 == 1)
        {
            if (_pData.mountSwords[5] == 0)
            {
                swordMoneyText[5].color = Color.green;
                swordMoneyText[5].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[5] == 1)
            {
                swordMoneyText[5].color = Color.yellow;
                swordMoneyText[5].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword07 == 1)
        {
            if (_pData.mountSwords[6] == 0)
            {
                swordMoneyText[6].color = Color.green;
                swordMoneyText[6].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[6] == 1)
            {
                swordMoneyText[6].color = Color.yellow;
                swordMoneyText[6].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword08 == 1)
        {
            if (_pData.mountSwords[7] == 0)
            {
                swordMoneyText[7].color = Color.green;
                swordMoneyText[7].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[7] == 1)
            {
                swordMoneyText[7].color = Color.yellow;
                swordMoneyText[7].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword09 == 1)
        {
            if (_pData.mountSwords[8] == 0)
            {
                swordMoneyText[8].color = Color.green;
                swordMoneyText[8].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[8] == 1)
            {
                swordMoneyText[8].color = Color.yellow;
                swordMoneyText[8].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buySword10 == 1)
        {
            if (_pData.mountSwords[9] == 0)
            {
                swordMoneyText[9].color = Color.green;
                swordMoneyText[9].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountSwords[9] == 1)
            {
                swordMoneyText[9].color = Color.yellow;
                swordMoneyText[9].text = DataManager.MultiLanguage(130);
            }
        }


        // 방패 스킬
        if (_pData.buyShield01 == 1)
        {           
            // Shield labels follow the same rule, read against mountShields.
            if (_pData.mountShields[0] == 0)
            {
                shieldMoneyText[0].color = Color.green;
                shieldMoneyText[0].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[0] == 1)
            {
                shieldMoneyText[0].color = Color.yellow;
                shieldMoneyText[0].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield02 == 1)
        {
            if (_pData.mountShields[1] == 0)
            {
                shieldMoneyText[1].color = Color.green;
                shieldMoneyText[1].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[1] == 1)
            {
                shieldMoneyText[1].color = Color.yellow;
                shieldMoneyText[1].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield03 == 1)
        {
            if (_pData.mountShields[2] == 0)
            {
                shieldMoneyText[2].color = Color.green;
                shieldMoneyText[2].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[2] == 1)
            {
                shieldMoneyText[2].color = Color.yellow;
                shieldMoneyText[2].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield04 == 1)
        {
            if (_pData.mountShields[3] == 0)
            {
                shieldMoneyText[3].color = Color.green;
                shieldMoneyText[3].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[3] == 1)
            {
                shieldMoneyText[3].color = Color.yellow;
                shieldMoneyText[3].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield05 == 1)
        {
            if (_pData.mountShields[4] == 0)
            {
                shieldMoneyText[4].color = Color.green;
                shieldMoneyText[4].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[4] == 1)
            {
                shieldMoneyText[4].color = Color.yellow;
                shieldMoneyText[4].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield06 == 1)
        {
            if (_pData.mountShields[5] == 0)
            {
                shieldMoneyText[5].color = Color.green;
                shieldMoneyText[5].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[5] == 1)
            {
                shieldMoneyText[5].color = Color.yellow;
                shieldMoneyText[5].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield07 == 1)
        {
            if (_pData.mountShields[6] == 0)
            {
                shieldMoneyText[6].color = Color.green;
                shieldMoneyText[6].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[6] == 1)
            {
                shieldMoneyText[6].color = Color.yellow;
                shieldMoneyText[6].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield08 == 1)
        {
            if (_pData.mountShields[7] == 0)
            {
                shieldMoneyText[7].color = Color.green;
                shieldMoneyText[7].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[7] == 1)
            {
                shieldMoneyText[7].color = Color.yellow;
                shieldMoneyText[7].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield09 == 1)
        {
            if (_pData.mountShields[8] == 0)
            {
                shieldMoneyText[8].color = Color.green;
                shieldMoneyText[8].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[8] == 1)
            {
                shieldMoneyText[8].color = Color.yellow;
                shieldMoneyText[8].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyShield10 == 1)
        {
            if (_pData.mountShields[9] == 0)
            {
                shieldMoneyText[9].color = Color.green;
                shieldMoneyText[9].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountShields[9] == 1)
            {
                shieldMoneyText[9].color = Color.yellow;
                shieldMoneyText[9].text = DataManager.MultiLanguage(130);
            }
        }


        // 장비 스킬
        if (_pData.buyHat01 == 1)
        {
            // Hat labels read mountHats slots 0-4 into equipMoneyText 0-4.
            if (_pData.mountHats[0] == 0)
            {
                equipMoneyText[0].color = Color.green;
                equipMoneyText[0].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountHats[0] == 1)
            {
                equipMoneyText[0].color = Color.yellow;
                equipMoneyText[0].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyHat02 == 1)
        {
            if (_pData.mountHats[1] == 0)
            {
                equipMoneyText[1].color = Color.green;
                equipMoneyText[1].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountHats[1] == 1)
            {
                equipMoneyText[1].color = Color.yellow;
                equipMoneyText[1].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyHat03 == 1)
        {
            if (_pData.mountHats[2] == 0)
            {
                equipMoneyText[2].color = Color.green;
                equipMoneyText[2].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountHats[2] == 1)
            {
                equipMoneyText[2].color = Color.yellow;
                equipMoneyText[2].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyHat04 == 1)
        {
            if (_pData.mountHats[3] == 0)
            {
                equipMoneyText[3].color = Color.green;
                equipMoneyText[3].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountHats[3] == 1)
            {
                equipMoneyText[3].color = Color.yellow;
                equipMoneyText[3].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyHat05 == 1)
        {
            if (_pData.mountHats[4] == 0)
            {
                equipMoneyText[4].color = Color.green;
                equipMoneyText[4].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountHats[4] == 1)
            {
                equipMoneyText[4].color = Color.yellow;
                equipMoneyText[4].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyArmor01 == 1)
        {
            // Armor labels read mountArmors slots 0-4 into equipMoneyText 5-9.
            if (_pData.mountArmors[0] == 0)
            {
                equipMoneyText[5].color = Color.green;
                equipMoneyText[5].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountArmors[0] == 1)
            {
                equipMoneyText[5].color = Color.yellow;
                equipMoneyText[5].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyArmor02 == 1)
        {
            if (_pData.mountArmors[1] == 0)
            {
                equipMoneyText[6].color = Color.green;
                equipMoneyText[6].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountArmors[1] == 1)
            {
                equipMoneyText[6].color = Color.yellow;
                equipMoneyText[6].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyArmor03 == 1)
        {
            if (_pData.mountArmors[2] == 0)
            {
                equipMoneyText[7].color = Color.green;
                equipMoneyText[7].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountArmors[2] == 1)
            {
                equipMoneyText[7].color = Color.yellow;
                equipMoneyText[7].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyArmor04 == 1)
        {
            if (_pData.mountArmors[3] == 0)
            {
                equipMoneyText[8].color = Color.green;
                equipMoneyText[8].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountArmors[3] == 1)
            {
                equipMoneyText[8].color = Color.yellow;
                equipMoneyText[8].text = DataManager.MultiLanguage(130);
            }
        }

        if (_pData.buyArmor05 == 1)
        {
            if (_pData.mountArmors[4] == 0)
            {
                equipMoneyText[9].color = Color.green;
                equipMoneyText[9].text = DataManager.MultiLanguage(129);
            }
            else if (_pData.mountArmors[4] == 1)
            {
                equipMoneyText[9].color = Color.yellow;
                equipMoneyText[9].text = DataManager.MultiLanguage(130);
            }
        }

        // Called at the end of every ItemInfoView, so PlayerData's UpDateState follows each
        // purchase, each equip and each shop activation.
        _pData.UpDateState();

    }

}
