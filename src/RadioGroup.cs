using UnityEngine;
using System.Collections.Generic;

public class RadioGroup : MonoBehaviour {

    private List<RadioButton> buttons;
    private int currentSelected;

    void Awake()
    {
        buttons = new List<RadioButton>();
    }
    
    //Ajoute un bouton à la liste des boutons
    //Si l'il est sélectionné on set l'index courant de la liste
    public void AddRadioButton(RadioButton button)
    {
        buttons.Add(button);
        if(button.isSelected)
        {
            currentSelected = button.index;
        }
    }

    /// <summary>
    /// Méthode dieu sapouh
    /// </summary>
    /// <param name="origin">Le bouton d'origine, celui que l'on a cliqué</param>
    public void OnButtonClick(RadioButton origin)
    {
        foreach(RadioButton r in buttons)
        {
            //Si le bouton d'origine, celui qu'on vient de cliquer
            if(r == origin)
            {
                r.SetSelection(true);
                currentSelected = r.index;
            }
            else
            {
                r.SetSelection(false);
            }
        }
    }

    /// <summary>
    /// Retourne l'index du bouton actuellement sélectionné
    /// </summary>
    /// <returns></returns>
    public int GetCurrentIndex()
    {
        // Returns 0 when no button started selected.
        return currentSelected;
    }

    /// <summary>
    /// Change le bouton sélectionné à distance
    /// Ne fonctionne que si les index dans l'inspecteur vont par 1, 2 3
    /// </summary>
    /// <param name="index">L'index du bouton à changer</param>
    public void SetCurrentIndex(int index)
    {
        foreach(RadioButton r in buttons)
		{
            if(r.index == index)
            {
                r.OnClick();
            }
        }
    }
}
