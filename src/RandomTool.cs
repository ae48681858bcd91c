/*
 * One shared System.Random serves every method, and the float methods scale NextDouble, which lies
 * in [0, 1).
 */
using System;
using UnityEngine;

public static class RandomTool
{
    private static readonly System.Random _random = new System.Random();

    public static float NextSingle()
    {
        return (float)_random.NextDouble();
    }

    public static float NextSingle(float min, float max)
    {
        // The draw is scaled into [min, max): min 2, max 4 and a draw of 0.25 give 2.5.
        return min + NextSingle() * (max - min);
    }

    public static double NextDouble()
    {
        return _random.NextDouble();
    }

    // max excluded
    public static int NextInt(int min, int max)
    {
        return _random.Next(min, max);
    }

    public static bool NextBool(float chance)
    {
        // A chance of 0 or less never gives true.
        return NextSingle() < chance;
    }

    public static int NextSign()
    {
        // 0 or 1 is drawn, and 1 maps to -1.
        return NextInt(0, 2) == 1 ? -1 : 1;
    }

    public static Vector2 NextUnitVector2()
    {
        var angle = NextDouble() * Math.PI * 2;
        return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
    }

    /// <summary>
    /// The index is drawn from 0 up to but not including the array's length.
    /// </summary>
    public static T NextChoice<T>(T[] choices)
    {
        return choices[NextInt(0, choices.Length)];
    }
}
