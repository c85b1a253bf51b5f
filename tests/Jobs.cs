/*
 * Each test deletes the saved prefs, captures console output and builds a new Scene, then drives
 * it with the commands Main takes and checks Logic's fields, the panels' visibility, the saved
 * prefs and the printed sound lines. Head, Drops and Eat read the snake and the board from Logic.
 * Time is counted in frames of 0.1 s, so at the default speed of 0.4 the snake steps on every
 * fourth frame, counting Spielstart's own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// One test a job of ../shared/jobs.md, run through the example's scene as a player runs it. The
// tests share the engine's static state, so they stay in this one class and run one after another.
public class Jobs
{
	private StringWriter output = new StringWriter();
	
	private Scene scene;
	
	public Jobs()
	{
		// Runs before the Scene is built, so its first frame finds no prefs file, as on a first
		// launch.
		File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		Console.SetOut(output);
		scene = new Scene();
	}
	
	private Vector2 Head()
	{
		return scene.Logic.snake[0];
	}
	
	/// <summary>
	/// Counts the cells showing the drop sprite; drop keeps the last one found, scanning x then y,
	/// or zero if there is none.
	/// </summary>
	private int Drops(out Vector2 drop)
	{
		int drops = 0;
		drop = Vector2.zero;
		for (int x = 0; x < 18; x++)
		{
			for (int y = 0; y < 23; y++)
			{
				if (scene.Logic.spielfeld[x, y].GetComponent<SpriteRenderer>().sprite == scene.Logic.drop)
				{
					drops++;
					drop = new Vector2(x, y);
				}
			}
		}
		return drops;
	}
	
	// Goes up to the drop's row, then right to it.
	private void Eat()
	{
		Vector2 drop;
		Drops(out drop);
		// 300 frames are 75 steps at 0.4 s, more than the 22 rows up plus 17 columns right that a
		// drop can be away, since the snake wraps at each edge.
		for (int i = 0; i < 300 && scene.Logic.score == 0; i++)
		{
			scene.Run(Head().y == drop.y && scene.Logic.orientation == "H" ? "d" : "");
		}
	}
	
	[Fact]
	public void FirstLaunchWritesDefaultsAndLaterLaunchesKeepThem()
	{
		Assert.Equal(0, PlayerPrefs.GetInt("Score"));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Speed"));
		PlayerPrefs.SetInt("Score", 100);
		PlayerPrefs.SetFloat("Speed", 0.2f);
		new Scene();
		Assert.Equal(100, PlayerPrefs.GetInt("Score"));
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("Speed"));
	}
	
	[Fact]
	public void SpielstartShowsBoardSnakeDropAndSavedBest()
	{
		PlayerPrefs.SetInt("Score", 75);
		scene.Run("Spielstart");
		Assert.False(scene.startscreen.activeInHierarchy);
		Assert.True(scene.score.activeInHierarchy && scene.best.activeInHierarchy && scene.menubutton.activeInHierarchy);
		Assert.Equal("75", scene.Logic.bestgui.text);
		Assert.Equal(new[] { new Vector2(9, 16), new Vector2(9, 17), new Vector2(9, 18) }, scene.Logic.snake[0..3]);
		Assert.True(scene.Logic.spielfeld[9, 16].activeInHierarchy && scene.Logic.spielfeld[9, 18].activeInHierarchy);
		Vector2 drop;
		Assert.Equal(1, Drops(out drop));
		Assert.Contains("sound: button", output.ToString());
	}
	
	[Fact]
	public void SnakeStepsEverySpeedSecondsAndWrapsAtTheEdge()
	{
		scene.Run("Spielstart");
		// Spielstart's frame and these two make three frames, 0.3 s, too few for a step; the empty
		// command's frame is the fourth and moves the head up to (9, 15).
		scene.Run("2");
		Assert.Equal(new Vector2(9, 16), Head());
		scene.Run("");
		Assert.Equal(new[] { new Vector2(9, 15), new Vector2(9, 16), new Vector2(9, 17) }, scene.Logic.snake[0..3]);
		// Calling walk directly moves the head one cell; leaving the 18 by 23 board puts it on the
		// opposite edge, and going up (H) lowers y.
		foreach ((string orientation, int x, int y, int toX, int toY) edge in new[] { ("H", 4, 0, 4, 22), ("D", 4, 22, 4, 0), ("R", 17, 4, 0, 4), ("L", 0, 4, 17, 4) })
		{
			scene.Logic.orientation = edge.orientation;
			scene.Logic.snake[0] = new Vector2(edge.x, edge.y);
			scene.Logic.walk();
			Assert.Equal(new Vector2(edge.toX, edge.toY), Head());
		}
	}
	
	[Fact]
	public void KeysTurnTheSnakeButNeverBackwards()
	{
		scene.Run("Spielstart");
		scene.Run("2");
		// Each entry is a key, the orientation it should leave and the head after that step; every
		// second key points back the way the snake walks and changes nothing, so "a" while going
		// right moves the head from (10, 16) to (11, 16).
		foreach ((string key, string orientation, int x, int y) turn in new[] { ("d", "R", 10, 16), ("a", "R", 11, 16), ("s", "D", 11, 17), ("w", "D", 11, 18), ("a", "L", 10, 18), ("d", "L", 9, 18), ("w", "H", 9, 17), ("s", "H", 9, 16) })
		{
			// The key's frame is a step's frame, so each turn is walked before the next key.
			scene.Run(turn.key);
			Assert.Equal(turn.orientation, scene.Logic.orientation);
			Assert.Equal(new Vector2(turn.x, turn.y), Head());
			// The key's frame and these three make four, so the next key again falls on a step's
			// frame.
			scene.Run("3");
		}
		// Two keys inside one step: the second is judged against the direction last walked.
		scene.Run("");
		scene.Run("a");
		scene.Run("s");
		Assert.Equal("L", scene.Logic.orientation);
	}
	
	[Fact]
	public void QuickLongSwipesTurnTheSnakeAlongTheLongerAxis()
	{
		scene.Run("Spielstart");
		// Each entry is a swipe end, starting at the origin, and the orientation it should leave:
		// the longer axis wins, 40 -40 goes to the vertical, positive y turns up, a swipe back
		// along the snake is ignored, and 50 long turns nothing where 60 does.
		foreach (string turn in new[] { "60 10 R", "-60 0 R", "40 -40 D", "0 60 D", "50 0 D", "-60 -10 L", "60 0 L", "10 60 H", "0 -60 H" })
		{
			scene.Run("swipe " + turn.Substring(0, turn.Length - 2));
			Assert.Equal(turn.Substring(turn.Length - 1), scene.Logic.orientation);
			// Each turn is walked before the next swipe.
			scene.Run("2");
		}
		// A slow swipe: the Ended touch comes six frames, 0.6 s, after the Began one, and the left
		// swipe leaves the snake going up.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		scene.Run("6");
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(-100, 0) } };
		scene.Frame();
		Assert.Equal("H", scene.Logic.orientation);
		// That frame was a step's; two swipes inside the next step.
		scene.Run("swipe -60 0");
		scene.Run("swipe 0 -60");
		Assert.Equal("L", scene.Logic.orientation);
		Assert.Contains("sound: swipe", output.ToString());
	}
	
	[Fact]
	public void EatingScoresGrowsAndPlacesANewDrop()
	{
		scene.Run("Spielstart");
		Eat();
		Assert.Equal(25, scene.Logic.score);
		Assert.Equal("25", scene.Logic.scoregui.text);
		Assert.Equal("25", scene.Logic.bestgui.text);
		Assert.Equal(25, PlayerPrefs.GetInt("Score"));
		Assert.Equal(4, scene.Logic.snake.Length);
		Vector2 drop;
		Assert.Equal(1, Drops(out drop));
		Assert.NotEqual(Head(), drop);
		Assert.Contains("sound: collect", output.ToString());
		// A snake that fills the board but for the drop, heading up into it: the new drop can only
		// go where its tail was.
		List<Vector2> parts = new List<Vector2> { new Vector2(drop.x, (drop.y + 1) % 23) };
		for (int i = 0; i < 18 * 23; i++)
		{
			Vector2 cell = new Vector2(i % 18, i / 18);
			if (!parts.Contains(cell) && !cell.Equals(drop))
			{
				parts.Add(cell);
			}
		}
		scene.Logic.snake = parts.ToArray();
		scene.Logic.vector2arraysave = parts.ToArray();
		scene.Logic.orientation = "H";
		// Eat stopped on the frame that stepped onto the first drop, so four frames bring the next
		// step.
		scene.Run("4");
		Assert.Equal(50, scene.Logic.score);
		Assert.Equal(1, Drops(out drop));
		Assert.Equal(parts[parts.Count - 1], drop);
	}
	
	[Fact]
	public void RunningIntoItselfEndsTheGame()
	{
		scene.Run("Spielstart");
		scene.Logic.orientation = "D";
		scene.Run("3");
		// The head starts at (9, 16) above its body at (9, 17), so going down, the step on the
		// fourth frame hits it.
		Assert.False(scene.Logic.play);
		Assert.True(scene.gameover.activeInHierarchy);
		Assert.Contains("sound: gameover", output.ToString());
		scene.Run("8");
		Assert.Equal(new Vector2(9, 17), Head());
	}
	
	[Fact]
	public void MenuPausesAndWeiterGoesOn()
	{
		scene.Run("Spielstart");
		scene.Run("menuopen");
		Assert.True(scene.menu.activeInHierarchy);
		scene.Run("8");
		Assert.Equal(new Vector2(9, 16), Head());
		scene.Run("weiter");
		Assert.False(scene.menu.activeInHierarchy);
		scene.Run("2");
		Assert.Equal(new Vector2(9, 15), Head());
	}
	
	[Fact]
	public void ReloadStartsANewGame()
	{
		scene.Run("Spielstart");
		Eat();
		// After Eat the snake goes up, or right if it turned; setting the opposite direction
		// directly skips the key check, so the next step runs into the body.
		scene.Logic.orientation = scene.Logic.orientation == "H" ? "D" : "L";
		scene.Run("4");
		Assert.True(scene.gameover.activeInHierarchy);
		scene.Run("menuopen");
		scene.Run("reload");
		Assert.False(scene.gameover.activeInHierarchy || scene.menu.activeInHierarchy);
		Assert.Equal(new[] { new Vector2(9, 16), new Vector2(9, 17), new Vector2(9, 18) }, scene.Logic.snake);
		Assert.Equal(0, scene.Logic.score);
		Assert.Equal("0", scene.Logic.scoregui.text);
		Vector2 drop;
		Assert.Equal(1, Drops(out drop));
		scene.Run("4");
		Assert.Equal(new Vector2(9, 15), Head());
	}
	
	[Fact]
	public void SethardSavesSpeedAndStepsEveryFifthOfASecond()
	{
		scene.Run("Spielstart");
		scene.Run("menuopen");
		scene.Run("sethard");
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("Speed"));
		Assert.Equal(new Vector2(9, 15), Head());
		scene.Run("2");
		Assert.Equal(new Vector2(9, 14), Head());
	}
	
	[Fact]
	public void CloseQuits()
	{
		bool quit = false;
		Action quitting = () => quit = true;
		Application.quitting += quitting;
		scene.Run("Spielstart");
		scene.Run("menuopen");
		scene.Run("close");
		// Removed before asserting, as the event is static and would keep the handler for later
		// tests; the tests never run Main, so no Exit handler is attached.
		Application.quitting -= quitting;
		Assert.True(quit);
	}
}
