/*
 * Returns a random array element; the integer Random.Range excludes Length.
 */
using UnityEngine;

public static class ArrayExtensions
{
    public static T RandomItem<T>(this T[] array)
    {
        return array[Random.Range(0, array.Length)];
    }
}
