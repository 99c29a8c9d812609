/*
 * On Start, registers OnClick on the Button attached to the same object; each click builds a
 * NativeShare with a fixed title and store-page text and opens the share sheet.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonShare : MonoBehaviour 
{

	
    void Start() 
	{
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }

    //Button onClick Listener
    public void OnClick()
    {
        NativeShare share = new NativeShare();
        share.SetTitle ("Magic Fall");
        share.SetText("https://itunes.apple.com/us/app/magic-fall/id1447812103");
        share.Share();
    }
}
