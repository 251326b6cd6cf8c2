using UnityEngine;

/// <summary>
/// Singleton rig that follows the object named "Bus placeholder" at a z offset and pulls in when
/// scenery blocks the view from the look-at point.
/// </summary>
public class ThirdPersonCamera : MonoBehaviour {

	//Singleton
	public static ThirdPersonCamera instance;

	//The target for the camera to follow
	private GameObject targetFollow; 

	//Camera looks to here
	public Transform targetLookAtTransform; 

	//Distance of the camera from the target
	public float distance;

	//Camera rotation angles
	private float rotationX;
	private float rotationY;

	private float mouseX;
	private float mouseY;

	//Set min/max distance
	public float distanceMin = 3f;
	public float distanceMax = 5f;

	//Camera acceleration and deceleration force
	private float distanceSmooth;
	public float distanceResumeSmooth = 1f;
	public float occlusionDistanceStep = 0.05f;

	//Occlusion check
	public int maxOcclusionChecks = 10; 
	private float preOccludedDistance;
	
	//How high and low can a camera move
	private float minimumX = -90; 
	private float maximumX = 90;
	private float minimumY = -90;
	private float maximumY = 90;
	
	private Vector3 desiredPosition = Vector3.zero;
	private Vector3 position = Vector3.zero;
	private float mouseSensitivity = 2f;
	private Quaternion rotation;
	
	void Awake()
	{
		//Initialize the singleton
		instance = this;
		mouseSensitivity = 2f;
	}
	
	/// <summary>
	/// Clamp before getFollower, which places the camera using distance; preOccludedDistance keeps
	/// the distance from before any pull-in.
	/// </summary>
	void Start()
	{	
		//Initial distance is set between distance min and max 
		//Update point follower, set target to follow
		distance = Mathf.Clamp (distance, distanceMin, distanceMax);
		getFollower();
		preOccludedDistance = distance;
	}
	
	void Update()
	{
		//Check the target, avoid collisions dynamically 
		checkCameraPoints (targetLookAtTransform.position, desiredPosition); 
		
		HandlePlayerInput();
			
		int count = 0; 
		
		// Rotate once a frame; place at least once, then again while the view stays blocked, up to
		// maxOcclusionChecks passes.
		cameraRotation();
		do
		{
			updatePosition();
			count++;
		} while(checkIfOccluded(count));
	}
	
	//Handle user input
	void HandlePlayerInput()
	{
	}
	
	//Update position of the camera when target is moved
	void updatePosition()
	{
		desiredPosition = targetFollow.transform.position;
		// Offset is along world z only, not along the rotation: a target at z 10 with distance 4
		// puts the camera at z 6.
		desiredPosition.z -= distance; 
		transform.position = desiredPosition; 
	}
	
	//Calclutes the rotation of the camera
	void cameraRotation()
	{
		//Extract our mouse axis, and multiple our mouse axis with our sensitivity of 2f
		rotationX += Input.GetAxis("Mouse X") * mouseSensitivity;
		rotationY -= Input.GetAxis("Mouse Y") * mouseSensitivity;
		
		//Clamp necessary axis
		rotationX = clampAngle(rotationX, minimumX, maximumX);
		rotationY = clampAngle(rotationY, minimumY, maximumY);
		// Pitch comes from vertical mouse movement and yaw from horizontal; roll stays zero.
		rotation = Quaternion.Euler(rotationY, rotationX, 0f);
		
		//Update main camera rotation
		Camera.main.transform.rotation = rotation;
	}
	
	void getFollower()
	{
		targetFollow = GameObject.Find("Bus placeholder");
		
		//If we don't have a look at, create one
		GameObject go = GameObject.Find("targetLookAt");
		// Build the look-at anchor at the origin if the scene lacks one; the occlusion rays start
		// from it.
		if(go==null)
		{
			go = new GameObject("targetLookAt");
			go.transform.position = Vector3.zero;
		}	
		
		//Perform the stuff
		instance.targetLookAtTransform = go.transform;
		instance.transform.rotation = go.transform.rotation; 
		
		//These instanced object are initialized at the targets position 
		//with offset added  
		desiredPosition = targetFollow.transform.position;
		desiredPosition.z -= distance; 
		transform.position = desiredPosition; 
	}
	
