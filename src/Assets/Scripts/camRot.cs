/*
 * Orbits the camera around a target: one-finger drags in the upper screen area turn it, the scroll
 * wheel or a two-finger pinch sets its distance, and it also spins slowly on its own. Update only
 * turns touches into yaw x, pitch y and direction flags. LateUpdate then applies spin, zoom and
 * clamping, and places the camera. Start seeds the angles from the current rotation and sets up
 * the touch area.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Camera-Control/Key Mouse Orbit")]
public class camRot : MonoBehaviour {
	public Transform target;
	public float distanceMin;
	public float distanceMax;
	public float distanceInitial;
	public float scrollSpeed;
	public float xSpeed;
	public float ySpeed;
	public int yMinLimit;
	public int yMaxLimit;
	
	private float x;
	private float y;
	
	private float distanceCurrent;
	
	public float startTime;
	public Vector2 startPos;
	public bool left;
    public bool right;
    public bool upperLeft;
    public bool upperRight;
    public Rect TouchArea;
    public Matrix4x4 calibrationMatrix;

	
	
	public camRot() {
		distanceMin = 10;
		distanceMax = 15;
		distanceInitial = 12.5f;
		scrollSpeed = 1;
		xSpeed = 250;
		ySpeed = 120;
		yMinLimit = -40;
		yMaxLimit = 80;
		x = 112.7344f;
		y = 486.6357f;
	}
	
	public virtual void Start() {
	         // Covers the full width and the top 80 percent of the screen, since touch y runs up
	         // from the bottom, so drags in the bottom fifth are ignored.
	         TouchArea = new Rect(Screen.width * 0, Screen.height * 0.2f, Screen.width, Screen.height * 0.8f);
	         calibrateAccelerometer();
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		distanceCurrent = distanceInitial;
		
		if(GetComponent<Rigidbody>()) GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	public virtual void Update() {
		
		if(Input.touchCount > 0 && TouchArea.Contains(Input.touches[0].position))
		{
		
		Touch touch = Input.touches[0];
		switch (touch.phase)
		{
			case TouchPhase.Began:
				startPos = touch.position;
		
			break;
			case TouchPhase.Moved:
								
				// startPos is reset only on Began, so every Moved frame adds the whole offset
				// since the touch began: a finger held 180 px right of its start adds 2 to x each
				// frame.
				if( Mathf.Sign( touch.position.x - startPos.x ) > 0 ) {
		          
		            x = x + ( touch.position.x - startPos.x ) / 90;
		           right = true;
		            left = false;
				}
		        else if( Mathf.Sign( touch.position.x - startPos.x ) < 0 ) {
		          
		            x = x + ( touch.position.x - startPos.x ) / 90;
		            left = true;
		            right = false;
		           
		        }
		        
		        
		        if( Mathf.Sign( touch.position.y - startPos.y ) > 0 ) {
		          
		            // Dragging up lowers y; LateUpdate reads only left and right, not the vertical
		            // flags.
		            y = y - ( touch.position.y - startPos.y ) / 90;
		            upperRight = true;
		            upperLeft = false;
		        }
		        else if( Mathf.Sign( touch.position.y - startPos.y ) < 0 ) {
		          
		            y = y - ( touch.position.y - startPos.y ) / 90;
		            upperLeft = true;
		            upperRight = false;
		        }

	
			break;
			case TouchPhase.Ended:
			break;
		}
		
		
			}
	}
	
	public virtual void LateUpdate() {
		if(target) {
			// Constant spin of 0.25 per frame: x rises after a rightward drag and falls otherwise.
			if(right)
				x = x + 0.25f;
			else if(left)
				x = x - 0.25f;
			else
				x = x - 0.25f;
			
			distanceCurrent = distanceCurrent - ( Input.GetAxis("Mouse ScrollWheel") * scrollSpeed );
			
			if(Input.touchCount > 1) {
				Touch touch = Input.GetTouch(0);
	            Touch touch1 = Input.GetTouch(1);
	            Vector2 currentDelta = touch.position - touch1.position;
	            Vector2 prevDelta = touch.position - touch.deltaPosition - ( touch1.position - touch1.deltaPosition );
	            // Pinch zoom: if the finger spread grows by 20 px this frame, distance drops by 10
	            // before clamping.
	            distanceCurrent = distanceCurrent - ( currentDelta.magnitude - prevDelta.magnitude ) / 2;
			}
			
			distanceCurrent = Mathf.Clamp(distanceCurrent, distanceMin, distanceMax);
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y + 19.74528f, x, 0);
			// Puts the camera distanceCurrent units back along its own view direction from the
			// target, so it faces the target.
			Vector3 position = rotation * new Vector3(0, 0, -distanceCurrent) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
			
			
		}
	}
	
	/// <summary>
	/// Shifts angles beyond ±180 by 180, then clamps to min..max; with the default limits the
	/// result lies in -40..80.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		if(angle < -180)
			angle += 180;
		if(angle > 180)
			angle -= 180;
		return Mathf.Clamp(angle, min, max);
	}
	
	   public virtual void calibrateAccelerometer() {
        Vector3 accelerationSnapshot = Input.acceleration;
        // Keeps the inverse of the rotation that takes a fixed reference vector onto the current
        // gravity reading, so getAccelerometer expresses later readings relative to the pose at
        // Start.
        Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(352.1544f, 0f, 0f), accelerationSnapshot);
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, Vector3.one);
        calibrationMatrix = matrix.inverse;
    }

    public virtual Vector3 getAccelerometer(Vector3 acceleration) {
        return calibrationMatrix.MultiplyVector(acceleration);
    }
}
