/*
 * Singleton that forwards pause and resume calls to each registered IPausable, in registration
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseManager : MonoBehaviour
{
	List<IPausable> pausableItems;

	public static PauseManager instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;

		pausableItems = new List<IPausable> ();
	}

	public void PauseGame()
	{
		foreach (IPausable p in pausableItems)
		{
			p.OnPauseGame();
		}
	}

	public void ResumeGame()
	{
		foreach (IPausable p in pausableItems)
		{
			p.OnResumeGame();
		}
	}

	public void RegisterPausable(IPausable pausableItem)
	{
		// There is no duplicate check, so an item registered twice receives each call twice.
		pausableItems.Add(pausableItem);
	}

	public void UnregisterPausable(IPausable pausableItem)
	{
		pausableItems.Remove(pausableItem);
	}
}
