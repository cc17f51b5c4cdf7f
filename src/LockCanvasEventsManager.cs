using UnityEngine;

/// <summary>
/// These methods are likely called from animation events on the lock bar animation.
/// </summary>
public class LockCanvasEventsManager : MonoBehaviour {

    public Animator menuAnimator;

    /// <summary>
    /// Son de la barre
    /// Utilise une méthode du singleton TitleMusicController
    /// </summary>
    public void PlaySound()
    {
        TitleMusicController.instance.PlayUnlockSE();
    }

    /// <summary>
    /// Une fois que l'animation de la barre finit, on débloque le canvas
    /// Et on tenvoie l'anim qui va faire apparaître le titre world et les boutons
    /// </summary>
    public void OnUnlocked()
    {
        // The menu becomes clickable only once the unlock animation has ended.
        menuAnimator.GetComponent<CanvasGroup>().interactable = true;
        menuAnimator.SetTrigger("Show LB");

        WorldChoiceMenuController.instance.ShowLevelButtons();
        TitleMusicController.instance.ReleaseVolume();
    }
}
