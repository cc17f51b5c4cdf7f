// The rules that the jobs rest on, related cases grouped in one test each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameplayItem.Type;

public class RuleTests : Game
{
	// GameplayManager: "(12)3" is a chord then a bell (rung together, three icons); a played pattern is wrong at the
	// bell that breaks it: a chord split, two bells at once outside the Chords rule (even for a chord), a wrong bell,
	// a bell too many; a bell too few is wrong once the wave is over.
	[Fact]
	public void PatternAndChecks()
	{
		var chord = new[] { (-1, 0, Cloche), (-3, 2, Cloche), (1, 0, Cloche) };
		var row = new[] { (-1, 0, Cloche), (0, 2, Cloche), (1, 0, Cloche) };
		(WorldManager.SpecialRules rule, string pattern, (int, int, GameplayItem.Type)[] bells, string outcome)[] cases =
		{
			(WorldManager.SpecialRules.Chords, "(12)3", row, "wrong at a bell"),
			(WorldManager.SpecialRules.None, "(12)3", chord, "wrong at a bell"),
			(WorldManager.SpecialRules.None, "213", row, "wrong at a bell"),
			(WorldManager.SpecialRules.None, "12", row, "wrong at a bell"),
			(WorldManager.SpecialRules.None, "1232", row, "wrong at the end"),
		};
		foreach (var c in cases)
		{
			OpenWorld(c.rule, Layout(c.pattern, c.bells), Layout("1", (0, 0, Cloche)));
			RingPattern(1, c.pattern.Count(char.IsDigit));
			if (c.rule == WorldManager.SpecialRules.Chords)
			{
				string[] rung = trace.Where(line => line.Contains("sound Cloche")).ToArray();
				Assert.Equal(new[] { "sound Cloche 1", "sound Cloche 2", "sound Cloche 3" }, Said("sound Cloche"));
				Assert.Equal(rung[0].Replace("Cloche 1", "Cloche 2"), rung[1]);
				Assert.NotEqual(rung[1].Replace("Cloche 2", "Cloche 3"), rung[2]);
				Assert.Equal(3, Find("Liste cloches").GetComponentsInChildren<Image>().Count(icon => icon.name.StartsWith("Bell icon")));
			}
			trace.Clear();
			Play("tap " + At(-3, 0), "wait 8");
			string error = trace.FirstOrDefault(line => line.EndsWith("sound level error"));
			string outcome = Traced("anim Modele trigger Victory") ? "won" : error == null ? "none"
				: trace.Take(trace.IndexOf(error)).Last(line => line.Contains("sound Cloche")).Split(']')[0] == error.Split(']')[0]
				? "wrong at a bell" : "wrong at the end";
			Assert.True(c.outcome == outcome, c.rule + " " + c.pattern + ": " + outcome);
		}
	}

	// WorldManager.SaveCurrentLevel: a skip never overwrites a success, a skip is saved as 1 and a success over it
	// as 2; main worlds and levels count from 1 in the save (world 1 level 1 is cell [0, 0]); with no world chosen
	// ("CurrentWorld" 0, a world loaded directly) nothing is saved and the conclusion shows no token.
	[Fact]
	public void LevelSaves()
	{
		int[,] save = new int[8, 10];
		save[0, 0] = 2;
		save[0, 1] = 1;
		ES2.Save(save, "save?tag=mainWorlds");
		Open("rives", 1, 1);
		RingPattern(1, 3);
		Play("send WorldManager SkipCurrentLevel", "wait 7");
		Assert.False(Traced("save save?tag=mainWorlds"));
		RingPattern(2, 4);
		Play("tap " + At(-3, 0), "wait 12");
		save[0, 1] = 2;
		Assert.Equal(save, ES2.Load2DArray<int>("save?tag=mainWorlds"));

		Open("rives", 0, 10);
		RingPattern(10, 4);
		Play("send WorldManager SkipCurrentLevel", "wait 10");
		Assert.True(Traced("anim Conclusion trigger Start"));
		Assert.False(Find("Jeton 10").activeSelf);
		Assert.Equal(save, ES2.Load2DArray<int>("save?tag=mainWorlds"));
	}

