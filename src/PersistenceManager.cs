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
		return LoadGrid("save?tag=mainWorlds", 8, 10);
	}

	// All false without a save, so the first visit of the world choice reveals world 1.
	public bool[] GetMainWorldsUnlock()
	{
		return LoadFlags("save?tag=worldsUnlock", 8);
	}

	public void SaveWorldsUnlock(bool[] worldsUnlock)
	{
		ES2.Save(worldsUnlock, "save?tag=worldsUnlock");
	}

	// Same rule as WorldChoiceMenuController.UnlockWorlds: no level of the main world left at 0.
	public bool IsBonusUnlocked(int mainWorld)
	{
		return NoLevelUnplayed(GetMainWorldsSave(), mainWorld);
	}

	public bool IsBonusNew(int bonus)
	{
		return IsBonusUnlocked(bonus / 2) && !LoadFlags("save?tag=bonusWorldsChecked", 16)[bonus];
	}

	// Records that the bonus world was started.
	public void CheckBonusWorld(int bonus)
	{
		bool[] bonusWorldsChecked = LoadFlags("save?tag=bonusWorldsChecked", 16);
		bonusWorldsChecked[bonus] = true;
		ES2.Save(bonusWorldsChecked, "save?tag=bonusWorldsChecked");
	}

	public bool IsBonusFinished(int bonus)
	{
		return NoLevelUnplayed(GetBonusWorldsSave(), bonus);
	}

	public int GetBonusLevelState(int bonus, int level)
	{
		return GetBonusWorldsSave()[bonus, level];
	}

	private int[,] GetBonusWorldsSave()
	{
		return LoadGrid("save?tag=bonusWorlds", 16, 5);
	}

	private static bool NoLevelUnplayed(int[,] save, int world)
	{
		for (int j = 0; j < save.GetLength(1); j++)
		{
			if (save[world, j] == 0)
			{
				return false;
			}
		}
		return true;
	}

	private static int[,] LoadGrid(string path, int worlds, int levels)
	{
		if (ES2.Exists(path))
		{
			return ES2.Load2DArray<int>(path);
		}
		return new int[worlds, levels];
	}

	private static bool[] LoadFlags(string path, int count)
	{
		if (ES2.Exists(path))
		{
			return ES2.LoadArray<bool>(path);
		}
		return new bool[count];
	}
}
