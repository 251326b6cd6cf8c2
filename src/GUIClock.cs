/*
 * Draws a centred 200 by 50 box at the top of the screen that shows the world clock as HH:MM.
 * Start takes WorldTimeTriggers from the same object. OnGUI overwrites hours and minutes from it
 * on every GUI pass, so values set through setTime or addTime last only until the next draw.
 */
using UnityEngine;

public class GUIClock : MonoBehaviour {

    public Texture background;
    public Texture texHours;
    public Texture texMinutes;
    
    private int hours;
    private int minutes;

    private WorldTimeTriggers worldTimeTriggers;

    // Use this for initialization
    void Start () {
        worldTimeTriggers = (WorldTimeTriggers)this.gameObject.GetComponent(typeof(WorldTimeTriggers));
    }
	

	public void setTime(int hours, int minutes) {
        this.hours = hours;
        this.minutes = minutes;
	}

    /// <summary>
    /// Example: 10:50 plus 1 h 20 m gives a total of 70 minutes, so minutes becomes 10 with a carry
    /// of 1, and the hours become (11 + 1) % 24 = 12.
    /// </summary>
    public void addTime(int hours, int minutes) {
        // add the minutes, carry over the hours
        int total = this.minutes + minutes;
        this.minutes = total % 60;
        this.hours += total / 60;
        
        // rollover for hours (24 hour day)
        this.hours = (this.hours + hours) % 24;
    }

    void OnGUI() {

        int x = (Screen.width / 2) - 100;
        

        GUI.BeginGroup(new Rect(x, 0, 200, 50));
        GUI.backgroundColor = Color.clear;
        GUI.color = Color.white;

        GUIStyle style = new GUIStyle(GUI.skin.textField);
        style.alignment = TextAnchor.MiddleCenter;
       

         hours = worldTimeTriggers.getHours();
         minutes = worldTimeTriggers.getMinutes();

        // D2 pads each value to two digits, so 7 and 5 show as 07:05.
        GUI.TextField(new Rect(0, 0, 200, 50), hours.ToString("D2")+":"+ minutes.ToString("D2"), style);
        GUI.EndGroup();
    }
}