	// WorldChoiceMenuController: world n + 1 unlocks once world n has no unplayed level (skipped ones count); of the
	// worlds earned at once the highest is revealed and saved; a locked world shows the lock and no buttons; level
	// buttons: the first unplayed one selected, later ones disabled, the first selected when none is left; a world earned
	// past the menu's last scene is not revealed.
	[Fact]
	public void WorldUnlockAndLevelButtons()
	{
		int[,] save = new int[8, 10];
		for (int j = 0; j < 10; j++)
		{
			save[0, j] = j == 3 ? 1 : 2;
			save[1, j] = 1;
		}
		save[2, 0] = 2;
		ES2.Save(save, "save?tag=mainWorlds");
		ES2.Save(new[] { true, false, false, false, false, false, false, false }, "save?tag=worldsUnlock");
		Play("load titre", "tap 500 400", "send Camera GotoChoicePosition", "wait 2.1");
		Assert.Equal("World 3", Get<Text>("WorldIndex").text);
		Assert.Equal(new[] { true, false, true, false }, ES2.LoadArray<bool>("save?tag=worldsUnlock").Take(4));
		Play("send Lock OnUnlocked", "wait 0.1", "send WorldChoice SetSelectionMode 1");
		bool[] Enabled() => Enumerable.Range(1, 4).Select(i => Get<Button>("Level" + i).interactable).ToArray();
		Assert.Equal(new[] { true, true, false, false }, Enabled());
		Assert.Equal(Find("Level2").transform.position, Find("Highlight").transform.position);

		Play("send WorldChoice SelectNextWorld", "wait 0.1");
		Assert.EndsWith("anim Lock bool Show=true", trace.Last(line => line.Contains("anim Lock")));
		Assert.False(Find("StartButton").activeSelf || Find("LevelButtons").activeSelf);
		Play("send WorldChoice SelectPreviousWorld", "send WorldChoice SelectPreviousWorld", "send WorldChoice SelectPreviousWorld", "wait 0.1");
		Assert.EndsWith("anim Lock bool Show=false", trace.Last(line => line.Contains("anim Lock")));
		Assert.Equal("World 1", Get<Text>("WorldIndex").text);
		Assert.Equal(new[] { true, true, true, true }, Enabled());
		Assert.Equal(Find("Level1").transform.position, Find("Highlight").transform.position);

		ES2.Save(new[] { true, true, false, false, false, false, false, false }, "save?tag=worldsUnlock");
		Host.SceneLoader = name =>
		{
			Scenes.Build(name);
			WorldChoiceMenuController menu = Get<WorldChoiceMenuController>("WorldChoice");
			menu.sceneNames = menu.sceneNames.Take(3).ToArray();
			menu.worldsImages = menu.worldsImages.Take(3).ToArray();
		};
		Play("load titre", "tap 500 400", "send Camera GotoChoicePosition", "wait 2.1");
		Assert.Equal(new[] { true, true, false }, ES2.LoadArray<bool>("save?tag=worldsUnlock").Take(3));
	}

