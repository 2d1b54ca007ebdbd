/*
 * Drives camRot in its test scene through one Start call followed by Update and LateUpdate frames,
 * feeding touches, the scroll wheel and the accelerometer through the static Input stub. The tests
 * then check the camera's angles, its distance to the target, the drag flags and two helper
 * methods. The camera begins at 20, 30, 0 degrees, and the target sits at 1, 2, 3 rather than the
 * origin, so the checks measure distances to the target's position.
 */
using UnityEngine;
using Xunit;

// Drives camRot as the engine does: Start once, then Update and LateUpdate a frame.
public class CamRotTests {
	/// <summary>
	/// The pitch every test expects after a frame with no drag is the starting 20 degrees plus this
	/// fixed offset.
	/// </summary>
	const float Tilt = 20 + 19.74528f;
	readonly camRot orbit;

	/// <summary>
	/// xUnit builds a new instance for each test, but Screen and Input are static and shared, so
	/// they are reset here before Start runs.
	/// </summary>
	public CamRotTests() {
		Screen.width = 800;
		Screen.height = 600;
		Input.axes.Clear();
		Input.acceleration = new Vector3(0, 0, -1);
		GameObject camera = new GameObject();
		camera.AddComponent<Rigidbody>();
		orbit = camera.AddComponent<camRot>();
		camera.transform.rotation = Quaternion.Euler(20, 30, 0);
		orbit.target = new GameObject().transform;
		orbit.target.position = new Vector3(1, 2, 3);
		orbit.Start();
	}

	/// <summary>
	/// Update comes before LateUpdate, in the engine's order within a frame.
	/// </summary>
	void Frame(params Touch[] touches) {
		Input.touches = touches;
		orbit.Update();
		orbit.LateUpdate();
	}

	static Touch Finger(TouchPhase phase, float x, float y, float moved = 0) => new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(moved, 0) };

	static float Apart(Vector3 a, Vector3 b) => System.Numerics.Vector3.Distance(a, b);

	void AssertTurn(float x, float y) {
		Assert.Equal(x, orbit.transform.eulerAngles.x, 2);
		Assert.Equal(y, orbit.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void StartTakesTheCameraAnglesAndFreezesItsRigidbody() {
		Assert.True(orbit.GetComponent<Rigidbody>().freezeRotation);
		Frame();
		AssertTurn(Tilt, 30 - 0.25f);
		Assert.Equal(12.5f, Apart(orbit.transform.position, orbit.target.position), 3);
	}

	[Fact]
	public void LateUpdateOrbitsTheTargetAndNothingMovesWithoutOne() {
		Frame();
		Frame();
		Vector3 expected = Quaternion.Euler(Tilt, 29.5f, 0) * new Vector3(0, 0, -12.5f) + orbit.target.position;
		Assert.Equal(0, Apart(expected, orbit.transform.position), 3);
		orbit.target = null;
		Frame();
		Assert.Equal(0, Apart(expected, orbit.transform.position), 3);
	}

	/// <summary>
	/// From 400, 300 the finger moves by +90 in x and -90 in y, which gives an expected turn of 1;
	/// the move to 310, 390 gives -1.
	/// </summary>
	[Theory]
	[InlineData(490, 210, 1)]
	[InlineData(310, 390, -1)]
	public void ADragInTheTouchAreaTurnsByItsOffsetOver90(float x, float y, float turn) {
		Frame(Finger(TouchPhase.Began, 400, 300));
		Frame(Finger(TouchPhase.Moved, x, y));
		Assert.Equal(turn > 0, orbit.right);
		Assert.Equal(turn < 0, orbit.left);
		Assert.Equal(turn > 0, orbit.upperLeft);
		Assert.Equal(turn < 0, orbit.upperRight);
		AssertTurn(Tilt + turn, 30 - 0.25f + turn * 1.25f);
	}

	[Fact]
	public void ATouchOutsideTheTouchAreaIsIgnored() {
		Frame(Finger(TouchPhase.Began, 400, 50));
		Frame(Finger(TouchPhase.Moved, 490, 50));
		AssertTurn(Tilt, 29.5f);
	}

	[Fact]
	public void TheWheelAndAPinchZoomWithinTheLimits() {
		// The zoom carries over between calls: from 12.5 the wheel at 1 gives 11.5, a 2 pixel
		// pinch gives 10.5, then the wheel at 5 stops at 10 and at -10 stops at 15.
		float ZoomedTo(float wheel, params Touch[] touches) {
			Input.axes["Mouse ScrollWheel"] = wheel;
			Frame(touches);
			return Apart(orbit.transform.position, orbit.target.position);
		}
		Assert.Equal(11.5f, ZoomedTo(1), 3);
		Assert.Equal(10.5f, ZoomedTo(0, Finger(TouchPhase.Stationary, 400, 300), Finger(TouchPhase.Moved, 502, 300, 2)), 3);
		Assert.Equal(10, ZoomedTo(5), 3);
		Assert.Equal(15, ZoomedTo(-10), 3);
	}

	/// <summary>
	/// For example, -190 + 180 = -10 and 200 - 180 = 20, while 100 is clamped to 80 and -50 to -40.
	/// </summary>
	[Theory]
	[InlineData(-190, -10)]
	[InlineData(200, 20)]
	[InlineData(100, 80)]
	[InlineData(-50, -40)]
	public void ClampAngleWrapsBy180ThenClamps(float angle, float expected) {
		Assert.Equal(expected, camRot.ClampAngle(angle, -40, 80));
	}

	[Fact]
	public void TheReadingAtCalibrationMapsBackToTheReferenceDirection() {
		Assert.Equal(0, Apart(new Vector3(1, 0, 0), orbit.getAccelerometer(Input.acceleration)), 3);
	}
}
