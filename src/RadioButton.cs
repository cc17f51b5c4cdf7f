/*
 * Draws a radio button as an on or off sprite plus a text color. Selection is handled by the
 * RadioGroup, which reads isSelected and index when the button registers.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadioButton : MonoBehaviour {

    [Header("Radio options")]
    public RadioGroup radioGroup;
    public bool isSelected;
    public int index;

    [Header("Button graphics")]
    public Sprite onSprite;
    public Sprite offSprite;
    public Text buttonText;
    public Color onColor;
    public Color offColor;

    private Image buttonSprite;

    void Awake()
    {
        buttonSprite = GetComponent<Image>();
        // Awake runs before any Start, so buttonSprite exists before the group can call
        // SetSelection.
        SetSelection(isSelected);
    }

	// Use this for initialization
	void Start () {
        radioGroup.AddRadioButton(this);
	}

    public void OnClick()
    {
        radioGroup.OnButtonClick(this);
    }

    /// <summary>
    /// Only the visuals change here; the isSelected field keeps its inspector value.
    /// </summary>
    public void SetSelection (bool b)
    { 
        if(b)
        {
            buttonSprite.sprite = onSprite;
            buttonText.color = onColor;
        }
        else
        {
            buttonSprite.sprite = offSprite;
            buttonText.color = offColor;
        }
    }
}
