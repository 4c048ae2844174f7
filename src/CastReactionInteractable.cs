/*
 * Base for usable cast targets: getStateDescription maps the status from getStatus to one of three
 * configurable labels, and subclasses override getStatus and interact to report availability and
 * perform the use.
 */
using UnityEngine;

public class CastReactionInteractable : CastReaction 
{

    public enum InteractableStatus { CanUse, CannotUse, InUse }

    public string descriptionWhenUsable = "use";
    public string descriptionWhenNotUsable = string.Empty;
    public string descriptionWhenInUse = string.Empty;

    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update () {
	}

    public virtual string getStateDescription(GameObject requestor = null)
    {
        switch(getStatus())
        {
            case InteractableStatus.CanUse:
                return descriptionWhenUsable;
            case InteractableStatus.CannotUse:
                return descriptionWhenNotUsable;
            case InteractableStatus.InUse:
                return descriptionWhenInUse;
            default:
                return descriptionWhenNotUsable;
        }
    }

    public virtual InteractableStatus getStatus(GameObject requestor = null)
    {
        // By default everything reports usable, so descriptionWhenUsable is the label shown.
        return InteractableStatus.CanUse;
    }

    public virtual void interact(GameObject requestor = null)
    {
        // Subclasses that don't override interact only log a warning naming this object.
        Debug.LogWarningFormat("No interaction defined for {0}", name);
    }

}
