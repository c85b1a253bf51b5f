/*
 * Runs a snake game on an 18 by 23 grid of sprite cells that are built once in Awake and
 * afterwards only shown, hidden or given a new sprite. Update moves the snake one cell each time
 * the stored Speed interval passes. walk moves the head with wraparound and shifts the body. clean
 * then hides every cell and checks for self-collision, and drawsnake shows the snake and drop
 * again and handles eating. The best score is kept in PlayerPrefs under "Score".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Logic : MonoBehaviour
{
	/// <summary>
	/// Indexed [column, row]; row 0 is the top row at posy, and cells are 0.3 units apart, columns
	/// going right and rows going down.
	/// </summary>
	public GameObject[,] spielfeld = new GameObject[18, 23];
	
	public float posx = -5.407213f;
	
	public float posy = 4.802f;
	
	private float posxmoment;
	
	private float posymoment;
	
	public GameObject teilbelegt;
	
	public Sprite drop;
	
	public Sprite teil;
	
	public GameObject line;
	
	private GameObject clone;
	
	public string orientation = "H";
	
	public string lastorientation = "H";
	
	public float waitTime = 1f;
	
	public float elapsedWaitTime;
	
	private int dropposx;
	
	private int dropposy;
	
	/// <summary>
	/// Grid coordinates of the body with the head at index 0; it grows by one entry per drop eaten.
	/// </summary>
	public Vector2[] snake;
	
	/// <summary>
	/// Holds the previous positions during walk, so it is resized together with snake.
	/// </summary>
	public Vector2[] vector2arraysave;
	
	private int lenght;
	
	public bool tastatur;
	
	public int score;
	
	public Text scoregui;
	
	public Text bestgui;
	
	public bool play;
	
	public AudioClip collect;
	
	public GameObject gameover;
	
	public AudioClip gameoversound;
	
	public virtual void Awake()
	{
		snake = new Vector2[3];
		vector2arraysave = new Vector2[3];
		snake[0] = new Vector2(9f, 16f);
		snake[1] = new Vector2(9f, 17f);
		snake[2] = new Vector2(9f, 18f);
		orientation = "H";
		posymoment = posy;
		// posxmoment is still zero here, so this line sits 0.2 units above the top row.
		Instantiate(line, new Vector3(posxmoment, posymoment + 0.2f, 0f), transform.rotation);
		for (int i = 0; i <= 22; i++)
		{
			posxmoment = posx;
			for (int j = 0; j <= 17; j++)
			{
				// Cells start hidden and are named by column and row.
				clone = Instantiate(teilbelegt, new Vector3(posxmoment, posymoment, 0f), transform.rotation);
				spielfeld[j, i] = clone;
				clone.name = "Teil" + j + "/" + i;
				clone.SetActive(false);
				posxmoment += 0.3f;
			}
			posymoment -= 0.3f;
		}
		// After the loop posymoment is posy minus 6.9, so this line sits 0.2 units below the
		// bottom row at posy minus 6.6.
		Instantiate(line, new Vector3(posxmoment, posymoment + 0.1f, 0f), transform.rotation);
		setnewdrop();
		drawsnake();
		bestgui.text = PlayerPrefs.GetInt("Score").ToString();
	}
	
	/// <summary>
	/// Leaves play false, so the caller has to resume play. cleanall also puts the plain sprite
	/// back on the old drop cell before a new drop is placed.
	/// </summary>
	public virtual void newgame()
	{
		gameover.SetActive(false);
		play = false;
		cleanall();
		snake = new Vector2[3];
		vector2arraysave = new Vector2[3];
		snake[0] = new Vector2(9f, 16f);
		snake[1] = new Vector2(9f, 17f);
		snake[2] = new Vector2(9f, 18f);
		orientation = "H";
		lastorientation = "H";
		score = 0;
		scoregui.text = "0";
		setnewdrop();
		drawsnake();
	}
	
	public virtual void Update()
	{
		if (play)
		{
			inputhandler();
			elapsedWaitTime += Time.deltaTime;
			// With Speed 0.4 the snake moves once every 0.4 seconds; resetting to zero drops any
			// overshoot.
			if (elapsedWaitTime >= PlayerPrefs.GetFloat("Speed"))
			{
				walk();
				elapsedWaitTime = 0;
			}
		}
	}
	
	public virtual void walk()
	{
		for (int i = 0; i <= snake.Length - 1; i++)
		{
			vector2arraysave[i] = snake[i];
		}
		// Turns are judged against this, so two turns inside one step can't reverse the snake.
		lastorientation = orientation;
		if (orientation == "H")
		{
			snake[0].y--;
			// Moving past row 0 lands in row 22; the other branches wrap row 22 and columns 0 and
			// 17 the same way.
			if (snake[0].y == -1f)
			{
				snake[0].y = 22f;
			}
		}
		if (orientation == "D")
		{
			snake[0].y++;
			if (snake[0].y == 23f)
			{
				snake[0].y = 0f;
			}
		}
		if (orientation == "R")
		{
			snake[0].x++;
			if (snake[0].x == 18f)
			{
				snake[0].x = 0f;
			}
		}
		if (orientation == "L")
		{
			snake[0].x--;
			if (snake[0].x == -1f)
			{
				snake[0].x = 17f;
			}
		}
		// Each segment takes the old position of the one ahead, so the old tail cell is left
		// empty.
		for (int j = 1; j <= snake.Length - 1; j++)
		{
			snake[j] = vector2arraysave[j - 1];
		}
		clean();
	}
	
	public virtual void clean()
	{
		posymoment = posy;
		for (int i = 0; i <= 22; i++)
		{
			posxmoment = posx;
			for (int j = 0; j <= 17; j++)
			{
				clone = spielfeld[j, i];
				clone.SetActive(false);
				posxmoment += 0.3f;
			}
			posymoment -= 0.3f;
		}
		// A collision stops play, but the final position is still drawn.
		checkdead();
		drawsnake();
	}
	
	/// <summary>
	/// Unlike clean, this also resets every sprite and draws nothing.
	/// </summary>
	public virtual void cleanall()
	{
		posymoment = posy;
		for (int i = 0; i <= 22; i++)
		{
			posxmoment = posx;
			for (int j = 0; j <= 17; j++)
			{
				clone = spielfeld[j, i];
				clone.SetActive(false);
				clone.GetComponent<SpriteRenderer>().sprite = teil;
				posxmoment += 0.3f;
			}
			posymoment -= 0.3f;
		}
	}
	
	public virtual void drawsnake()
	{
		posymoment = posy;
		for (int i = 0; i <= 22; i++)
		{
			posxmoment = posx;
			for (int j = 0; j <= 17; j++)
			{
				clone = spielfeld[j, i];
				for (int k = 0; k <= snake.Length - 1; k++)
				{
					if (j == snake[k].x)
					{
						if (i == snake[k].y)
						{
							clone.SetActive(true);
						}
					}
				}
				if (dropposx == j)
				{
					if (dropposy == i)
					{
						clone.SetActive(true);
					}
				}
				// This runs for every cell but can match at most once per pass, because the new
				// drop is always placed off the snake, head included.
				if (snake[0].x == dropposx)
				{
					if (snake[0].y == dropposy)
					{
						AudioSource.PlayClipAtPoint(collect, transform.position, 1f);
						score += 25;
						if (score > PlayerPrefs.GetInt("Score"))
						{
							PlayerPrefs.SetInt("Score", score);
							bestgui.text = score.ToString();
						}
						spielfeld[dropposx, dropposy].GetComponent<SpriteRenderer>().sprite = teil;
						scoregui.text = score.ToString();
						// The new tail repeats the old tail; the next walk separates them, so the
						// snake then shows one cell longer.
						lenght = snake.Length + 1;
						Array.Resize(ref snake, lenght);
						Array.Resize(ref vector2arraysave, lenght);
						snake[lenght - 1] = snake[lenght - 2];
						// The new drop is shown in this pass only if its cell comes later in scan
						// order, otherwise on the next draw.
						setnewdrop();
					}
				}
				posxmoment += 0.3f;
			}
			posymoment -= 0.3f;
		}
	}
	
	public virtual void checkdead()
	{
		for (int i = 1; i <= snake.Length - 1; i++)
		{
			if (snake[0].x == snake[i].x)
			{
				if (snake[0].y == snake[i].y)
				{
					play = false;
					gameover.SetActive(true);
					AudioSource.PlayClipAtPoint(gameoversound, transform.position, 1f);
				}
			}
		}
	}
	
	public virtual void setnewdrop()
	{
		// Range with int bounds excludes the maximum, giving columns 0 to 17 and rows 0 to 22.
		dropposx = UnityEngine.Random.Range(0, 18);
		dropposy = UnityEngine.Random.Range(0, 23);
		// Retries recursively until a random cell is off the snake; with a nearly full grid this
		// can take many attempts.
		if (Array.IndexOf(snake, new Vector2(dropposx, dropposy)) != -1)
		{
			dropposx = -1;
			dropposy = -1;
			setnewdrop();
		}
		else
		{
			clone = spielfeld[dropposx, dropposy];
			clone.GetComponent<SpriteRenderer>().sprite = drop;
		}
	}
	
	public virtual void inputhandler()
	{
		if (tastatur)
		{
			if (Input.GetKeyDown(KeyCode.W))
			{
				// Each key is ignored when it would reverse the direction last walked.
				if (lastorientation != "D")
				{
					orientation = "H";
				}
			}
			if (Input.GetKeyDown(KeyCode.S))
			{
				if (lastorientation != "H")
				{
					orientation = "D";
				}
			}
			if (Input.GetKeyDown(KeyCode.D))
			{
				if (lastorientation != "L")
				{
					orientation = "R";
				}
			}
			if (Input.GetKeyDown(KeyCode.A))
			{
				if (lastorientation != "R")
				{
					orientation = "L";
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
