/*
 * Shuffles an array in place: from the last slot down, each is swapped with a random slot at or
 * below it, since the int Random.Range excludes its max.
 */
using UnityEngine;

public static class ArrayShuffle
{
    /// <summary>
    /// Fisher-Yates shuffle in place.
    /// </summary>
    public static void Shuffle<T>(T[] array)
    {
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = array[i];
            array[i] = array[j];
            array[j] = tmp;
        }
    }
}
