/*
 * Drives a bus around a loop of five named iTween paths and pauses at the end of each one. Start
 * builds one shared settings table whose oncomplete entry makes iTween call BusStop when a path
 * ends. BusStop marks the bus Stopped and opens the door. Update then counts the stopped time, and
 * StartPath closes the door and launches the next path with the same table.
 */
using UnityEngine;
using System.Collections;

public class BusMovement : MonoBehaviour {
    private Hashtable pathSettings;
    private float speed = 20.0f;
    public BusStates busState;

    private float stoppedTime = 0.0f;
    private float waitTime = 6.0f;

    private string[] paths;
    private int pathIndex = 0;

    // Use this for initialization
    void Start () {
        pathSettings = new Hashtable();
        
        paths = new string[] {"BusParkToSmith",
                              "BusSmithToWatson",
                              "BusWatsonToDoctor",
                              "BusDoctorToOffice",
                              "BusOfficeToPark"};
    
	    pathSettings.Add("path", iTweenPath.GetPath("BusParkToSmith"));
	    pathSettings.Add("speed", speed);
        pathSettings.Add("orienttopath", true);
        pathSettings.Add("easetype", iTween.EaseType.linear);
        pathSettings.Add("oncomplete", "BusStop");

        StartPath(paths[0]); 
        iTween.MoveTo(this.gameObject, pathSettings);

	}
	// Update is called once per frame
	void Update () {
        if (busState == BusStates.Stopped) {
            // stoppedTime grows by frame time, so the bus leaves on the first frame after more
            // than 6 seconds have passed, and the counter is then cleared for the next stop.
            if (stoppedTime > waitTime) {
                StartPath(paths[NextPathIndex()]);

                stoppedTime = 0.0f;
            } else {
                stoppedTime += Time.deltaTime;
            }
        }
	}

    /// <summary>
    /// The index advances before it is returned, so the first call after Start yields 1, and a step
    /// past the last index (4) wraps back to 0.
    /// </summary>
    public int NextPathIndex() {
        pathIndex++;

        if (pathIndex >= paths.Length) {
            pathIndex = 0;
        }

        return pathIndex;
    }

    public void StartPath(string path) {
        Debug.Log("Bus starting path: " + path);
        this.transform.GetChild(0).gameObject.animation.PlayQueued("DoorClose");

        busState = BusStates.Driving;
        // Only the path entry is replaced, so speed, orientation, linear easing and the BusStop
        // callback set in Start carry over to every leg.
        pathSettings["path"] = iTweenPath.GetPath(path);
        iTween.MoveTo(this.gameObject, pathSettings);
    }

    public void BusStop() {
        Debug.Log("Bus stopped");
        busState = BusStates.Stopped;

        this.transform.GetChild(0).gameObject.animation.PlayQueued("DoorOpen");
    }
}
