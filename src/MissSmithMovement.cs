/*
 * Moves this character on a schedule driven by the world clock. Start builds one iTween settings
 * table, starts the walk animation, and registers three triggers on the WorldTimeTriggers of the
 * object named Main Camera. At 7:00 it walks MissSmithLeavesHome, at 7:15 onPathComplete attaches
 * it to the object tagged Bus, and at 7:34 it is detached and sent along MisterSmithEntersOffice.
 * Each step rewrites only the path entry of the shared table.
 */
using UnityEngine;
using System.Collections;

public class MissSmithMovement : MonoBehaviour {
    private Hashtable pathSettings;
    private float speed = 10.0f;
    
    void Awake() {
    }
    
	// Use this for initialization
	void Start () {
        pathSettings = new Hashtable();
        
        pathSettings.Add("speed", speed);
        pathSettings.Add("orienttopath", true);
        pathSettings.Add("easetype", iTween.EaseType.linear);
        

        iTween.MoveTo(this.gameObject, pathSettings);
        StartWalking();
        
        GameObject cameraMaster = GameObject.Find("Main Camera");
        WorldTimeTriggers worldTimeTriggers = (WorldTimeTriggers)cameraMaster.GetComponent(typeof(WorldTimeTriggers));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 0,
                                                     delegate() {
            Debug.Log("Miss Smith goes on the bus!");
            pathSettings["path"] = iTweenPath.GetPath("MissSmithLeavesHome");
            iTween.MoveTo(this.gameObject, pathSettings);
        }));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 15,
                                                     delegate() {
            this.onPathComplete();
        }));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 34,
                                                     delegate() {
            Debug.Log("Smith enters the office!");
            // Unparenting first keeps the bus transform from carrying the character while the new
            // path runs.
            this.transform.parent = null;
            pathSettings["path"] = iTweenPath.GetPath("MisterSmithEntersOffice");
            iTween.MoveTo(this.gameObject, pathSettings);
        }));
        
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void onPathComplete() {
        GameObject bus = GameObject.FindGameObjectWithTag("Bus");
        // Parenting to the bus makes the character move with it, and the position snap places it
        // at the bus origin.
        this.transform.parent = bus.transform;
        this.transform.position = bus.transform.position;
        StopWalking();
    }

    /// <summary>
    /// Only the string "something" swaps in a new path; any other value replays whatever path the
    /// table last held.
    /// </summary>
    private void offBus(string where) {
        if (where == "something") {
            Debug.Log("Miss Smith something something");
            pathSettings["path"] = iTweenPath.GetPath("MisterSmithEntersOffice");
        }
        this.transform.parent = null;
        iTween.MoveTo(this.gameObject, pathSettings);
        StartWalking();
    }

    public void StartWalking() {
        this.transform.GetChild(0).gameObject.animation.PlayQueued("WalkCycleFemale");
    }
    
    public void StopWalking() {
        this.transform.GetChild(0).gameObject.animation.Stop("WalkCycleFemale");
    }
}
