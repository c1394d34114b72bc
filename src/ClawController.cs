/*
 * Drives a claw-machine claw from keyboard keys, on-screen direction buttons or a joystick, and
 * draws its rope each frame. While no grab is running, the claw rigidbody moves in the horizontal
 * plane and is clamped to a box. Grab needs a coin and starts the drop: the hook descends,
 * StartGrabbing closes the hooks, a one-second coroutine sets GrabUp, and the hook rises until
 * ClawIsUp is set. The next Grab then resets the flags and opens the hooks. Tutorial steps advance
 * through the GameManager on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;


public class ClawController : MonoBehaviour {

	/// <summary>
	/// Chooses whether Update reads the joystick axes or the summed button flags; it is set only by
	/// the two Switch methods.
	/// </summary>
	public bool UsingJoystick;
	public GameObject ButtonControls;
	public GameObject JoystickControls;

	public GameObject ControlsMenu;

	public Transform RopeStart;
	public Transform RopeEnd;
	public LineRenderer line;
	public Material LineMaterial;

	public Rigidbody Rails;
	public Rigidbody Claw;
	public Rigidbody ClawHook;
	public Rigidbody Claw_Stablize;

	/// <summary>
	/// Each flag stays true between a button's press handler and its release handler (for example
	/// UD and UU).
	/// </summary>
	public bool MoveForward;
	public bool MoveBackward;
	public bool MoveLeft;
	public bool MoveRight;


	/// <summary>
	/// While Grabbing is true, horizontal movement is skipped; GrabDown and GrabUp mark the descent
	/// and the rise.
	/// </summary>
	public bool Grabbing;
	public bool GrabDown;
	public bool GrabUp;
	public bool ClawIsUp;

	/// <summary>
	/// Sum of this frame's button offsets, rebuilt from zero each frame.
	/// </summary>
	private Vector3 FinalMove;


	public float Speed = 1.0f;
	public float StablizeSpeed = 1.0f;


	public Hook[] Hooks;

	public Joystick J;

	private GameManager GM;
	public Quaternion Stablize;
	/// <summary>
	/// Grab does nothing unless this is true, and starting a drop clears it.
	/// </summary>
	public bool coinInMachine;
	CheckWin cw;


	// Use this for initialization
	void Start () {

		// GameManager must sit on the same GameObject, because it is read every frame.
		GM = GetComponent<GameManager> ();
		// Both control sets stay hidden until the player picks one through SwitchToButtonControls
		// or SwitchToJoystickControls.
		ButtonControls.SetActive (false);
		JoystickControls.SetActive (false);
		UsingJoystick = false;

		ControlsMenu.SetActive (false);

		SetupLine ();


	}
	
	// Update is called once per frame
	void Update () {

		// The rope is refreshed before the pause check, so it keeps following the claw while
		// paused.
		line.SetPosition (0, RopeStart.position);
		line.SetPosition (1, RopeEnd.position);
			
		if (GM.PauseGame){
			return;
		}

		// Space triggers Grab when the key is released; LeftShift opens the hooks at any time.
		if (Input.GetKeyUp (KeyCode.Space)) {
			Grab ();
		}

		if (Input.GetKeyUp (KeyCode.LeftShift)) {
			OpenClaw ();
		}

		if (!Grabbing) {

			FinalMove = Vector3.zero;

			//Forward
			if (MoveForward) {
				FinalMove += new Vector3 (0, 0, -Speed * Time.deltaTime);
				Claw.MovePosition (Claw.position + new Vector3 (0, 0, -Speed * Time.deltaTime));
			}
			//Backward
			if (MoveBackward) {
				FinalMove += new Vector3 (0, 0, Speed * Time.deltaTime);
				Claw.MovePosition (Claw.position + new Vector3 (0, 0, Speed * Time.deltaTime));
			}
			//Left
			if (MoveLeft) {
				FinalMove += new Vector3 (Speed * Time.deltaTime, 0, 0);
				Claw.MovePosition (Claw.position + new Vector3 (Speed * Time.deltaTime, 0, 0));
			}
			//Right
			if (MoveRight) {
				FinalMove += new Vector3 (-Speed * Time.deltaTime, 0, 0);
				Claw.MovePosition (Claw.position + new Vector3 (-Speed * Time.deltaTime, 0, 0));
			}

			// In joystick mode, the axes are scaled and negated: x = 1 at Speed 1 with a 0.02 s
			// frame moves the claw by -0.02 on x. Any nonzero input resets the tutorial to step 0.
			if (UsingJoystick && J != null) {
				float x = CrossPlatformInputManager.GetAxis ("Horizontal");
				float y = CrossPlatformInputManager.GetAxis ("Vertical");

				Claw.MovePosition (Claw.position + new Vector3 (x * -Speed * Time.deltaTime, 0, y * -Speed * Time.deltaTime));

				if (x != 0 || y != 0) {
					GM.tutorialint = 0;
					GM.NextTutorial ();
				}
			} else {
				Claw.MovePosition (Claw.position + FinalMove);
				if (FinalMove != Vector3.zero) {
					GM.tutorialint = 0;
					GM.NextTutorial ();
				}
			}

			//SetBounds
			if (Claw.position.z < -5.7) {
				Claw.position = new Vector3 (Claw.position.x, Claw.position.y, -5.6f);

			}

			if (Claw.position.z > 3) {
				Claw.position = new Vector3 (Claw.position.x, Claw.position.y, 2.9f);

			}

			if (Claw.position.x > -7.5f) {
				Claw.position = new Vector3 (-7.5f, Claw.position.y, Claw.position.z);

			}

			if (Claw.position.x < -22.5f) {
				Claw.position = new Vector3 (-22.5f, Claw.position.y, Claw.position.z);

			}
		}
		//Grab
		if (Grabbing) {
			//Down
			if (GrabDown) {
				// The hook descends until it drops below y 10, is pinned at 10, and StartGrabbing
				// clears GrabDown, so this step ends after one trigger.
				ClawHook.MovePosition (ClawHook.position + new Vector3 (0, -Speed * Time.deltaTime, 0));
				if (ClawHook.position.y < 10f) {
					ClawHook.position = new Vector3 (ClawHook.position.x, 10f, ClawHook.position.z);
					StartGrabbing ();
				}

			}
			//Up
			if (GrabUp) {
				
				ClawHook.MovePosition (ClawHook.position + new Vector3 (0, Speed * Time.deltaTime, 0));
				// At the top, clearing Grabbing lets movement resume, and ClawIsUp makes the next
				// Grab a reset.
				if (ClawHook.position.y > 16.5f) {
					ClawHook.position = new Vector3 (ClawHook.position.x, 16.5f, ClawHook.position.z);
					GrabUp = false;
					Grabbing = false;
					ClawIsUp = true;
				}
			}
		}

	}



	/// <summary>
	/// Sets up a two-point world-space line on the "OnTop" sorting layer; Update moves both points
	/// every frame.
	/// </summary>
	private void SetupLine (){
		line.sortingLayerName = "OnTop";
		line.sortingOrder = 5;
		line.SetVertexCount (2);
		line.SetPosition (0, RopeStart.position);
		line.SetPosition (1, RopeEnd.position);
		line.SetWidth (0.1f, 0.1f);
		line.useWorldSpace = true;
		line.material = LineMaterial;
	}

	/// <summary>
	/// Each Switch method shows one control set, hides the menu, unpauses and starts the tutorial.
	/// </summary>
	public void SwitchToButtonControls(){
		ButtonControls.SetActive (true);
		JoystickControls.SetActive (false);

		UsingJoystick = false;

		ControlsMenu.SetActive (false);
		GM.PauseGame = false;
		GM.StartTutorial ();
	}

	public void SwitchToJoystickControls(){
		ButtonControls.SetActive (false);
		JoystickControls.SetActive (true);
		UsingJoystick = true;

		ControlsMenu.SetActive (false);
		GM.PauseGame = false;
		GM.StartTutorial ();
	}

	public void OpenClaw (){
		for (int i=0; i < Hooks.Length; i++) {
			Hooks [i].Open ();
		}
	}

	public void ResetClaw(){
		GrabDown = false;
		GrabUp = false;
		Grabbing = false;
		OpenClaw ();
	}


	/// <summary>
	/// Grab alternates between two roles: after a completed lift it resets and opens the claw;
	/// otherwise it runs the win check, uses up the coin and starts the descent.
	/// </summary>
	public void Grab(){
		if (coinInMachine) {
			if (ClawIsUp) {
				GrabDown = false;
				GrabUp = false;
				Grabbing = false;
				ClawIsUp = false;
				OpenClaw ();
			} else {
				
				cw = FindObjectOfType<CheckWin> ();
				cw.CheckIfWin ();
				coinInMachine = false;
				GrabDown = true;
				GrabUp = false;
				Grabbing = true;
				OpenClaw();
			}
		}
	}

	/// <summary>
	/// Called by Update once the hook reaches the bottom; it sets tutorial step 7.
	/// </summary>
	public void StartGrabbing(){
		GrabDown = false;

		for (int i=0; i < Hooks.Length; i++) {
			Hooks [i].Close ();
		}

		StartCoroutine(WaitForHookClose());



		GM.tutorialint = 7;
		GM.NextTutorial ();
	}


	/// <summary>
	/// The one-second wait gives the hooks time to close before the rise begins.
	/// </summary>
	IEnumerator WaitForHookClose() {
		
		yield return new WaitForSeconds (1);
		GrabUp = true;
	}


	public void UD(){
		MoveForward = true;
	}
	public void UU(){
		MoveForward = false;
	}

	public void DD(){
		MoveBackward = true;
	}
	public void DU(){
		MoveBackward = false;
	}


	public void LD(){
		MoveLeft = true;
	}
	public void LU(){
		MoveLeft = false;
	}

	public void RD(){
		MoveRight = true;
	}
	public void RU(){
		MoveRight = false;
	}
}
