using UnityEngine;
public class LookAtCamera : MonoBehaviour {	
	[SerializeField] private Camera mainCamera;
	// Use this for initialization
	void Start () {
		// Replaces any camera assigned in the Inspector.
		mainCamera = Game.Character.CameraManager.Instance.UnityCamera;
	}
	
	// Update is called once per frame
	void Update () {
		// Unity's bool check also skips a destroyed camera.
		if (mainCamera) {
			gameObject.transform.LookAt (mainCamera.transform);
		}
	}
}
