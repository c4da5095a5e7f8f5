using System;
using UnityEngine;

/// <summary>
/// A long kept in a serializable holder so it is saved with the game. Arithmetic gives new holders.
/// </summary>
[Serializable]
public class SafeLong
{
    [SerializeField] private long value;

    public SafeLong(long value)
    {
        this.value = value;
    }

    public long Value { get => this.value; }

    public static SafeLong operator +(SafeLong a, SafeLong b)
    {
        return new SafeLong(a.value + b.value);
    }

    public static SafeLong operator -(SafeLong a, SafeLong b)
    {
        return new SafeLong(a.value - b.value);
    }

    public static SafeLong operator *(SafeLong a, SafeLong b)
    {
        return new SafeLong(a.value * b.value);
    }

    public override string ToString()
    {
        return this.value.ToString();
    }
}
