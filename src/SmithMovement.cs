/*
 * Schedules this character's day and the camera's target through the WorldTimeTriggers and
 * GUIChoiceRequest components on the object named Main Camera. At 7:05 it walks LeaveHome and the
 * camera follows it. At 7:14 it boards the bus, and at 7:24 the player is asked whether to follow
 * another character. At 7:54 it leaves the bus and loops the office path at reduced speed, and at
 * 14:30 the loop stops and it boards again. All steps share one settings table, so each trigger
 * changes only the entries it needs and inherits the rest.
 */
using UnityEngine;
using System.Collections;

public class SmithMovement : MonoBehaviour {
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
        // With StopWalking as the completion callback, the walk cycle halts when a path such as
        // LeaveHome ends.
        pathSettings.Add("oncomplete", "StopWalking");

        iTween.MoveTo(this.gameObject, pathSettings);
        // The character starts idle; its walk cycle begins at 7:05.
        StopWalking();
        
        GameObject cameraMaster = GameObject.Find("Main Camera");
        WorldTimeTriggers worldTimeTriggers = (WorldTimeTriggers)cameraMaster.GetComponent(typeof(WorldTimeTriggers));
        // Both components come from the same camera object and are captured by the delegates
        // below.
        GUIChoiceRequest choiceRequest = (GUIChoiceRequest)cameraMaster.GetComponent(typeof(GUIChoiceRequest));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 5, 
                                                     delegate() {
                                                        Debug.Log("Smith goes on the bus!");
                                                        pathSettings["path"] = iTweenPath.GetPath("LeaveHome");

                                                        // This sets target on the component returned by
                                                        // getFollowScript, so the camera switches to the
                                                        // named placeholder object.
                                                        worldTimeTriggers.getFollowScript().target = GameObject.Find("MisterSmith placeholder");
                                                        iTween.MoveTo(this.gameObject, pathSettings);
                                                        StartWalking();
                                                     }));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 24,
                                                     delegate() {
                                                        ArrayList responses = new ArrayList();
                                                        responses.Add("Yes");
                                                        responses.Add("No");
                                                        
                                                        // Choices are numbered from 1, so Yes is 1 and No is
                                                        // 2, matching the number keys the request accepts.
                                                        choiceRequest.QueryForUserInput("Do you want to follow Doc Watson?",
                                                                                       responses,
                                                                                       delegate(int i) {
                                                            Debug.Log("Answer " + i);
                                                            // Only 1 switches the camera; 2 keeps it on
                                                            // Smith.
                                                            if (i == 1) {
                                                                Debug.Log("Changing to DocWatson");
                                                                worldTimeTriggers.getFollowScript().target = GameObject.Find ("DocWatson placeholder");
                                                            }
                                                        });
                                                     }));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 14,
                                                     delegate() {
                                                        onPathComplete();
                                                        // The yaw of 180 is relative to the parent, because
                                                        // onPathComplete has just parented the character to
                                                        // the bus.
                                                        this.transform.localEulerAngles = new Vector3(0, 180, 0);
                                                     }));

        worldTimeTriggers.addTrigger(new TimeTrigger(7, 54,
                                                     delegate() {
                                                        Debug.Log("Smith enters the office!");
                                                        this.transform.parent = null;
                                                        pathSettings["path"] = iTweenPath.GetPath("MisterSmithEntersOffice");
                                                        // The office path loops until the 14:30 trigger
                                                        // stops it, and speed 5 is half the 10 used for the
                                                        // other paths.
                                                        pathSettings["looptype"] = iTween.LoopType.loop;
                                                        pathSettings["speed"] = 5.0f;

                                                        StartWalking();
                                                        iTween.MoveTo(this.gameObject, pathSettings);
                                                     }));

        worldTimeTriggers.addTrigger(new TimeTrigger(14, 30, 
                                                     delegate() {
                                                        Debug.Log("Smith entered bus again");
                                                        // This restores the speed and loop entries changed
                                                        // at 7:54, so later MoveTo calls with this table run
                                                        // once at normal speed. iTween.Stop ends the running
                                                        // office loop before the character boards.
                                                        pathSettings["speed"] = speed;
                                                        this.transform.parent = null;
                                                        pathSettings["looptype"] = iTween.LoopType.none;
                                                        iTween.Stop(this.gameObject);
                                                        onPathComplete();
                                                     }));
    }
	// Update is called once per frame
	void Update () {
	}

    private void onPathComplete() {
        // The lookup takes an object tagged Bus, and the character snaps to its origin. At 14:30
        // this follows an unparent, so the parent is set again here.
        GameObject bus = GameObject.FindGameObjectWithTag("Bus");

        this.transform.parent = bus.transform;
        this.transform.position = bus.transform.position;
        StopWalking();
    }

    public void StartWalking() {
        this.transform.GetChild(0).gameObject.animation.PlayQueued("WalkCycleMale");
    }
    
    public void StopWalking() {
        this.transform.GetChild(0).gameObject.animation.Stop("WalkCycleMale");
    }
}
