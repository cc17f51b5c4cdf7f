using UnityEngine;

/// <summary>
/// A level's tutorial tip, on its GameplayManager object: shown once the pattern has been rung,
/// hidden for good by the action it asks for.
/// </summary>
public class InfobulleController : MonoBehaviour
{
	public enum Action
	{
		LaunchWave,
		MoveFugue,
		MoveObject
	}

	public GameObject infobulle;
	public Action action;

	bool done;

	void Awake()
	{
		infobulle.SetActive(false);
	}

	public void OnPatternShown()
	{
		if (!done)
		{
			infobulle.SetActive(true);
		}
	}

	public void OnWaveLaunched()
	{
		if (action == Action.LaunchWave)
		{
			Hide();
		}
	}

	public void OnFugueMoved()
	{
		if (action == Action.MoveFugue)
		{
			Hide();
		}
	}

	public void OnObjectMoved()
	{
		if (action == Action.MoveObject)
		{
			Hide();
		}
	}

	public void Hide()
	{
		done = true;
		infobulle.SetActive(false);
	}
}
