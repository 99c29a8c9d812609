/*
 * Each frame, slides an attached UI Image's x toward one of two positions and blends its color
 * toward one of two colors, chosen by a flag flipped on every enable and every Swtich call.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedPopUp : MonoBehaviour
{

    RectTransform bgPos;
    Image bgImage;
    [Header("Don't touch pls")]
    public float ClosetState;
    public float OpenedState;
    [Header("Background Color")]
    public Color OpenedColor;
    public Color ClosedColor;
    public float colorChangeSpeed;
    [Header("Opening Speed")]
    public float Speed;
    bool State;
    void Awake()
    {
        bgImage = GetComponent<Image>();
        bgPos = bgImage.rectTransform;
    }
    void OnEnable()
    {
        // State starts false, so the first enable opens the pop-up.
        Swtich();
    }
    public void Swtich()
    {
        State = !State;
    }
    void Update()
    {
        Vector3 pos = bgPos.anchoredPosition3D;
        Color bgC = bgImage.color;
        if (State)
        {
            pos.x = Mathf.MoveTowards(pos.x, OpenedState, Speed * Time.deltaTime);
            // Moves a fixed fraction of the remaining color gap per frame; 0.1 closes 10% each
            // time.
            bgC = Color.Lerp(bgC, OpenedColor, colorChangeSpeed);

        }
        else
        {
            pos.x = Mathf.MoveTowards(pos.x, ClosetState, Speed * Time.deltaTime);
            bgC = Color.Lerp(bgC, ClosedColor, colorChangeSpeed);
        }
        bgImage.color = bgC;
        bgPos.anchoredPosition = pos;
    }
}
