using UnityEngine;

/// <summary>
/// The save as the menus read it, in the ES2 file "save": mainWorlds (8 x 10), worldsUnlock,
/// bonusWorlds (16 x 5) and bonusWorldsChecked. A level cell is 0 unplayed, 1 skipped, 2 succeeded.
/// Bonus worlds go by pairs: bonus b belongs to main world b / 2 (save index, 0 is "rives").
/// </summary>
public class PersistenceManager : MonoBehaviour
{
	public static PersistenceManager instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;
	}

	public int[,] GetMainWorldsSave()
	{
		if (ES2.Exists("save?tag=mainWorlds"))
		{
			return ES2.Load2DArray<int>("save?tag=mainWorlds");
		}
		return new int[8, 10];
	}

	// All false without a save, so the first visit of the world choice reveals world 1.
	public bool[] GetMainWorldsUnlock()
	{
		if (ES2.Exists("save?tag=worldsUnlock"))
		{
			return ES2.LoadArray<bool>("save?tag=worldsUnlock");
		}
		return new bool[8];
	}

	public void SaveWorldsUnlock(bool[] worldsUnlock)
	{
		ES2.Save(worldsUnlock, "save?tag=worldsUnlock");
	}

	// Same rule as WorldChoiceMenuController.UnlockWorlds: no level of the main world left at 0.
	public bool IsBonusUnlocked(int mainWorld)
	{
		int[,] mainWorldsSave = GetMainWorldsSave();
		for (int j = 0; j < mainWorldsSave.GetLength(1); j++)
		{
			if (mainWorldsSave[mainWorld, j] == 0)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsBonusNew(int bonus)
	{
		return IsBonusUnlocked(bonus / 2) && !GetBonusWorldsChecked()[bonus];
	}

	// Records that the bonus world was started.
	public void CheckBonusWorld(int bonus)
	{
		bool[] bonusWorldsChecked = GetBonusWorldsChecked();
		bonusWorldsChecked[bonus] = true;
		ES2.Save(bonusWorldsChecked, "save?tag=bonusWorldsChecked");
	}

	public bool IsBonusFinished(int bonus)
	{
		int[,] bonusWorldsSave = GetBonusWorldsSave();
		for (int j = 0; j < bonusWorldsSave.GetLength(1); j++)
		{
			if (bonusWorldsSave[bonus, j] == 0)
			{
				return false;
			}
		}
		return true;
	}

	public int GetBonusLevelState(int bonus, int level)
	{
		return GetBonusWorldsSave()[bonus, level];
	}

	private int[,] GetBonusWorldsSave()
	{
		if (ES2.Exists("save?tag=bonusWorlds"))
		{
			return ES2.Load2DArray<int>("save?tag=bonusWorlds");
		}
		return new int[16, 5];
	}

	private bool[] GetBonusWorldsChecked()
	{
		if (ES2.Exists("save?tag=bonusWorldsChecked"))
		{
			return ES2.LoadArray<bool>("save?tag=bonusWorldsChecked");
		}
		return new bool[16];
	}
}
