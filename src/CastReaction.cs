using UnityEngine;

/// <summary>
/// Base for cast-driven reactions. receivingCast is true between onCastStart and onCastEnd, and
/// onCastHold does nothing here.
/// </summary>
public abstract class CastReaction : MonoBehaviour
{

    protected bool receivingCast; // being hit by cast
    public float lastTouch; // time

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void onCastStart(GameObject obj = null)
    {
        receivingCast = true;
    }

    public virtual void onCastHold(GameObject obj = null)
    {
    }

    public virtual void onCastEnd(GameObject obj = null)
    {
        receivingCast = false;
    }

}
