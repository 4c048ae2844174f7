using UnityEngine;

/// <summary>
/// A general-purpose clamped float stat.
/// </summary>
public class ClampedFloatStat : MonoBehaviour
{

	public float min = 0;
	public float max = 1;
	public float incrementsPerSecond = 0f;
	public bool applyIncrements = false;
	public float defaultValue = 0f;
	public ClampedFloatUpdated listener;

	public delegate void ClampedFloatUpdated(float newValue, float lastValue, ClampedFloatStat clampedFloatStat);

	public string id = "missing_id";
	private	float m_val;
	public float value 
	{
		get
		{
			return m_val;
		}
		set
		{
			// Clamped before the listener runs, so it receives the new and old values. If min is
			// above max, the result is max. The listener fires on every set, even when nothing
			// changes.
			float val = Mathf.Min(max, Mathf.Max(min,value));
			if(listener != null)
				listener(val,m_val,this);
			m_val = val;
		}
	}

	// Use this for initialization
	void Start () 
	{
		value = defaultValue;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(applyIncrements)
		{
			// Adds to the clamped value, so a stat held at max does not build up past it.
			value += incrementsPerSecond * Time.deltaTime;
		}
	}
}
