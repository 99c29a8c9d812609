using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class DefaultText : MonoBehaviour
{
    /// <summary>
    /// DefaultString is taken from the Text the first time SetUp runs, so later calls always start
    /// from the original template.
    /// </summary>
    string DefaultString;
    Text t;
    string text;
	// Use this for initialization
	void Start () 
    {
		
	}

    void Awake()
    {

    }

    /// <summary>
    /// Changes a default text value.
    /// Example: Input text should be denoted in the inspector as '_text_'. 
    /// SetUp("cow") will change '_text_' to 'cow'. SetUp('pigs') will change 'cow' to 'pigs'
    /// </summary>
    public void SetUp(string value)
    {
        
        if(t== null)
        {
            t = GetComponent<Text>();
            DefaultString = t.text;
        }
        
        // If the placeholder is absent, the value is appended to the template.
        const string replacevar = "_text_";
        if (DefaultString.Contains(replacevar))
        {
            text = DefaultString.Replace(replacevar, value);
        }
        else
        {
            text = DefaultString + value;
        }
        UpdateText();
    }
    
    /// <summary>
    /// Updates the text of the UI text box.
    /// </summary>
    private void UpdateText()
    {
            // Only null when SetUp has never run.
            if (t != null)
            {
                t.text = text;
            }
    }
}