	// PersistenceManager, as the bonus menu shows it: a main world's two bonus worlds unlock once it has no unplayed
	// level; new until started (the menu shows it on unlocked ones); finished once none of their levels is unplayed
	// (skipped ones count); their level states.
	[Fact]
	public void BonusStates()
	{
		int[,] main = new int[8, 10];
		int[,] bonus = new int[16, 5];
		for (int j = 0; j < 10; j++)
			main[0, j] = j == 9 ? 1 : 2;
		main[1, 0] = 2;
		bonus[0, 0] = 2;
		bonus[0, 1] = 1;
		for (int j = 0; j < 5; j++)
			bonus[1, j] = 1;
		ES2.Save(main, "save?tag=mainWorlds");
		ES2.Save(bonus, "save?tag=bonusWorlds");
		bool[] seen = new bool[16];
		seen[0] = true;
		ES2.Save(seen, "save?tag=bonusWorldsChecked");
		Play("load titre", "tap 500 400", "send Camera GotoBonusPosition", "wait 2.1");
		string States(int b) => string.Join(" ", new[] { "Lock", "New", "Check" }.Where(part => Find("Bonus" + b + part).activeSelf));
		Assert.Equal(new[] { "", "New Check", "Lock", "Lock" }, Enumerable.Range(1, 4).Select(States));

		Play("send Bonus1 OnClick", "wait 0.5");
		BonusLevelButtonsController levels = Get<BonusLevelButtonsController>("BonusLevels");
		Assert.Equal(new[] { levels.levelSpriteDone, levels.levelSpriteSkipped, levels.levelSpriteNext, levels.levelSpriteEmpty },
			Enumerable.Range(1, 4).Select(i => Get<Image>("BonusLevel" + i).sprite));
		Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(1, 4).Select(i => Get<Button>("BonusLevel" + i).interactable));
		Play("send Bonus3 OnClick", "send Bonus2 OnClick", "send BonusMenu StartWorld", "wait 1.5");
		Play("load titre", "tap 500 400", "send Camera GotoBonusPosition", "wait 2.1");
		Assert.Equal("Check", States(2));
	}

	// Pathfinder on a TerrainGrid (rows from high z to low z, columns x; '.' floor, '#' occupied, ' ' none, S start,
	// G goal): the path goes round occupied cells, takes a diagonal only where both side cells exist (occupied or
	// not), and an unreachable goal gives no path but the reachable cell nearest to it.
	[Fact]
	public void PathsOnTheGrid()
	{
		Assert.Contains(Route(". . . . .", ". . # . .", "S . # . G", ". . # . .", ". . . . ."), c => c == (2, 0) || c == (2, 4));
		Assert.Equal(3, Route(". . .", "S # G", ". . .").Count);
		Assert.Equal(new[] { (0, 0), (1, 0), (1, 1) }, Route("  G", "S ."));
		Assert.Equal(new[] { (0, 1), (1, 1), (2, 1) }, Route(". . . # .", "S . . # G", ". . . # ."));
	}

	// The cells of the path from S to G, checked step by step; to the nearest reachable cell when G is out of reach.
	static List<(int, int)> Route(params string[] rows)
	{
		GameObject level = new GameObject("grid");
		Dictionary<(int, int), char> map = new Dictionary<(int, int), char>();
		for (int r = 0; r < rows.Length; r++)
			for (int x = 0; 2 * x < rows[r].Length; x++)
				if (rows[r][2 * x] != ' ')
				{
					map[(x, rows.Length - 1 - r)] = rows[r][2 * x];
					GameObject tile = new GameObject("Sol") { tag = "Sol" };
					tile.transform.parent = level.transform;
					tile.transform.position = new Vector3(x, 0f, rows.Length - 1 - r);
				}
		TerrainGrid grid = new TerrainGrid(level.transform);
		foreach (var cell in map.Where(c => c.Value == '#'))
			grid.SetCell(level, cell.Key.Item1, cell.Key.Item2);
		(int, int) start = map.First(c => c.Value == 'S').Key, goal = map.First(c => c.Value == 'G').Key;
		Pathfinder pathfinder = new Pathfinder();
		pathfinder.SetTerrainGrid(grid);
		Path path = pathfinder.ComputePath(grid.GetCell(start.Item1, start.Item2), grid.GetCell(goal.Item1, goal.Item2), out TerrainCell nearest);
		if (nearest != null)
		{
			Assert.Equal("", path.ToString());
			goal = ((int)nearest.position.x, (int)nearest.position.z);
			path = pathfinder.ComputePath(grid.GetCell(start.Item1, start.Item2), nearest, out nearest);
		}
		List<(int, int)> cells = new List<(int, int)> { start };
		for (MovableItem.Direction d; (d = path.PopNextDirection()) != MovableItem.Direction.none;)
		{
			string name = d.ToString();
			(int x, int z) from = cells.Last();
			int dx = name.StartsWith("up") ? 1 : name.StartsWith("down") ? -1 : 0, dz = name.EndsWith("left") ? 1 : name.EndsWith("right") ? -1 : 0;
			(int, int) to = (from.x + dx, from.z + dz);
			Assert.True(map.ContainsKey(to) && map[to] != '#', "off the floor or occupied: " + to);
			Assert.True(dx == 0 || dz == 0 || map.ContainsKey((from.x + dx, from.z)) && map.ContainsKey((from.x, from.z + dz)), "diagonal without sides at " + to);
			cells.Add(to);
		}
		Assert.Equal(goal, cells.Last());
		return cells;
	}

	// WaveController and WaveCollisionDetector: an outward wave counts each bell its outer ring meets (not an
	// unfrozen reflector), the reflector turns it inward and each bell its inner ring leaves counts back down, ringing
	// again (bells are numbered among bells, a reflector listed before them); under the Exterior rule the wave starts
	// outside, all items counted, and counts down inward. Each is won.
	[Fact]
	public void WaveRuns()
	{
		Assert.Equal(new[] { "0 out", "1 out", "2 out" }, Run(WorldManager.SpecialRules.None, Layout("12", (-1, 0, Cloche), (1, 0, Cloche))));
		Assert.Equal(new[] { "0 out", "1 out", "1 in", "0 in" }, Run(WorldManager.SpecialRules.None, Layout("11", (1, 0, Reflecteur), (-1, 0, Cloche))));
		Assert.Equal(new[] { "0 out", "2 in", "1 in", "0 in" }, Run(WorldManager.SpecialRules.Exterior, Layout("21", (-1, 0, Cloche), (1, 0, Cloche))));
	}

	// Fugue's wave through a level: its count of items passed and its direction, as they change; the level is won.
	List<string> Run(WorldManager.SpecialRules rule, WorldScenes.LevelLayout layout)
	{
		OpenWorld(rule, layout, Layout("1", (0, 0, Cloche)));
		RingPattern(1, 2);
		WaveController wave = Get<WaveController>("Niveau 1/Fugue/Onde");
		List<string> states = new List<string>();
		Play("tap " + At(-3, 0));
		for (int i = 0; i < 300 && !Traced("trigger Victory"); i++)
		{
			string state = wave.GetItemPassed() + (wave.GetWaveDirection() ? " out" : " in");
			if (states.LastOrDefault() != state)
				states.Add(state);
			Play("wait 0.0167");
		}
		Assert.True(Traced("trigger Victory"));
		return states;
	}

	// CircleRenderer: the ring's points go round the whole circle at the wave's radius in even steps, the last closing
	// on the first.
	[Fact]
	public void RingRoundTheCircle()
	{
		Open("rives", 1, 1);
		RingPattern(1, 3);
		Play("tap " + At(-3, 0), "wait 1");
		float radius = Get<CircleRenderer>("Niveau 1/Fugue/Onde/Cercle").diameter;
		List<Vector3> points = Get<LineRenderer>("Niveau 1/Fugue/Onde/Cercle").positions;
		Assert.True(radius > 0.5f);
		Assert.Equal(100, points.Count);
		Assert.All(points, p => Assert.Equal(radius, new Vector2(p.x, p.z).magnitude, 3));
		Assert.Equal(points[0], points[99]);
		float[] angles = points.Select(p => Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg).ToArray();
		float turn = 0f;
		for (int i = 1; i < 100; i++)
		{
			float step = ((angles[i] - angles[i - 1]) % 360f + 540f) % 360f - 180f;
			Assert.Equal(360f / 99, step, 2);
			turn += step;
		}
		Assert.Equal(360f, turn, 1);
	}
}
