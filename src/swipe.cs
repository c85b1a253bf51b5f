/*
 * Turns touch swipes into snake turns. A touch that begins records its start time and position.
 * When it ends, it counts as a swipe only if it lasted under 0.5 seconds and moved more than 50
 * units. The larger axis picks the direction.
 */
using System;
using UnityEngine;

[Serializable]
public class swipe : MonoBehaviour
{
	private float fingerStartTime;
	
	private Vector2 fingerStartPos;
	
	private bool isSwipe;
	
	private float minSwipeDist;
	
	private float maxSwipeTime;
	
	public Logic Logic;
	
	public AudioClip a;
	
	public swipe()
	{
		fingerStartPos = Vector2.zero;
		minSwipeDist = 50f;
		maxSwipeTime = 0.5f;
	}
	
	public virtual void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch[] array = Input.touches;
			int i = 0;
			int length = array.Length;
			while (i < length)
			{
				TouchPhase tp = array[i].phase;
				if (tp == TouchPhase.Began)
				{
					isSwipe = true;
					fingerStartTime = Time.time;
					fingerStartPos = array[i].position;
				}
				else if (tp == TouchPhase.Canceled)
				{
					isSwipe = false;
				}
				else if (tp == TouchPhase.Ended)
				{
					float swipeTime = Time.time - fingerStartTime;
					float swipeDist = (array[i].position - fingerStartPos).magnitude;
					// Example: a move of (80, -30) within 0.3 seconds has a length of about 85,
					// and since |80| > |30| it turns right.
					if (isSwipe && swipeTime < maxSwipeTime && swipeDist > minSwipeDist)
					{
						Vector2 vector = array[i].position - fingerStartPos;
						Vector2 direction;
						if (Mathf.Abs(vector.x) > Mathf.Abs(vector.y))
						{
							direction = Vector2.right * Mathf.Sign(vector.x);
						}
						else
						{
							direction = Vector2.up * Mathf.Sign(vector.y);
						}
						if (direction.x != 0f)
						{
							if (direction.x > 0f)
							{
								// As with the keys, a turn that would reverse the last step is
								// ignored, but the sound still plays.
								if (Logic.lastorientation != "L")
								{
									Logic.orientation = "R";
								}
								AudioSource.PlayClipAtPoint(a, transform.position, 1f);
							}
							else
							{
								if (Logic.lastorientation != "R")
								{
									Logic.orientation = "L";
								}
								AudioSource.PlayClipAtPoint(a, transform.position, 1f);
							}
						}
						// Only one of direction.x and direction.y is nonzero, so at most one turn is
						// applied per touch.
						if (direction.y != 0f)
						{
							if (direction.y > 0f)
							{
								if (Logic.lastorientation != "D")
								{
									// An upward swipe sets "H", the same direction as the W key.
									Logic.orientation = "H";
								}
								AudioSource.PlayClipAtPoint(a, transform.position, 1f);
							}
							else
							{
								if (Logic.lastorientation != "H")
								{
									Logic.orientation = "D";
								}
								AudioSource.PlayClipAtPoint(a, transform.position, 1f);
							}
						}
					}
				}
				i++;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
