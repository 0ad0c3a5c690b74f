using UnityEngine;

/// <summary>
/// A simple generic ammount double aka HP.
/// </summary>
[System.Serializable]
public class Pool
{
    /// <summary>
    /// Counts how many pools each constructor has built. The counts are shared by every pool.
    /// </summary>
    public static int Constructor1 { get; private set; }
    public static int Constructor2 { get; private set; }

    /// <summary>
    /// Current ammount of the pool, clamped between min and max.
    /// </summary>
    public float Amount
    {
        get
        {
            // Deferred fill: the first read sets the amount to max. A pool made by the serializer
            // therefore starts full at whatever max the inspector gave it.
            if (shouldBeMax)
            {
                _amount = max;
                shouldBeMax = false;
            }
            return _amount;
        }
        private set
        {
            // Every write is clamped, e.g. with min 0 and max 100, setting 130 stores 100.
            _amount = Mathf.Clamp(value, min, max);
        }
    }

    float _amount = 999999;
    bool shouldBeMax = true;

    // Explicit casting operators
    public static explicit operator int(Pool p)
    {
        return (int)p.Amount;
    }
    public static explicit operator float(Pool p)
    {
        return (float)p.Amount;
    }
    public static explicit operator bool(Pool p)
    {
        // True for any non-null pool, whatever its amount.
        return !(p == null);
    }

    /// <summary>
    /// Returns the current threshold for the pool in percentage.
    /// </summary>
    public float Percent
    {
        get
        {
            // E.g. min 0, max 200, amount 50 gives 0.25.
            return (Amount - min) / (max - min);
        }
    }

    /// <summary>
    /// Return true if the ammount is full.
    /// </summary>
    public bool isFull
    {
        get
        {
            return Amount >= max;
        }
    }

    /// <summary>
    /// Return true if the ammount is (almost) empty.
    /// </summary>
    public bool isEmpty
    {
        get
        {
            // Tests against zero, not against min.
            return Amount <= 0;
        }
    }

    /// <summary>
    /// The treshold where the ammount saturates to.
    /// </summary>
    public float min;

    /// <summary>
    /// The treshold where the ammount saturates to.
    /// </summary>
    public float max = 100;

    /// <summary>
    /// If the pool is disabled, we won't make changes.
    /// </summary>
    [HideInInspector]
    public bool isEnable = true;

    /// <summary>
    /// How much points regenerates per second.
    /// </summary>
    public float regen;

    public Pool()
    {
        ++Constructor1;
    }

    /// <summary>
    /// Creates a new pool based o parameters.
    /// </summary>
    /// <param name="max">Maximal amount of value.</param>
    /// <param name="min">Minimal amount of value.</param>
    /// <param name="regen">How much it regenerates per second.</param>
    public Pool(float max, float min = 0, float regen = 0)
    {
        ++Constructor2;
        this.min = min;
        this.max = max;
        this.regen = regen;
        // The pending fill is still set, so the first read returns max regardless.
        Amount = max;
    }

    /// <summary>
    /// Updates passive properites affecting the pool: its regen speed.
    /// </summary>
    public void update(bool forceRegen = false)
    {
        // forceRegen regenerates even a disabled pool. Regen 5 over a 0.02 s frame adds 0.1.
        if (isEnable || forceRegen)
            Amount += regen * Time.deltaTime;
    }

    /// <summary>
    /// Makes the current value zero.
    /// </summary>
    public void makeZero()
    {
        // Cancels the pending fill first; otherwise the next read would jump back to max. This
        // also lowers min to 0 for good.
        shouldBeMax = false;
        Amount = min = 0;
    }

    /// <summary>
    /// Makes the current value equals to min.
    /// </summary>
    public void makeMin()
    {
        shouldBeMax = false;
        Amount = min;
    }

    /// <summary>
    /// Makes the current value equals to max.
    /// </summary>
    public void makeMax()
    {
        Amount = max;
    }

    // Operators
    public static Pool operator +(Pool p, float f)
    {
        // These operators change the pool itself and return it, so "hp - 10" lowers hp.
        p.Amount += f;
        return p;
    }

    public static Pool operator -(Pool p, float f)
    {
        p.Amount -= f;
        return p;
    }

    public static Pool operator /(Pool p, float f)
    {
        p.Amount /= f;
        return p;
    }

    public static Pool operator *(Pool p, float f)
    {
        p.Amount *= f;
        return p;
    }

    public static bool operator >(Pool p, float f)
    {
        return p.Amount > f;
    }

    public static bool operator <(Pool p, float f)
    {
        return p.Amount < f;
    }

    public static bool operator >=(Pool p, float f)
    {
        return p.Amount >= f;
    }

    public static bool operator <=(Pool p, float f)
    {
        return p.Amount <= f;
    }

    public static bool operator ==(Pool p, float f)
    {
        // Exact float comparison.
        return p.Amount == f;
    }

    public static bool operator !=(Pool p, float f)
    {
        return p.Amount != f;
    }

    // Avoid these warnings.
    public override bool Equals(object obj)
    {
        // Equality stays by reference; these overrides exist only because == is overloaded.
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

}
