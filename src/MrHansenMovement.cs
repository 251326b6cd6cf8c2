/*
 * Moves this character on a clock schedule set up in Start through the WorldTimeTriggers on the
 * object named Main Camera. At 7:00 it walks HansenWalksDog. At 8:22 it walks HansenLeavesHome
 * with a completion callback, so when that path ends onPathComplete attaches it to the object
 * tagged Bus and stops the walk cycle.
 */
using UnityEngine;
using System.Collections;

public class MrHansenMovement : MonoBehaviour {
    private Hashtable pathSettings;
    private float speed = 10.0f;
    private int onCompleteCount;
    
    void Awake() {
    }
    
	// Use this for initialization
	void Start () {
        pathSettings = new Hashtable();
        
        pathSettings.Add("speed", speed);
        pathSettings.Add("orienttopath", true);
        pathSettings.Add("easetype", iTween.EaseType.linear);
        

        iTween.MoveTo(this.gameObject, pathSettings);
        
        GameObject cameraMaster = GameObject.Find("Main Camera");
        WorldTimeTriggers worldTimeTriggers = (WorldTimeTriggers)cameraMaster.GetComponent(typeof(WorldTimeTriggers));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 0,
                                                     delegate() {
            Debug.Log("Hansen walks dog");
            pathSettings["path"] = iTweenPath.GetPath("HansenWalksDog");
            iTween.MoveTo(this.gameObject, pathSettings);
        }));

        worldTimeTriggers.addTrigger(new TimeTrigger(8, 22,
                                                     delegate() {
            pathSettings["path"] = iTweenPath.GetPath("HansenLeavesHome");
            // The callback entry is added only here, so the 7:00 path runs without one.
            // Hashtable.Add rejects a key that is already present.
            pathSettings.Add("oncomplete", "onPathComplete");
            iTween.MoveTo(this.gameObject, pathSettings);
        }));
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void onPathComplete() {
        GameObject bus = GameObject.FindGameObjectWithTag("Bus");
        this.transform.parent = bus.transform;
        this.transform.position = bus.transform.position;
        StopWalking();
    }

    private void offBus(string where) {
        // Only SmithHouse selects a new path; for any other value the table's current path is
        // reused.
        if (where == "SmithHouse") {
            Debug.Log("MrHansen at Smith's");
            pathSettings["path"] = iTweenPath.GetPath("HansenEntersSmith");
        }

        this.transform.parent = null;
        iTween.MoveTo(this.gameObject, pathSettings);
        StartWalking();
    }

    public void StartWalking() {
        this.transform.GetChild(0).gameObject.animation.PlayQueued("WalkCycleMale");
    }
    
    public void StopWalking() {
        this.transform.GetChild(0).gameObject.animation.Stop("WalkCycleMale");
    }
}
