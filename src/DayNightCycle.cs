/*
 * Tilts this object about X from the world clock. Start fetches WorldTimeTriggers from a
 * referenced object, and Update maps minutes since 06:00 onto degrees.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour {

    private static int MINUTES_PER_DAY = 60 * 24;

    private static Vector3 NORTH_VECTOR = new Vector3(0, 0, 1);

    public static int SUNRISE = 360;
    public float rotAngle;
    public GameObject worldTimeTriggersParent;
    private WorldTimeTriggers worldTimeTriggers;

	// Use this for initialization
	void Start () {
        worldTimeTriggers = (WorldTimeTriggers)worldTimeTriggersParent.GetComponent(typeof(WorldTimeTriggers));
	}
	
	// Update is called once per frame
	void Update () {

        // A full day spans 180 degrees, so noon (720) gives (720 - 360) / 1440 * 180 = 45. Times
        // before 360 give negative angles, and the % operator keeps them negative.
        rotAngle = (float)(worldTimeTriggers.getTimeInMinutes() - SUNRISE) / MINUTES_PER_DAY * 180.0f;
        rotAngle = rotAngle % 180.0f;

        this.transform.localEulerAngles = new Vector3(rotAngle, 0, 0);
	}

}
