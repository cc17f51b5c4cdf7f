/*
 * Forwards calls to the world choice menu controller and to the Animator on the same object. It
 * sets or clears the Animator's Shine flag, and turns the controller's swipe selection mode on or
 * off.
 */
using UnityEngine;

public class WorldChoiceMenuEventsManager : MonoBehaviour
{
    public WorldChoiceMenuController worldChoiceMenuController;
    private Animator animator;

    // Use this for initialization
    void Start()
    {
        // Cached in Start, so ShowShine and HideShine need Start to have run.
        animator = GetComponent<Animator>();
    }

    public void ShowShine()
    {
        animator.SetBool("Shine", true);
    }

    public void HideShine()
    {
        animator.SetBool("Shine", false);
    }

    public void SetSelectionMode(int i)
    {
        // Only 1 enables selection mode; any other value, including 0, disables it.
        if (i == 1)
        {
            worldChoiceMenuController.IsInSelectionMode(true);
        }
        else
        {
            worldChoiceMenuController.IsInSelectionMode(false);
        }
    }
}
