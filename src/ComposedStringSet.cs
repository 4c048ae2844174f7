/*
 * Fills placeholders in its own strings from other StringSet components on the same GameObject: an
 * entry written as a slash followed by a uuid is replaced with that component's next string.
 * Composition runs once in Awake unless it is turned off or has already run, and originalStrings
 * keeps the unreplaced entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComposedStringSet : StringSet 
{

    string[] originalStrings;
    public bool composed;
    public bool composeOnAwake = true;

    void Awake()
    {
        if (composeOnAwake && !composed)
        {
            Compose();
        }
    }

    public void Compose()
    {
        Dictionary<string, StringSet> composeableComponents = new Dictionary<string, StringSet>();
        var components = GetComponents<StringSet>();
        originalStrings = (string[])strings.Clone();

        // Index all StringSets on this object by uuid
        foreach (var component in components)
        {
            // GetComponents includes this component too, and two components sharing a uuid make
            // Dictionary.Add throw.
            composeableComponents.Add(component.uuid, component);
        }

        // Replace StringSet ids with the next string of the matching component
        for (var i = 0; i < strings.Length; i++)
        {
            var original = originalStrings[i];
            if (original.StartsWith("/"))
            {
                var id = original.Substring(1);
                // Unknown ids stay in place as the literal slash-prefixed text.
                if (composeableComponents.ContainsKey(id))
                {
                    var otherComponent = composeableComponents[id];

                    // Maybe shuffle it
                    if (otherComponent.shuffleOnAwake && !otherComponent.shuffledAtLeastOnce)
                        otherComponent.Shuffle();

                    strings[i] = otherComponent.getNext();
                }
            }
        }

        composed = true;
    }


}
