using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tokens of a main world's conclusion: one per level of play, showing whether the level was
/// done, skipped or not played.
/// </summary>
public class ConclusionTokensManager : MonoBehaviour
{
	/// <summary>
	/// One token per level of play of the world, in level order.
	/// </summary>
	public Image[] tokens;

	public Sprite tokenDone;
	public Sprite tokenSkipped;
	public Sprite tokenNotPlayed;

	/// <summary>
	/// World n is row n - 1 of the save; a cell is 0 unplayed, 1 skipped, 2 succeeded. World 0 (no
	/// world chosen) has no row, as in WorldManager.SaveCurrentLevel: no token is shown.
	/// </summary>
	public void SetTokens(int[,] mainWorldsSave, int world)
	{
		if (world < 1)
		{
			return;
		}

		for (int i = 0; i < tokens.Length; i++)
		{
			int state = mainWorldsSave[world - 1, i];

			if (state == 2)
			{
				tokens[i].sprite = tokenDone;
			}
			else if (state == 1)
			{
				tokens[i].sprite = tokenSkipped;
			}
			else
			{
				tokens[i].sprite = tokenNotPlayed;
			}

			tokens[i].gameObject.SetActive(true);
		}
	}
}
