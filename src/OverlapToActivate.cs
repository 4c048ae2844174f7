/*
 * Switches objectToActivate on or off when anything touches this object, through a small state
 * machine run in Update. Trigger and collision enter and exit only set the overlapped flag. Update
 * then counts down an optional hold that must be kept up and an optional activation delay, then
 * reacts. Once the overlap ends, it counts down an optional deactivation delay and returns to
 * waiting. Each Finish method moves to the next state or, when that state's time is zero, calls
 * straight through, so with no times set one frame goes from waiting to reacting.
 */
using UnityEngine;

public class OverlapToActivate : MonoBehaviour {
	public enum ActivationType {
		SetStateWhileOverlappedThenUnset,
		AssignStateOnOverlap,
		ToggleStateOnOverlap
	}

	public GameObject objectToActivate;
	public ActivationType activationType;
	public bool initialStateToSet;

	public float requiredHoldToStart;
	public float delayBeforeActivation;
	public float delayBeforeDeactivation;

	enum ReactionState {
		WaitingForInput, //State Machine
		WaitingToMeetRequirements,
		CountingDownToReact,
		Reacting,
		CountingDownToEndReaction
	}
	private ReactionState reactionState;

	private bool overlapped;

	private float countdown;

	private bool lastState;

	// Use this for initialization
	void Start () {
		lastState = initialStateToSet;
	}

	public void FinishWaitingForInput() {
		if (requiredHoldToStart > 0) {
			countdown = requiredHoldToStart;
			reactionState = ReactionState.WaitingToMeetRequirements;
		} else {
			FinishWaitingForRequirements ();
		}
	}

	public void FinishWaitingForRequirements() {
		if (delayBeforeActivation > 0) {
			reactionState = ReactionState.CountingDownToReact;
			// Adds rather than sets, so overshoot from the hold carries over: a hold of 1.0 that
			// ends at -0.02, plus a delay of 0.5, leaves 0.48.
			countdown += delayBeforeActivation;
		} else {
			FinishCountingDownToReact ();
		}
	}

	public void FinishCountingDownToReact() {
		StartReaction ();
	}

	public void StartReaction() {
		reactionState = ReactionState.Reacting;
		if (activationType == ActivationType.AssignStateOnOverlap) {
			objectToActivate.SetActive (initialStateToSet);

		} else if (activationType == ActivationType.ToggleStateOnOverlap) {
			// Each reaction applies lastState and then flips it, so with initialStateToSet true
			// the object goes on, off, on across reactions.
			objectToActivate.SetActive (lastState);
			lastState = !lastState;

		} else if (activationType == ActivationType.SetStateWhileOverlappedThenUnset) {
			objectToActivate.SetActive (initialStateToSet);

		}
	}

	public void FinishReacting() {
		if(delayBeforeDeactivation > 0){
			reactionState = ReactionState.CountingDownToEndReaction;
			countdown = delayBeforeDeactivation;
		} else {
			EndReaction();
		}
	}

	public void EndReaction() {
		reactionState = ReactionState.WaitingForInput;
		if(activationType == ActivationType.SetStateWhileOverlappedThenUnset){
			objectToActivate.SetActive (!initialStateToSet);
		}
	}


	// Update is called once per frame
	void Update () {
		if (overlapped) {
			if (reactionState == ReactionState.WaitingForInput) {
				FinishWaitingForInput();
				
			} else if (reactionState == ReactionState.WaitingToMeetRequirements) {
				countdown -= Time.deltaTime;
				if (countdown <= 0) {
					FinishWaitingForRequirements ();
				}
			} else if (reactionState == ReactionState.CountingDownToReact) {
				countdown -= Time.deltaTime;
				if (countdown <= 0) {
					FinishCountingDownToReact ();
				}
			}
		}else if (reactionState == ReactionState.WaitingToMeetRequirements) {
			// The hold was broken off: the next overlap starts it again from the full time.
			reactionState = ReactionState.WaitingForInput;
		}else if (reactionState == ReactionState.CountingDownToReact) {
			// Once the hold is met, the activation delay keeps running without overlap, so the
			// reaction still fires.
			countdown -= Time.deltaTime;
			if (countdown <= 0) {
				FinishCountingDownToReact ();
			}
		}

		// This runs after the steps above in the same frame, so a reaction started after the
		// overlap has ended is finished at once.
		if (reactionState == ReactionState.Reacting) {
			if (!overlapped) {
				FinishReacting ();
			}
		} else if (reactionState == ReactionState.CountingDownToEndReaction) {
			countdown -= Time.deltaTime;
			if (countdown <= 0) {
				EndReaction ();
			} else if (overlapped) {
				// A new overlap during the deactivation delay restarts the reaction; for the
				// toggle type this applies and flips lastState again.
				StartReaction ();
			}
		}
	}

	void OnTriggerEnter () {
		overlapped = true;
	}

	void OnTriggerExit () {
		overlapped = false;
	}

	void OnCollisionEnter () {
		overlapped = true;
	}

	void OnCollisionExit () {
		overlapped = false;
	}

	/// <summary>
	/// Returns the state machine to waiting; for the while-overlapped type it also sets the object
	/// to the opposite of initialStateToSet.
	/// </summary>
	void OnDisable() {
		if (objectToActivate != null) {
			EndReaction ();
		}
	}
}
