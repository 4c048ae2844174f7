/*
 * In Awake, deactivates its own GameObject with a chance of odds out of 100, then activates
 * fallback if one is set.
 */
using UnityEngine;

public class ChanceDisableOnStart : MonoBehaviour
{
    [Tooltip("Remember, these are the odds that it will DISABLE.")]
    public float odds = 50f;
    public GameObject fallback;

    void Awake()
    {
        float rand = Random.Range(0.0f, 100.0f);
        Debug.Log(string.Format("{0} out of odds {1}", rand, odds));
        // With odds 25, any roll from 0 to 25 disables.
        if (rand <= odds)
        {
            gameObject.SetActive(false);
            if (fallback != null)
            {
                fallback.SetActive(true);
            }
        }
    }
}
