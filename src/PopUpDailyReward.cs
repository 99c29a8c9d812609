/*
 * Drives the daily reward pop-up. Init paints the seven day slots from the reward manager's
 * current day and taken flag. TakeReward either flies gem images into the main gem and credits the
 * player's collector per gem, or previews a random skin and opens a box animation. When the box
 * opens, the skin is granted, or turned into gems if it is already owned. Each sequence ends
 * through OnAnimationDone, which AddCloseEvent can wire to close the parent pop-ups.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopUpDailyReward : MonoBehaviour
{
    public PopUps parent;
    /// <summary>
    /// Indexed by currentDay; a positive entry gives gems, and any other value gives a skin.
    /// </summary>
    public int[] rewards;
    public int currentDay;
    public Player player;

    public Button RewardButton;
    public Text[] Collected;
    public Image[] GemsPos;
    public Image[] GemsInDay;
    public Image[] currentDaysArrows;
    public Text[] DayLabel;
    public Image SkinPopUp;
    public RawImage SkinIcon;
    public Text SkinName;
    private Color _cacheColor;
    public Camera skinPreview;
    public Transform IngameBallPos;
    public Texture2D pixel;
    public RenderTexture RenderTexture;
    /// <summary>
    /// Pooled gem images reused by both gem animations; SpawnGems needs at least as many as the
    /// day's gem count.
    /// </summary>
    public Image[] gems;
    public Image mainGem;
    public Color AlphaColor = new Color(1, 1, 1, .3f);
    public UnityEvent OnAnimationDone = new UnityEvent();

    [Header("PopUpParts")]
    public Image[] BoxParts;
    public Sprite BoxTopParts;
    public Sprite BoxBottomParts;
    public Button getButton;
    /// <summary>
    /// Set in TakeReward and read later in OnPopUpPressed, so the skin branch must run before the
    /// box opens.
    /// </summary>
    private int _skinToGive;
    bool isPopUpOpened;

    /// <summary>
    /// Stores the background color so later fades can reach its transparent version, then redraws
    /// the day slots.
    /// </summary>
    public void Init(Color c)
    {
        skinPreview.backgroundColor = c;
        _cacheColor = c;
        SkinPopUp.color = c;

        Init(DailyRewardManager.GetCurrentDay());
    }
    public void OnClosePressed()
    {
    }

    public void AddCloseEvent()
    {
        // The second listener clears all runtime listeners, these two included, after the first
        // completion, so each AddCloseEvent call closes the pop-ups once.
        OnAnimationDone.AddListener(parent.ClosePopUps);
        OnAnimationDone.AddListener(RemoveCloseEvent);
    }

    public void RemoveCloseEvent()
    {
        OnAnimationDone.RemoveAllListeners();
    }
    public void ReInit()
    {
        Init(DailyRewardManager.GetCurrentDay());
    }

    //INIT MENU
    public void Init(int day)
    {
        currentDay = day;
        isPopUpOpened = false;
        bool isTaken = DailyRewardManager.IsRewardTaken();

        // Days before the current one are shown collected and faded; e.g. day 2 fades slots 0 and
        // 1.
        for (int i = 0; i < day; i++)
        {
            Collected[i].enabled = true;
            DayLabel[i].color = AlphaColor;
            GemsInDay[i].color = AlphaColor;
        }

        // Only the current day's arrow shows, and only while its reward is untaken; the loop
        // expects seven arrows.
        for (int i = 0; i < 7; i++)
        {
            if (i == day)
            {
                if (!isTaken)
                {
                    currentDaysArrows[i].enabled = true;
                }
                else
                {
                    currentDaysArrows[i].enabled = false;
                }
            }
            else
            {
                currentDaysArrows[i].enabled = false;
            }

        }
        if (!isTaken)
        {
            DayLabel[day].color = Color.white;
            GemsInDay[day].color = Color.white;
            Collected[day].enabled = false;
        }
        else
        {
            Collected[day].enabled = true;
            DayLabel[day].color = AlphaColor;
            GemsInDay[day].color = AlphaColor;
        }

        for (int i = day + 1; i < DayLabel.Length; i++)
        {
            DayLabel[i].color = Color.white;
            GemsInDay[i].color = Color.white;
            Collected[i].enabled = false;
        }
        if (!isTaken)
        {
            // Overrides the white set above so the claimable day's label stands out in black.
            DayLabel[day].color = Color.black;
        }
        RewardButton.interactable = !isTaken;


    }


    public void OnPopUpPressed()
    {
        // Ends up holding the last box part's shake; all shakes last one second, so its completion
        // starts the reward stage.
        Tweener someTween = null;
        for(int i = 0; i < BoxParts.Length;i++)
        {
            Image box = BoxParts[i];
            int index = i;
            Tweener shake = box.transform.DOShakePosition(1, Vector3.one * 15, 10, 90, false, false);
            shake.onComplete += () =>
             {
                 // Parts after the first three scatter in any direction by up to 560 units and
                 // fade over three seconds; parts 0 to 2 fly mostly vertically (part 0 up, part 1
                 // down, part 2 either way), and parts 0 and 1 also swap to the top and bottom
                 // sprites.
                 if (index > 2)
                 {
                     box.transform.DOMove(transform.position + new Vector3(560, 560, 560) * Random.Range(-1f, 1f), 1);
                     box.transform.DOLocalRotate(transform.localRotation.eulerAngles + new Vector3(0, 0, 260) * Random.Range(-1f, 1f), 1);
                     box.DOColor(Color.clear, 3);
                 }
                 else
                 {
                     float _power = 0;
                     if (index == 0)
                     {
                         _power = Random.Range(0f, 1);
                         box.sprite = BoxTopParts;
                     }
                     if (index == 1)
                     {
                         _power = Random.Range(-1f, 0);
                         box.sprite = BoxBottomParts;

                     }
                     if (index == 2)
                     {
                         _power = Random.Range(-1f, 1f);
                     }
                     box.transform.DOMove(transform.position + new Vector3(0, 560, 0) * _power, 1);
                     box.transform.DOLocalRotate(transform.localRotation.eulerAngles + new Vector3(0, 0, 90) * Random.Range(-1f, 1f), 1);
                     box.DOColor(Color.clear, 1.5f);
                 }
             };
            someTween = shake;
        }
        if(someTween!=null)
        someTween.onComplete += () =>
        {
            // An unowned skin is granted and its preview fades in; the pop-up then shrinks toward
            // a lower half-screen offset before OnAnimationDone fires.
            if (!ShopManager.instance.IsSkinBuyed(_skinToGive))
            {
                ShopManager.instance.SetSkinBuy(_skinToGive);
                SkinIcon.DOColor(Color.white, 1).onComplete += () =>
                {
                    Color cFalse = _cacheColor;
                    cFalse.a = 0;
                    SkinPopUp.DOColor(cFalse, .3f);
                    SkinIcon.DOColor(cFalse, .3f);
                    SkinPopUp.transform.DOScale(new Vector3(0, 0, 1), 1.2f);
                    SkinPopUp.rectTransform.DOAnchorPos(new Vector2(Screen.width / 2f, -Screen.height / 2f), 1.2f).onComplete += () =>
                    {
                        OnAnimationDone.Invoke();
                    };
                };
            }
            else
            {
                // An owned skin becomes gems: the icon is blanked with the pixel texture and
                // everything fades to the transparent background color.
                SkinIcon.texture = pixel;
                SkinIcon.color = _cacheColor;
                Color cFalse = _cacheColor;
                cFalse.a = 0;
                SkinPopUp.DOColor(cFalse, 1);
                SkinName.DOColor(cFalse, 1);
                SkinIcon.DOColor(cFalse, .1f);
                SkinPopUp.rectTransform.DOScale(new Vector3(0, 0, 0), 1.5f);

                float _gemIndex = 0;
                // Each gem starts at the centre and jumps to a random screen point. It then waits
                // gemIndex/12 seconds (e.g. 0.25 s for the fourth gem), flies into the main gem
                // and credits 10.
                foreach (Image gem in gems)
                {
                    gem.rectTransform.anchoredPosition = new Vector2(0, 0);
                    gem.transform.localScale = new Vector3(2, 2, 2);
                    gem.enabled = true;
                    float dirX = Random.Range(-Screen.width / 2f, Screen.width / 2f);
                    float dirY = Random.Range(-Screen.height / 2f, Screen.height / 2f);

                    Tween move = gem.rectTransform.DOAnchorPos(new Vector2(dirX, dirY), .3f);
                    float gemIndex = _gemIndex;

                    TweenCallback onMoveEnd = () =>
                    {
                        gem.DOColor(Color.white, gemIndex / 12).onComplete
                        += () =>
                        {
                            Tween moveToMain = gem.rectTransform.DOMove(mainGem.transform.position, .15f);
                            gem.rectTransform.DOScale(new Vector3(.9f, .9f, 1), .15f);
                            moveToMain.onComplete += () =>
                            {
                                gem.enabled = false;
                                player.Collector.Collect(10, false);
                                // Only the last gem in the array raises OnAnimationDone; later
                                // gems wait longer, so it lands last.
                                if (gem == gems[gems.Length - 1])
                                {
                                    OnAnimationDone.Invoke();
                                }
                            };
                        };

                    };
                    move.onComplete += onMoveEnd;
                    _gemIndex++;
                }
            }
            isPopUpOpened = false;
        };
    }

    /// <summary>
    /// Marks the reward as taken first, so the Init calls below redraw the current day as
    /// collected.
    /// </summary>
    public void TakeReward()
    {
        DailyRewardManager.TakeReward();
        Debug.Log(currentDay);
        if (rewards[currentDay] > 0)
        {
            // Gems start at the current day's slot; e.g. day 3 spawns 4 gems worth 10 each.
            SpawnGems(GetGemsByDay(), GemsPos[currentDay].transform.position, GetMoneyPerGem());
            Init(_cacheColor);
        }
        else
        {
            _skinToGive = Random.Range(0, 9);


            // Clears any earlier preview model before spawning the new skin under the preview
            // anchor at a quarter of its scale.
            for (int i = 0; i < IngameBallPos.childCount; i++)
            {
                Destroy(IngameBallPos.GetChild(i).gameObject);
            }
            GameObject g = Instantiate(SkinManager.instance.PlayerSkins[_skinToGive]);
            g.transform.SetParent(IngameBallPos);
            g.transform.localScale /= 4;
            g.transform.localPosition = Vector3.zero;
            SkinName.text = ShopManager.instance.GetName(_skinToGive);
            SkinName.color = Color.white;
            SkinIcon.texture = RenderTexture;
            SkinIcon.color = new Color(1, 1, 1, 0);
            SkinPopUp.gameObject.SetActive(true);
            SkinPopUp.transform.localScale = new Vector3(0, 0, 0);

            SkinPopUp.rectTransform.anchoredPosition = new Vector2(92, -92);
            // Pops the preview to 0.3, settles it at 0.25, then starts the box-opening sequence by
            // itself.
            SkinPopUp.transform.DOScale(new Vector3(.3f, .3f, 1), .3f).onComplete += () =>
            {
                SkinPopUp.transform.DOScale(new Vector3(.25f, .25f, 1), .1f).onComplete += OnPopUpPressed;
            };
            SkinPopUp.rectTransform.DOAnchorPos(new Vector2(0,0),.3f);

            Init(_cacheColor);
            isPopUpOpened = true;
            Object.FindObjectOfType<LevelColors>().PrevewCamera.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Days 0 to 4 give 1, 1, 2, 4 and 8 gems; any other day gives none.
    /// </summary>
    private int GetGemsByDay()
    {
        switch (currentDay)
        {
            case 0: return 1;
            case 1: return 1;
            case 2: return 2;
            case 3: return 4;
            case 4: return 8;
            default: return 0;
        }
    }
    /// <summary>
    /// Day 0 pays 5 per gem, days 1 to 4 pay 10, and any other day pays 0.
    /// </summary>
    private int GetMoneyPerGem()
    {
        switch (currentDay)
        {
            case 0: return 5;
            case 1: return 10;
            case 2: return 10;
            case 3: return 10;
            case 4: return 10;
            default: return 0;
        }
    }
    /// <summary>
    /// Gem i is shown after an i/8-second fade. Its x then reaches three quarters of the main gem's
    /// x in half a second and the rest in another half, while y takes one second; on arrival it
    /// credits moneyToAdd. Gem count - 1 raises OnAnimationDone, so with count 0 it never fires.
    /// </summary>
    private void SpawnGems(int count, Vector3 pos, int moneyToAdd = 10)
    {
        for (int i = 0; i < count; i++)
        {
            Image gem = gems[i];
            gem.rectTransform.position = pos;
            gem.transform.localScale = new Vector3(1, 1, 1);
            int index = i;
            gem.DOColor(Color.white, i / 8f).onComplete += () =>
            {
                gem.enabled = true;
                gem.rectTransform.DOMoveX(mainGem.transform.position.x - mainGem.transform.position.x/4, .5f).onComplete += () =>
                  {
                      gem.rectTransform.DOMoveX(mainGem.transform.position.x, .5f);
                  };
                gem.rectTransform.DOMoveY(mainGem.transform.position.y,1).onComplete += () =>
                    {
                        gem.enabled = false;
                        player.Collector.Collect(moneyToAdd, true);
                        if (index == count - 1)
                        {
                            OnAnimationDone.Invoke();
                        }
                    };
            };
        }
    }

}
