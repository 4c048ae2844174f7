using UnityEngine;

public class ActivateAnon : MonoBehaviour
{

	public GameObject target;
	public bool onlySetOnce;
	bool didSet;
	bool didUnset;

	/// <summary>
	/// Start applies resultingState and OnDisable applies its opposite, each gated by its own flag.
	/// </summary>
	public bool resultingState = true; // if this is true, set target to false at the right time
	public bool setOnAwake = true;
	public bool setOppositeOnDisable = true;

	private void Start()
	{
		if (setOnAwake)
		{
			if (!onlySetOnce || !didSet)
				target.SetActive(resultingState);
			didSet = true;
		}
	}

	private void OnDisable()
	{
		if (setOppositeOnDisable)
		{
			if (!onlySetOnce || !didUnset)
				target.SetActive(!resultingState);
			didUnset = true;
		}
	}

}
