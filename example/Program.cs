// Plays the Unity engine's part for the snake scripts, and no more: it builds the scene as the
// inspector would hold it, runs the player loop and takes typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one GameObject for each object the snake scripts are wired to; Run turns a typed command
/// into frames and Screen draws the state as text.
/// </summary>
public class Scene
{
	public GameObject controller = new GameObject("controller");
	
	public GameObject logic = new GameObject("logic");
	
	public GameObject startscreen = new GameObject("startscreen");
	
	public GameObject menubutton = new GameObject("menubutton");
	
	public GameObject menu = new GameObject("menu");
	
	public GameObject gameover = new GameObject("gameover");
	
	public GameObject score = new GameObject("score");
	
	public GameObject best = new GameObject("best");
	
	public Spielverlauf spielverlauf;
	
	public Logic Logic;
	
	private MonoBehaviour[] behaviours;
	
	/// <summary>
	/// Behaviours that have had Awake and Start; one whose object is inactive is skipped until the
	/// first frame its object is active.
	/// </summary>
	private List<MonoBehaviour> awake = new List<MonoBehaviour>();
	
	public Scene()
	{
		SetPlayerPref setPlayerPref = controller.AddComponent<SetPlayerPref>();
		spielverlauf = controller.AddComponent<Spielverlauf>();
		swipe swipe = controller.AddComponent<swipe>();
		Logic = logic.AddComponent<Logic>();
		behaviours = new MonoBehaviour[] { setPlayerPref, spielverlauf, swipe, Logic };
		Logic.play = true;
		Logic.tastatur = true;
		Logic.teil = new Sprite { name = "teil" };
		Logic.drop = new Sprite { name = "drop" };
		// Screen and the tests read the SpriteRenderer on each board cell and compare its sprite
		// with drop.
		Logic.teilbelegt = new GameObject("teilbelegt");
		Logic.teilbelegt.AddComponent<SpriteRenderer>().sprite = Logic.teil;
		Logic.line = new GameObject("line");
		Logic.scoregui = score.AddComponent<Text>();
		Logic.scoregui.text = "0";
		Logic.bestgui = best.AddComponent<Text>();
		Logic.gameover = gameover;
		Logic.collect = new AudioClip { name = "collect" };
		Logic.gameoversound = new AudioClip { name = "gameover" };
		spielverlauf.score = score;
		spielverlauf.best = best;
		spielverlauf.startscreen = startscreen;
		spielverlauf.menu = menu;
		spielverlauf.logic = logic;
		spielverlauf.menubutton = menubutton;
		spielverlauf.Logic = Logic;
		spielverlauf.button = new AudioClip { name = "button" };
		swipe.Logic = Logic;
		swipe.a = new AudioClip { name = "swipe" };
		// Only the controller and the start screen stay active, so Logic gets no Awake, Start or
		// Update until the logic object is shown again.
		foreach (GameObject hidden in new GameObject[] { logic, gameover, score, best, menubutton, menu })
		{
			hidden.SetActive(false);
		}
		Frame();
	}
	
	// One frame of 0.1 s: Awake and Start the first time, then Update, for each active behaviour.
	public void Frame()
	{
		// Frames, not wall time, set the pace: each adds a fixed 0.1 s, so ten frames make about
		// one second of Time.time.
		Time.deltaTime = 0.1f;
		Time.time += Time.deltaTime;
		foreach (MonoBehaviour behaviour in behaviours)
		{
			if (behaviour.gameObject.activeInHierarchy)
			{
				if (!awake.Contains(behaviour))
				{
					awake.Add(behaviour);
					Call(behaviour, "Awake");
					Call(behaviour, "Start");
				}
				Call(behaviour, "Update");
			}
		}
		// Keys and touches last exactly one frame; clearing them keeps the next frame from seeing
		// them again.
		Input.keysDown.Clear();
		Input.touches = new Touch[0];
	}
	
	private static void Call(MonoBehaviour behaviour, string method)
	{
		// GetMethod(string) finds only public methods, so a script's Awake, Start or Update runs
		// only if public; an absent one is skipped by the null check.
		behaviour.GetType().GetMethod(method)?.Invoke(behaviour, null);
	}
	
	/// <summary>
	/// A whole number runs that many frames, and zero or a negative number runs none; any other
	/// command is applied and then followed by one frame.
	/// </summary>
	public void Run(string line)
	{
		string[] words = line.Split(' ');
		int frames;
		KeyCode key;
		if (!int.TryParse(line, out frames))
		{
			frames = 1;
			GameObject panel = Button(line);
			if (panel != null)
			{
				if (panel.activeInHierarchy)
				{
					// The command is the name of a public Spielverlauf method, called as a button
					// click would be, before the frame that follows.
					typeof(Spielverlauf).GetMethod(line).Invoke(spielverlauf, null);
				}
				else
				{
					Console.WriteLine("not on screen: " + line);
				}
			}
			else if (line.Length == 1 && "wasd".Contains(line) && Enum.TryParse(line, true, out key))
			{
				// Only a single lowercase w, a, s or d gets here, since "wasd".Contains is
				// case-sensitive; the case-insensitive parse then maps "w" to KeyCode.W.
				Input.keysDown.Add(key);
			}
			else if (words.Length == 3 && words[0] == "swipe")
			{
				// A swipe spans two frames: a Began touch at the origin in this frame, then an
				// Ended touch at the given point in the loop's frame below; "swipe 60 10" ends at
				// (60, 10).
				Input.touches = new Touch[] { new Touch { phase = TouchPhase.Began, position = Vector2.zero } };
				Frame();
				Vector2 end = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Input.touches = new Touch[] { new Touch { phase = TouchPhase.Ended, position = end } };
			}
			else if (line != "")
			{
				Console.WriteLine("unknown: " + line);
			}
		}
		for (int i = 0; i < frames; i++)
		{
			Frame();
		}
	}
	
	// The panel that holds a menu button: it can be clicked only while that panel is on screen.
	private GameObject Button(string name)
	{
		switch (name)
		{
			case "Spielstart":
				return startscreen;
			case "menuopen":
				return menubutton;
			case "weiter":
			case "reload":
			case "close":
			case "seteasy":
			case "setmiddle":
			case "sethard":
				return menu;
		}
		return null;
	}
	
	/// <summary>
	/// The first line lists the visible panels, then a score line while the score is shown, then
	/// the 18 by 23 board, row 0 first: '.' inactive, 'o' drop, '#' otherwise.
	/// </summary>
	public string Screen()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject panel in new GameObject[] { startscreen, menubutton, menu, gameover })
		{
			if (panel.activeInHierarchy)
			{
				screen.Append(panel.name + " ");
			}
		}
		screen.AppendLine();
		if (score.activeInHierarchy)
		{
			screen.AppendLine("score " + Logic.scoregui.text + "  best " + Logic.bestgui.text);
		}
		for (int y = 0; awake.Contains(Logic) && y < 23; y++)
		{
			for (int x = 0; x < 18; x++)
			{
				GameObject cell = Logic.spielfeld[x, y];
				screen.Append(!cell.activeInHierarchy ? '.' : cell.GetComponent<SpriteRenderer>().sprite == Logic.drop ? 'o' : '#');
			}
			screen.AppendLine();
		}
		return screen.ToString();
	}
	
	public static void Main()
	{
		// Quit, from a menu button or at the end of input, ends the process through this handler.
		Application.quitting += () => Environment.Exit(0);
		Scene scene = new Scene();
		Console.Write(scene.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			scene.Run(line.Trim());
			Console.Write(scene.Screen());
		}
		Application.Quit();
	}
}
