/*
 * Static helpers: FormatScore adds group separators for the current culture (12345 becomes
 * "12,345" in en-US), and ShuffleArray shuffles in place with Fisher–Yates, returning the same
 * array.
 */
using System;
using UnityEngine;

public class Tools : MonoBehaviour
{
    public static string FormatScore(int score)
    {
        return score.ToString("n0");
    }

    public static T[] ShuffleArray<T>(T[] array)
    {
        System.Random rnd = new System.Random();
        for (int i = array.Length; i > 0; i--)
        {
            int j = rnd.Next(i);
            T tmp = array[j];
            array[j] = array[i - 1];
            array[i - 1] = tmp;
        }
        return array;
    }
}
