using System;

/// <summary>
/// The game's random numbers.
/// </summary>
public class RandomNumber
{
    private readonly Random _random = new Random();

    /// <summary>
    /// From min (included) to max (excluded).
    /// </summary>
    public int Next(int min, int max)
    {
        return _random.Next(min, max);
    }

    /// <summary>
    /// From 0 (included) to 1 (excluded).
    /// </summary>
    public float NextFloat()
    {
        return (float)_random.NextDouble();
    }

    public float NextFloat(float min, float max)
    {
        return min + (max - min) * NextFloat();
    }
}
