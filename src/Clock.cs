/*
 * Whole-second timer display. SetTime picks the start value and the direction, StartTime and
 * StopTime gate Update, and Update steps the value by one per elapsed second, stopping a countdown
 * at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clock : MonoBehaviour {
	public Text Label;

	private bool countDown;
	private float currentTime;
	public float CurrentTime 
	{ 
		get { return currentTime; }
		set { 
			currentTime = value;
			// Values under 10 get a leading zero, so 7 shows as "07".
			Label.text = (currentTime < 10 ? "0" : string.Empty) + currentTime.ToString();
		} 
	}

	private float timeCount;
	private bool run;
	// Use this for initialization
	void Start () {
	}
	
	public void SetTime(float time = 0)
	{
		// Any nonzero start time counts down, and zero counts up.
		countDown = time != 0;
		CurrentTime = time;
	}

	public void StartTime ()
	{
		run = true;
		timeCount = Time.time;
	}
	
	public void StopTime ()
	{
		run = false;
	}

	// Update is called once per frame
	void Update () {
		if(run && Time.time - timeCount >= 1.0f)
		{
			timeCount = Time.time;
			if(countDown)
			{
				CurrentTime --;
				if(CurrentTime <= 0)
				{
					StopTime();
				}
			}
			else
			{
				CurrentTime ++;
			}
		}
	}
}
