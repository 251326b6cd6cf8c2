using UnityEngine;
using System.Collections;

public class WorldTimeTriggers : MonoBehaviour {
	/// <summary>
	/// Real seconds per in-game minute: a 1440-minute day takes 1.44 × 1440 = 2073.6 s, about 34.5
	/// real minutes.
	/// </summary>
	public static float REALWORLD_SECONDS_TO_INGAME_MINUTES = 1.44f;
	
	public int hours = 7;
	public int minutes = 00;

	private float timeRemainder; 
	
	// Other scripts add triggers from their own Start, which may run before this one's, so the
	// list exists from the start.
	private ArrayList triggers = new ArrayList();

	private CameraFollow cameraFollow;

	// Use this for initialization
	void Start () 
	{
		cameraFollow = this.GetComponent(typeof(CameraFollow)) as CameraFollow;
	}
	
	// Update is called once per frame
	void Update () 
	{
		addTime(Time.deltaTime);
		checkTriggers();
	}
	
	//Get the follow script
	public CameraFollow getFollowScript()
	{
		return cameraFollow;
	}
	
	public int getTimeInMinutes()
	{
		return hours*60 + minutes;
	}
	
	public int getHours()
	{
		return hours;
	}
	
	public int getMinutes()
	{
		return minutes;
	}
	
	public void addTrigger(TimeTrigger t)
	{
		triggers.Add (t);
	}
	
	private void checkTriggers()
	{
		foreach(TimeTrigger trigger in triggers)
		{
			trigger.checkTrigger(hours, minutes);
		}
	}
	
	private void addTime(float timeDelta)
	{
		timeRemainder += timeDelta;
		int mins = (int)(timeRemainder / REALWORLD_SECONDS_TO_INGAME_MINUTES);
		
		minutes += mins;
		timeRemainder -= mins * REALWORLD_SECONDS_TO_INGAME_MINUTES;
		
		// At most one hour is carried per call, and hours never wraps after 23.
		if(minutes >= 60)
		{
			hours ++;
			minutes -= 60;
		}
	}
}