	//Determines if camera point is clipping
	private float checkCameraPoints(Vector3 from, Vector3 to)
	{
		// -1 means nothing was hit; real hit distances are never negative, so the marker cannot
		// clash with a result.
		float clipDistance = -1f; 
		RaycastHit hit;  
		Helper.ClipPlanePoints clipPlane = Helper.clipPlaneAtNear(to); 
		
		Debug.DrawLine ( from, to + transform.forward * -camera.nearClipPlane, Color.red);
		//Draw a line from camera to new camera position to check for clipping. 
		Debug.DrawLine (from, clipPlane.UpperLeft);
		Debug.DrawLine (from, clipPlane.LowerLeft);
		Debug.DrawLine (from, clipPlane.UpperRight);
		Debug.DrawLine (from, clipPlane.LowerRight);
		
		//Draw the clipping plane as a reactangle instead
		Debug.DrawLine(clipPlane.UpperLeft, clipPlane.UpperRight);
		Debug.DrawLine(clipPlane.UpperRight, clipPlane.LowerRight);
		Debug.DrawLine(clipPlane.LowerRight, clipPlane.LowerLeft);
		Debug.DrawLine(clipPlane.LowerLeft, clipPlane.UpperLeft);

		//Collision detection
		if(Physics.Linecast(from, clipPlane.UpperLeft, out hit) && hit.collider.tag != "Player")
		{
			clipDistance = hit.distance; 
		}
		if(Physics.Linecast(from, clipPlane.LowerLeft, out hit)  && hit.collider.tag != "Player")
		{
			// Keep the nearest of the five hits; -1 means none recorded yet.
			if(hit.distance < clipDistance || clipDistance == -1f)
				clipDistance = hit.distance; 
		}
		if(Physics.Linecast(from, clipPlane.UpperRight, out hit) && hit.collider.tag != "Player")
		{
			if(hit.distance < clipDistance || clipDistance == -1f)
				clipDistance = hit.distance; 
		}
		if(Physics.Linecast(from, clipPlane.LowerRight, out hit) && hit.collider.tag != "Player")
		{
			if(hit.distance < clipDistance || clipDistance == -1f)
				clipDistance = hit.distance; 
		}
		// The fifth ray ends one near-clip-plane length behind the desired position, catching
		// geometry just behind the lens.
		if(Physics.Linecast(from, to + transform.forward * -camera.nearClipPlane, out hit) && hit.collider.tag != "Player")
		{
			if(hit.distance < clipDistance || clipDistance == -1f)
				clipDistance = hit.distance; 
		}

		return clipDistance; 
	}	
	
	//Check for occlusion and decide what to do from there
	//Continual checking for clipping together with proper distance detection 
	private bool checkIfOccluded (int count)
	{
		bool isOccluded = false; 
		float nearestDistance = distance; 
		float clipDistance = checkCameraPoints(targetLookAtTransform.position, desiredPosition); 
		
		//We have to move the camera
		if(clipDistance != -1)
		{
			// Below the limit, step in by occlusionDistanceStep and ask for another pass; at the
			// limit, jump to the nearest hit minus the near clip distance and end the loop.
			if(count < maxOcclusionChecks)
			{
				isOccluded = true;
				nearestDistance -= occlusionDistanceStep; 
				
				if(nearestDistance < 0.25f)
				{
					nearestDistance = 0.25f; 
				}
			}
			else
			{
				nearestDistance = clipDistance - Camera.main.nearClipPlane; 
			}
			distance = nearestDistance; 
			distanceSmooth = distanceResumeSmooth;
		}
		return isOccluded; 
	}
	
	//Calculates the camera pos, by using spherical coodinates to
	//assign camera postion to be at that position 
	Vector3 CalculatePosition(float rotationX, float rotationY, float distance)
	{
		//Create a direction vector as offset
		Vector3 direction = new Vector3 (0, 0, -distance);

		//Create quartenion rotation
		Quaternion rotations = Quaternion.Euler(rotationX, rotationY, 0);

		//Return the position 
		return targetLookAtTransform.position + (rotations * direction);
	}
	
	//Make sure player doesn't go over a certain angle
	float clampAngle(float angle, float angleMin, float angleMax)
	{
		do 
		{
			// Steps by 0.1 rather than wrapping, so out-of-range values land just inside ±90:
			// 90.25 ends near 89.95.
			if(angle < -90) 
				angle += 0.1f;
			if(angle > 90)
				angle -= 0.1f;
			
		} while (angle < -90 || angle > 90);
		
		//Let the angle be a value between 90 and -90
		return Mathf.Clamp(angle, angleMin, angleMax);		
	}
}
