/*
 * Drives the end-of-level panel that counts normal wins toward a bonus level: for level indices of
 * 11 and up, each normal win lights one of BONUS_LEVEL dots, and the fourth win flags the next
 * level as a bonus. The progress, the count and the flag are static, so they survive scene
 * reloads. GameManager and GameCamera read isNextLevelBonus to build and frame the bonus level.
 * OnLevelEnd returns true when it has set up either a bonus start or a bonus result.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;



public class BonusLevelUI : MonoBehaviour
{

    public Image[] bonusDots;
    public Image[] bonusDotsBgs;
    public Image[] bonusPerfectEffect;

    /// <summary>
    /// Number of dots already earned toward the next bonus, from 0 up to BONUS_LEVEL before it
    /// wraps back to 0.
    /// </summary>
    private static int BonusLevelProgress = 0;
    public static int BonusLevelCount = 0;
    
  public static bool isNextLevelBonus;
  public const int BONUS_LEVEL = 4;

 
  public Image dotsBackGround;

  public Button playAgain;

  public Button Skip;


  public Text[] OnScreenLabels;
  public Text[] BonusLevelComlipe;

  public Image StartButton;
  public Text StartText;


  public Text BonusLabelText;

  [Header("Main Menu")]
  public GameObject skipButton;
  public GameObject ContinueButton;


  [ContextMenu("Debug")]
  public void Debug()
  {
    OnLevelEnd(12);
    BonusLevelProgress = 1;
  }

  public bool OnLevelEnd(int levelIndex)
  {
    bool isEnable = false;
    // Indices below 11 hide the panel and leave progress untouched.
    if (levelIndex < 11)
    {
      gameObject.SetActive(false);
      return false;
    }
    
    gameObject.SetActive(true);
   
    // The level just finished was a bonus, so this shows its result instead of adding a dot, then
    // clears the flag so the next level is a normal one.
    if (isNextLevelBonus)
    {
      if (BonusLevelCount < 2)
      {
       playAgain.gameObject.SetActive(true);
      }

      if (BonusLevelCount == 1)
      {
        Skip.gameObject.SetActive(true);
        
        var targetColor = new Color(1f, 1f, 1f, 0f);

        Skip.targetGraphic.color = targetColor;

        // Tweening from transparent to the same transparent colour acts as a two-second pause
        // before the skip button fades in over one second.
        Skip.targetGraphic.DOColor(targetColor, 2f).OnComplete(()=>Skip.targetGraphic.DOColor(Color.white, 1f));
        
        ContinueButton.gameObject.SetActive(false);
        skipButton.gameObject.SetActive(false);
        
       
      }

        foreach (var VARIABLE in BonusLevelComlipe)
        {
            VARIABLE.enabled = true;
        }

        for (int i = BonusLevelProgress; i < BONUS_LEVEL; i++)
        {
        bonusDots[i].enabled = false;
        }
        dotsBackGround.enabled = false;
        foreach (var VARIABLE in bonusDotsBgs)
        {
            VARIABLE.enabled = false;
        }
        
        
        BonusLabelText.enabled = false;

        isNextLevelBonus = false;
        isEnable = true;
    }
    else
    {
      BonusLevelProgress++;
    }
    


    Color targetColorDots = new Color(1f, 1f, 1f, 0f);
    for (int i = 0; i < BonusLevelProgress ; i++)
    {
      if (i != BonusLevelProgress - 1)
      {
        bonusDots[i].enabled = true;
      }
      else
      {
        bonusDots[i].enabled = true;
        bonusDots[i].transform.localScale = new Vector3(0f,0f,0f);
        bonusDots[i].color = targetColorDots;
        // The callbacks run after the loop has moved on, so they capture this copy rather than the
        // shared loop variable.
        int i1 = i;
        
        // The 0.75 s tween to the colour already set is a pause; after it, the newest dot scales
        // up, turns white, and its effect grows to 1.5 while fading in and out.
        bonusDots[i].DOColor(targetColorDots, 0.75f).onComplete += () =>
        {
            bonusDots[i1].transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
            
            bonusDots[i1].DOColor(Color.white, 0.3f).onComplete += () =>
            {
                bonusPerfectEffect[i1].enabled = true;
                bonusPerfectEffect[i1].transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.8f);
                bonusPerfectEffect[i1].DOColor(Color.white, 0.4f).onComplete += () =>
                {
                    Color t = Color.white;
                    t.a = 0;
                    bonusPerfectEffect[i1].DOColor(t, 0.4f);
                };
            };
        };
      }
    }

    for (int i = BonusLevelProgress; i < BONUS_LEVEL; i++)
    {
    bonusDots[i].enabled = false;
    }
    // Example: progress 3 plus this win makes 4, so all four dots show, the next level is flagged
    // as a bonus, and progress restarts at 0 with BonusLevelCount set to 1.
    if (BonusLevelProgress >= BONUS_LEVEL)
    {
      isNextLevelBonus = true;
      StartButton.gameObject.SetActive(true);
      ContinueButton.gameObject.SetActive(false);
      skipButton.gameObject.SetActive(false);
      StartText.enabled = true;

      BonusLevelProgress = 0;
      BonusLevelCount = 1;
      isEnable = true;
    }

    if (isNextLevelBonus || BonusLevelCount > 0)
    {
        foreach (Text text in OnScreenLabels)
        {
            text.text = "";
        }
    }

    // The checks above have already used the count; values of 2 or more wrap back to 0 here.
    if (BonusLevelCount >= 2) BonusLevelCount = 0;

    return isEnable;
  }


    public void OnSkipPressed()
    {
      BonusLevelCount = 0;
    }
    
    
    public void OnPlayBonusAgainPressed()
    {
      RewardedVideoManager.instance.RequestAd("Restart_bonuslevel");
    }

    public void SetnextLevelBonus()
    {
        isNextLevelBonus = true;
    }

}
