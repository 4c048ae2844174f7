using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shuffles draw from UnityEngine.Random, so results follow its seed. An empty input is left
/// unchanged.
/// </summary>
public class ChanceUtils
{
    
	/// <summary>
	/// Fast shuffle an array in-place.
	/// </summary>
	/// <param name="array">Array.</param>
	public static void Shuffle<T>(T[] array, int iterations = 1)
	{
		int size = array.Length;
		for(int j = 0; j < iterations; j++)
		{
			for(int i = 0; i < size; i++)
			{
				// Picks from i to size-1 inclusive, since the int Random.Range excludes the upper
				// bound. This makes one Fisher-Yates pass, and iterations repeats it.
				int pos =  i + Random.Range(0, size - i);
				T temp = array[pos];
				array[pos] = array[i];
				array[i] = temp;
			}
		}
	}

    /// <summary>
    ///  Get a shuffled clone of an array.
    /// </summary>
    /// <param name="array">Array.</param>
    public static T[] GetShuffledClone<T>(T[] array, int iterations = 1)
	{
		// Array.Clone is shallow, so the elements are shared with the input array.
		T[] clone = (T[])array.Clone();
		Shuffle(clone, iterations);
		return clone;
	}

	/// <summary>
	/// Fast shuffle over a list
	/// </summary>
	/// <param name="list">List.</param>
	static public void Shuffle<T>(List<T> list, int iterations = 1)
	{
		int size = list.Count;
		for(int j = 0; j < iterations; j++)
		{
			for(int i = 0; i < size; i++) 
			{
				int pos =  i + Random.Range(0, size - i);
				T temp = list[pos];
				list[pos] = list[i];
				list[i] = temp;
			}
		}
	}

	/// <summary>
	/// Get a shuffled clone of a list.
	/// </summary>
	/// <param name="list">List.</param>
	static public List<T> GetShuffledClone<T>(List<T> list, int iterations = 1)
	{
		List<T> clone = new List<T>(list);
		Shuffle(clone, iterations);
		return clone;
	}

}
