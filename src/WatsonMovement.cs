/*
 * Moves this character along named iTween paths at in-game times. Start builds one shared
 * Hashtable of move settings and registers four time triggers with the WorldTimeTriggers component
 * on the Main Camera object. Each trigger swaps the "path" entry and starts a move. Paths that
 * also set "oncomplete" end in onPathComplete, which parents the character to the Bus-tagged
 * object and stops the walk animation; offBus detaches it and resumes walking.
 */
using System;
using UnityEngine;
using System.Collections;

public class WatsonMovement : MonoBehaviour {
	// Use this for initialization
	void Awake () 
	{
	}
	
	void Start () 
	{
		pathSettings = new Hashtable();
		// Speed is copied into the settings once, so later changes to the speed field do not
		// affect moves.
		pathSettings.Add ("speed", speed);
		pathSettings.Add ("orienttopath", true);
		pathSettings.Add("easetype", iTween.EaseType.linear);
		
		GameObject theMainCamera = GameObject.Find("Main Camera");
		var worldTime = (WorldTimeTriggers)theMainCamera.GetComponent(typeof(WorldTimeTriggers));
		
		worldTime.addTrigger(new TimeTrigger(7,1,delegate(){
			pathSettings["path"] = iTweenPath.GetPath("DocWatsonJog");					
			iTween.MoveTo(this.gameObject, pathSettings);
		}));
		
		worldTime.addTrigger(new TimeTrigger(8,24,delegate(){
			pathSettings["path"] = iTweenPath.GetPath("DocWatsonLeavesHome");
			// Hashtable.Add throws on a duplicate key, so the 8:28 trigger must remove this key
			// before the 8:40 trigger adds it again.
			pathSettings.Add ("oncomplete", "onPathComplete");
			iTween.MoveTo(this.gameObject, pathSettings);
			
		}));
		
		worldTime.addTrigger(new TimeTrigger(8,28,delegate(){
			pathSettings["path"] = iTweenPath.GetPath("DocWatsonAtWork");
			// Detaches from the bus joined in onPathComplete, so the character no longer rides
			// along with it.
			this.transform.parent = null;
			pathSettings.Remove("oncomplete");
			iTween.MoveTo(this.gameObject, pathSettings);
		}));
		
		worldTime.addTrigger(new TimeTrigger(8,40,delegate(){
			//Leave work			
			Debug.Log ("Leaves doctors office");
			pathSettings["path"] = iTweenPath.GetPath("DocWatsonLeavesWork");			
			pathSettings.Add ("oncomplete", "onPathComplete");
			iTween.MoveTo(this.gameObject, pathSettings);
		}));
		
	}
	
	void Update () 
	{
	}
	
	private Hashtable pathSettings;
	
	//iTween methods
	//OnComplete: attach to the bus
	private void onPathComplete()
	{
		GameObject busReference = GameObject.FindGameObjectWithTag("Bus");
		
		this.transform.parent = busReference.transform;
		this.transform.position = busReference.transform.position;
		
		StopWalking ();
	}
	
	//When leaving the bus the character walks on along the current path.
	private void offBus(String where)
	{
		if(where == "pub")
		{
			Debug.Log ("Smith at the office");
			pathSettings["path"] = iTweenPath.GetPath("DocWatsonAtPub");
		}

		this.transform.parent = null;
		iTween.MoveTo(this.gameObject, pathSettings);
		StartWalking ();
	}
	
	public void StartWalking() {
		// The walk animation lives on the first child, so the model must stay at child index 0.
		this.transform.GetChild(0).gameObject.animation.PlayQueued("WalkCycleFemale");
	}
	
	public void StopWalking() {
		this.transform.GetChild(0).gameObject.animation.Stop("WalkCycleFemale");
	}
	
	private int onCompleteCount = 0;
		
	private float speed = 10;
}
