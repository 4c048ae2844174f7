/*
 * Tests how a composed string set replaces its uuid entries with strings taken from other sets on
 * the same object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StringSetTests : SceneTest
{
    static ComposedStringSet Sets(bool composed, params string[] strings)
    {
        var go = new GameObject("Sets");
        go.SetActive(false);
        var set = go.AddComponent<ComposedStringSet>();
        set.uuid = "levels";
        set.strings = strings;
        set.composed = composed;
        var a = go.AddComponent<StringSet>();
        a.uuid = "a";
        a.strings = new[] { "a1", "a2" };
        var b = go.AddComponent<StringSet>();
        b.uuid = "b";
        b.strings = new[] { "b1", "b2", "b3" };
        b.shuffleOnAwake = true;
        go.SetActive(true);
        return set;
    }

    [Fact]
    public void ComposedStringSetFillsUuidEntriesInTurnAndSkipsOnceComposed()
    {
        // Each "/a" entry takes the next string of a and wraps around (a1, a2, a1), and an unknown
        // uuid stays as written. The three "/b" entries take b's strings in shuffled order, so
        // they are compared sorted.
        var set = Sets(false, "/a", "intro", "/a", "/a", "/missing", "/b", "/b", "/b");

        Assert.Equal(new[] { "a1", "intro", "a2", "a1", "/missing" }, set.strings.Take(5));
        Assert.Equal(new[] { "b1", "b2", "b3" }, set.strings.Skip(5).OrderBy(s => s));
        Assert.True(set.GetComponents<StringSet>()[2].shuffledAtLeastOnce);
        Assert.True(set.composed);

        // A set already marked composed keeps its entries unchanged.
        Assert.Equal(new[] { "/a", "intro" }, Sets(true, "/a", "intro").strings);
    }
}
