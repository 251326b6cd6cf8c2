/*
 * Keeps the camera behind and above a target, and lets horizontal mouse movement turn it. Start
 * places the camera, records the screen aspect ratio and a field-of-view-based angle limit, and
 * calls getFollower to switch to a named target and find or create a look-at helper. Each Update
 * re-places the camera behind the target and turns it back whenever the target drifts past the
 * limit. checkCameraPoints and checkIfOccluded cast lines toward the near clip plane corners to
 * find obstacles and pull the camera closer.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	private float aspectRatio = 1.0f;
	/// <summary>
	/// This is set in Awake, and getFollower writes through it, so with a single CameraFollow it
	/// refers to this component.
	/// </summary>
	public static CameraFollow instance; // singleton
	private float maxOffsetAngle = 30.0f;
	public GameObject target;
	
	public float followDistance = 6.0f;
	public float followHeight = 1.8f;
	public float occlusionDistanceStep = 0.05f;
	public int maxOcclusionChecks = 10;
	public float mouseSensivity = 10.0f;
	
	public Transform targetLookAtTransform;
	private Vector3 upVector = new Vector3(0.0f, 1.0f, 0.0f);
    private BusPassengers busPassengers;
	//---------------------------------------------------------------------------------------
	void Awake() {
		instance = this;
	}
	//---------------------------------------------------------------------------------------
	void Start() {
        busPassengers = new BusPassengers();
		// Set camera Position
		transform.position = target.transform.position - (target.transform.forward * followDistance);

		transform.LookAt (target.transform);

		// Calc aspect ration for proper camera rotation constrain
		aspectRatio = (float)Screen.width / Screen.height;

        // This runs after the first placement, so it replaces the target and moves the camera
        // again. The new offset is followDistance along world -Z from the new target rather than
        // along the target's forward axis.
        getFollower();

		// With a 60 degree field of view the limit is 40 degrees. Update multiplies it by the
		// aspect ratio, so a 1920x1080 screen (about 1.78) allows about 71 degrees.
		maxOffsetAngle = camera.fieldOfView / 1.5f;
	}
	//---------------------------------------------------------------------------------------
	// initialization for Camera position of the new Target
	void getFollower(){		
		// The lookup matches the exact object name. If nothing matches, target is null and the
		// target.transform access below throws.
		target = GameObject.Find ("MisterSmith placeholder");

		
		GameObject lookHelper = GameObject.Find ("targetLookAt");
		
		// A missing helper is created at the world origin, so targetLookAtTransform is set either
		// way. The camera copies the helper's rotation, which is identity for a new helper.
		if(lookHelper == null){
			lookHelper = new GameObject ("targetLookAt");
			lookHelper.transform.position = Vector3.zero;
		}
		
		instance.targetLookAtTransform = lookHelper.transform;
		instance.transform.rotation = lookHelper.transform.rotation;
		Vector3 newCameraPosition = target.transform.position;
		newCameraPosition.z -= followDistance;		
		transform.position = newCameraPosition;
	}
	//---------------------------------------------------------------------------------------
	// Instead of LookAt we can just place it behind
	
	void Update () 
	{
		// The mouse axes are scaled by mouseSensivity, and the X value yaws the camera about its
		// own up axis.
		float rotX = Input.GetAxis("Mouse X") * mouseSensivity;
		float rotY = Input.GetAxis("Mouse Y") * mouseSensivity;		
		
		// Rotate around Y (yaw)
		transform.Rotate(camera.transform.up, rotX);
		
		// The position is rebuilt from the target every frame, so the mouse turn changes where the
		// camera looks but not where it sits.
		transform.position = target.transform.position - (target.transform.forward * followDistance);			
		transform.position = transform.position + (target.transform.up * followHeight);

		Vector3 facingTarget = target.transform.position - transform.position;
		Vector3 facingCamera = transform.forward;
		
		facingTarget.Normalize();
		facingCamera.Normalize();
		

		// Both vectors are normalized, so the dot product inside AngleTo is a cosine. The result
		// comes back in radians and is converted here to degrees.
		float angle = AngleTo(facingCamera, facingTarget) * Mathf.Rad2Deg;
		// Example: with a 71 degree limit and the target 80 degrees off to the positive side, the
		// camera turns 80 - 71 = 9 degrees, which puts the target back on the edge of the limit.
		// The sign from SignedAngleTo picks the turn direction.
		if(angle != 90 && angle > maxOffsetAngle * aspectRatio)
		{
			float targetAngle = SignedAngleTo(facingCamera, facingTarget, upVector);
			if(targetAngle > 0.0f)
				transform.Rotate (upVector, targetAngle * Mathf.Rad2Deg - (maxOffsetAngle * aspectRatio));
			else
				transform.Rotate(upVector, targetAngle * Mathf.Rad2Deg + (maxOffsetAngle * aspectRatio));
		}
	}


	public static float AngleTo(Vector3 source, Vector3 dest){
		// Exactly equal vectors give zero at once. Otherwise the inputs must be unit vectors,
		// because Acos of a value outside -1..1 returns NaN.
		if(source == dest) return 0.0f;
		return Mathf.Acos(Vector3.Dot(source, dest));
	}
	
	public static float SignedAngleTo(Vector3 source, Vector3 dest, Vector3 planeNormal){
		float angle = AngleTo (source, dest);    
		Vector3 cross = Vector3.Cross(source, dest);
		// The side of planeNormal on which the cross product falls gives the sign. A negative dot
		// product makes the returned angle negative.
		float planeVal = Vector3.Dot(cross, planeNormal);
		return (planeVal < 0) ? -angle : angle;
	}
	
	float checkCameraPoints(Vector3 from, Vector3 to)
	{
		// -1 means no hit. Five linecasts run here: one to each near-plane corner and one to a
		// point behind the camera by the near clip distance. Each keeps the smallest hit distance
		// and ignores colliders tagged Player.
		float nearestDistance = -1;	
				
		Helper.ClipPlanePoints clipPlanePoints = Helper.clipPlaneAtNear (to);
		
		// DEBUG
		
		Debug.DrawLine (from, to + transform.forward * -camera.nearClipPlane, Color.red);
		Debug.DrawLine (from, clipPlanePoints.UpperLeft);
		Debug.DrawLine (from, clipPlanePoints.LowerLeft);
		Debug.DrawLine (from, clipPlanePoints.UpperRight);
		Debug.DrawLine (from, clipPlanePoints.LowerRight);
		
		Debug.DrawLine (clipPlanePoints.UpperLeft, clipPlanePoints.UpperRight);
		Debug.DrawLine (clipPlanePoints.UpperRight, clipPlanePoints.LowerRight);
		Debug.DrawLine (clipPlanePoints.LowerRight, clipPlanePoints.LowerLeft);
		Debug.DrawLine (clipPlanePoints.LowerLeft, clipPlanePoints.UpperLeft);
		
		RaycastHit hit;
		
		if(Physics.Linecast (from, clipPlanePoints.UpperLeft, out hit) && hit.collider.tag != "Player"){
			nearestDistance = hit.distance;
		}
		if(Physics.Linecast (from, clipPlanePoints.LowerLeft, out hit) && hit.collider.tag != "Player"){
			if(hit.distance < nearestDistance || nearestDistance == -1 )
				nearestDistance = hit.distance;
		}
		if(Physics.Linecast (from, clipPlanePoints.UpperRight, out hit) && hit.collider.tag != "Player"){
			if(hit.distance < nearestDistance || nearestDistance == -1 )
				nearestDistance = hit.distance;
		}
		if(Physics.Linecast (from, clipPlanePoints.LowerRight, out hit) && hit.collider.tag != "Player"){
			if(hit.distance < nearestDistance || nearestDistance == -1 )
				nearestDistance = hit.distance;
		}
		if(Physics.Linecast (from, to + transform.forward * -camera.nearClipPlane, out hit) && hit.collider.tag != "Player"){
			if(hit.distance < nearestDistance || nearestDistance == -1 )
				nearestDistance = hit.distance;
		}
		return nearestDistance;
	}
	//---------------------------------------------------------------------------------------
	bool checkIfOccluded(int count)
	{
		bool isOccluded = false;
		
		// The lines are cast from the look-at helper toward the camera's current position.
		float nearestDistance = checkCameraPoints(targetLookAtTransform.position, transform.position);
		
		if(nearestDistance != -1)
		{
			// Below maxOcclusionChecks the distance shrinks by occlusionDistanceStep with a floor
			// of 0.25, so 6.0 becomes 5.95. Once the count reaches the limit, the distance jumps
			// to just in front of the nearest hit instead.
			if(count < maxOcclusionChecks)
			{
				isOccluded = true;
				followDistance -= occlusionDistanceStep;

				if(followDistance < 0.25f)
					followDistance = 0.25f;
			}
			else
				followDistance = nearestDistance - Camera.main.nearClipPlane;
		}
		// This is true only in the stepping branch; the jump and the no-hit case both return
		// false.
		return isOccluded;
	}
}
