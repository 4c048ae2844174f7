/*
 * Drives a target's active state from cast hits through a small state machine. A cast must be held
 * for requiredHoldToStart seconds, then after delayBeforeActivation the reaction starts, and once
 * the cast ends it finishes after delayBeforeDeactivation. Update polls the inherited
 * receivingCast flag set by onCastStart and onCastEnd, and each Finish method chains straight into
 * the next stage when its time is zero, so several stages can pass in one frame.
 */
using UnityEngine;

public class CastReactionActivate : CastReaction {

	/// <summary>
	/// Only SetStateWhileCastHitThenUnset undoes its change when the reaction ends; the other two
	/// leave the object as StartReaction set it.
	/// </summary>
	public enum ActivationType
    {
        SetStateWhileCastHitThenUnset, 
        AssignStateOnCastHit,
        ToggleStateOnCastHit
    }

    public GameObject objectToActivate;
    public ActivationType activationType;
    public bool initialStateToSet;
    public float requiredHoldToStart;
    public float delayBeforeActivation;
    public float delayBeforeDeactivation;

    private enum ReactionState
    {
        WaitingForInput,
        WaitingToMeetRequirements,
        CountingDownToReact,
        Reacting,
		CountingDownToEndReaction
    }
    private ReactionState reactionState;
    /// <summary>
    /// Seconds left in the current timed stage, shared by the hold, activation and deactivation
    /// countdowns.
    /// </summary>
    private float countdown;
    private bool lastState;

    void Start () {
        // Toggle mode's first reaction applies initialStateToSet, and each later one applies the
        // opposite.
        lastState = initialStateToSet;
	}

    public void FinishWaitingForInput()
    {
        if(requiredHoldToStart > 0)
        {
            countdown = requiredHoldToStart;
            reactionState = ReactionState.WaitingToMeetRequirements;
        }
        else
        {
            FinishWaitingForRequirements();
        }
    }

    public void FinishWaitingForRequirements()
    {
        if(delayBeforeActivation > 0)
        {
            reactionState = ReactionState.CountingDownToReact;
            // Adds rather than assigns, so overshoot of the hold countdown carries over: ending
            // the hold at -0.02 with a 0.5 delay leaves 0.48.
            countdown += delayBeforeActivation;
        }
        else
        {
            FinishCountingDownToReact();
        }
    }

    public void FinishCountingDownToReact()
    {
        StartReaction();
    }

    public void StartReaction()
    {
        reactionState = ReactionState.Reacting;
        if(activationType == ActivationType.AssignStateOnCastHit)
        {
            objectToActivate.SetActive(initialStateToSet);
        }
        else if(activationType == ActivationType.ToggleStateOnCastHit)
        {
            objectToActivate.SetActive(lastState);
            lastState = !lastState;
        }
        else if(activationType == ActivationType.SetStateWhileCastHitThenUnset)
        {
            objectToActivate.SetActive(initialStateToSet);
        }
    }

    public void FinishReacting()
    {
        if(delayBeforeDeactivation > 0)
        {
            reactionState = ReactionState.CountingDownToEndReaction;
            countdown = delayBeforeDeactivation;
        }
        else
        {
            EndReaction();
        }
    }

    public void EndReaction()
    {
        reactionState = ReactionState.WaitingForInput;
        if(activationType == ActivationType.SetStateWhileCastHitThenUnset)
        {
            // Return object to whatever associated state is NOT the initial state.
            // If the initial state was true, do false here. Vice versa.
            objectToActivate.SetActive(!initialStateToSet);
        }
    }

	// Update is called once per frame
	void Update ()
    {

        // Determine if our reaction should start.
        if(receivingCast)
        {
            // Only a cast seen in WaitingForInput starts the sequence; releasing during
            // WaitingToMeetRequirements pauses that countdown without resetting it.
            if (reactionState == ReactionState.WaitingForInput)
            {
                FinishWaitingForInput();
            }
            else if(reactionState == ReactionState.WaitingToMeetRequirements)
            {
                countdown -= Time.deltaTime;
                if(countdown <= 0)
                {
                    FinishWaitingForRequirements();
                }
            }
            else if(reactionState == ReactionState.CountingDownToReact)
            {
                countdown -= Time.deltaTime;
                if (countdown <= 0)
                {
                    FinishCountingDownToReact();
                }
            }
        }
        else
        {
            // Not receiving cast
            if (reactionState == ReactionState.CountingDownToReact)
            {
                // The activation delay keeps running after the cast ends, so a reaction that
                // passed its hold still starts.
                countdown -= Time.deltaTime;
                if (countdown <= 0)
                {
                    FinishCountingDownToReact();
                }
            }
        }

        // Carry out our reaction, if we're reacting. We will also react while
        // counting down to a deactivation so we can repeatedly update.
        if (reactionState == ReactionState.Reacting)
        {
            // Reacting lasts as long as the cast does; its end starts the deactivation path.
            if (!receivingCast)
            {
                FinishReacting();
            }
        }
        else if(reactionState == ReactionState.CountingDownToEndReaction)
        {
            countdown -= Time.deltaTime;
            if(countdown <= 0)
            {
                EndReaction();
            }
            else if(receivingCast)
            {
                // A cast returning before the deactivation delay ends restarts the reaction, which
                // reapplies the state and, in toggle mode, flips it again.
                StartReaction();
            }
        }

	}


    private void OnDisable()
    {
        // Disabling resets the state machine and, for SetStateWhileCastHitThenUnset, sets the
        // object to the non-initial state even if no reaction was running.
        if(objectToActivate != null)
        {
            EndReaction();
        }
    }
}
