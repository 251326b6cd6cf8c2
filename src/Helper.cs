/*
 * Computes the four corners of the main camera's near clip plane, shifted so they surround a given
 * position instead of the camera itself.
 */
using UnityEngine;

public class Helper {

    public struct ClipPlanePoints {
        public Vector3 UpperLeft;
        public Vector3 UpperRight;
        public Vector3 LowerLeft;
        public Vector3 LowerRight;
    }
    
    public static ClipPlanePoints clipPlaneAtNear(Vector3 pos) {
        ClipPlanePoints clipPlanePoints = new ClipPlanePoints();
        Transform transform = Camera.main.transform;
        float halfFOV = (Camera.main.fieldOfView / 2) * Mathf.Deg2Rad;
        float aspect = Camera.main.aspect;
        float distance = Camera.main.nearClipPlane;
        // The half-height is the near distance times tan(half FOV). With a 60 degree FOV and a
        // near plane of 0.3, height is about 0.17, and width at aspect 1.78 is about 0.31.
        float height = distance * Mathf.Tan(halfFOV);
        float width = height * aspect;
        // Each corner is pos plus or minus right*width and up*height, then pushed forward by the
        // near distance. All offsets use the main camera's axes whatever pos is.
        clipPlanePoints.LowerRight = pos + transform.right * width;
        clipPlanePoints.LowerRight -= transform.up * height;
        clipPlanePoints.LowerRight += transform.forward * distance;
        
        clipPlanePoints.LowerLeft = pos - transform.right * width;
        clipPlanePoints.LowerLeft -= transform.up * height;
        clipPlanePoints.LowerLeft += transform.forward * distance;

        clipPlanePoints.UpperLeft = pos - transform.right * width;
        clipPlanePoints.UpperLeft += transform.up * height;
        clipPlanePoints.UpperLeft += transform.forward * distance;
        
        clipPlanePoints.UpperRight = pos + transform.right * width;
        clipPlanePoints.UpperRight += transform.up * height;
        clipPlanePoints.UpperRight += transform.forward * distance;
        
        return clipPlanePoints;
    }
    
    
}
