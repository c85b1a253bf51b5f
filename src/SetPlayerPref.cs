/*
 * Writes the default best score and Speed once, marked by the "SETPREF" key.
 */
using System;
using UnityEngine;

[Serializable]
public class SetPlayerPref : MonoBehaviour
{
	public bool setnull;
	
	public virtual void Start()
	{
		if (!PlayerPrefs.HasKey("SETPREF"))
		{
			PlayerPrefs.SetInt("SETPREF", 1);
			PlayerPrefs.SetInt("Score", 0);
			PlayerPrefs.SetFloat("Speed", 0.4f);
		}
	}
	
	public virtual void Main()
	{
	}
}
