using UnityEngine;

/// <summary>
/// A set of strings handed out in turn by getNext; ComposedStringSet finds it by uuid.
/// </summary>
public class StringSet : MonoBehaviour
{

    public string[] strings;
    public string uuid;
    public bool shuffleOnAwake;
    public bool shuffledAtLeastOnce;
    int nextIndex;

    void Awake()
    {
        // ComposedStringSet.Compose may have shuffled this set before its Awake ran.
        if (shuffleOnAwake && !shuffledAtLeastOnce)
        {
            Shuffle();
        }
    }

    public void Shuffle()
    {
        ChanceUtils.Shuffle(strings);
        shuffledAtLeastOnce = true;
    }

    /// <summary>
    /// Back to the first string after the last.
    /// </summary>
    public string getNext()
    {
        var next = strings[nextIndex];
        nextIndex = (nextIndex + 1) % strings.Length;
        return next;
    }

}
