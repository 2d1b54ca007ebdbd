// Does the engine's part for camRot: builds the scene, calls Start once, then Update and LateUpdate for each line of standard input.
using System;
using UnityEngine;

Screen.width = 800;
Screen.height = 600;
GameObject camera = new GameObject();
camera.AddComponent<Rigidbody>();
camRot orbit = camera.AddComponent<camRot>();
// Set before Start, which takes the camera's starting angles from this rotation.
camera.transform.rotation = Quaternion.Euler(20, 30, 0);
orbit.target = new GameObject().transform;
Input.acceleration = new Vector3(0, 0, -1);
orbit.Start();

while (Console.ReadLine() is string line) {
	string[] words = line.Split(' ');
	// A missing number counts as 0, and a word that is not a number makes float.Parse throw and
	// ends the run.
	float a = words.Length > 1 ? float.Parse(words[1]) : 0, b = words.Length > 2 ? float.Parse(words[2]) : 0;
	// Every other command sets the wheel back to 0, so one scroll line zooms for one frame only.
	Input.axes["Mouse ScrollWheel"] = words[0] == "scroll" ? a : 0;
	Input.touches = words[0] switch {
		"begin" => new[] { Finger(TouchPhase.Began, a, b) },
		"move" => new[] { Finger(TouchPhase.Moved, a, b) },
		"end" => new[] { Finger(TouchPhase.Ended, a, b) },
		// Two fingers: the first holds still, the second has moved a pixels away from it since the last frame.
		"pinch" => new[] { Finger(TouchPhase.Stationary, 400, 300), Finger(TouchPhase.Moved, 500 + a, 300, a) },
		_ => new Touch[0]
	};
	orbit.Update();
	orbit.LateUpdate();
	Console.WriteLine($"position {camera.transform.position} eulerAngles {camera.transform.eulerAngles}");
}

static Touch Finger(TouchPhase phase, float x, float y, float moved = 0) => new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(moved, 0) };
