/*
 * Drives the start screen and the pause menu and sets difficulty, all by toggling objects and the
 * Logic play flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Spielverlauf : MonoBehaviour
{
	public GameObject score;
	
	public GameObject best;
	
	public GameObject startscreen;
	
	public GameObject menu;
	
	public GameObject logic;
	
	public GameObject menubutton;
	
	public Logic Logic;
	
	public AudioClip button;
	
	public virtual void Spielstart()
	{
		buttonsound();
		startscreen.SetActive(false);
		score.SetActive(true);
		best.SetActive(true);
		menubutton.SetActive(true);
		logic.SetActive(true);
	}
	
	public virtual void menuopen()
	{
		buttonsound();
		menu.SetActive(true);
		Logic.play = false;
	}
	
	public virtual void weiter()
	{
		buttonsound();
		menu.SetActive(false);
		Logic.play = true;
	}
	
	/// <summary>
	/// Starts a fresh game and then resumes it through weiter, since newgame leaves play false.
	/// </summary>
	public virtual void reload()
	{
		buttonsound();
		Logic.newgame();
		weiter();
	}
	
	public virtual void close()
	{
		buttonsound();
		Application.Quit();
	}
	
	/// <summary>
	/// Speed is seconds per step, so lower values move faster; each setting restarts the game.
	/// </summary>
	public virtual void seteasy()
	{
		PlayerPrefs.SetFloat("Speed", 0.4f);
		reload();
	}
	
	public virtual void setmiddle()
	{
		PlayerPrefs.SetFloat("Speed", 0.3f);
		reload();
	}
	
	public virtual void sethard()
	{
		PlayerPrefs.SetFloat("Speed", 0.2f);
		reload();
	}
	
	public virtual void buttonsound()
	{
		AudioSource.PlayClipAtPoint(button, transform.position, 1f);
	}
	
	public virtual void Main()
	{
	}
}
