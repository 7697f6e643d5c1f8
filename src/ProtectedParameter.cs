/*
 * Holds an int alongside a salted copy, so a change made to the plain field alone is noticed and
 * undone on the next read. The salt is picked per instance in 1 to 99, because Random.Range with
 * int arguments excludes the upper bound.
 */
using UnityEngine;

public class ProtectedParameter
{
    private int _value;
    private int _valueControl;
    private int _valueSalt;

    public ProtectedParameter(int value = 0)
    {
        _valueSalt = UnityEngine.Random.Range(1, 100);
        Value = value;
    }

    /// <summary>
    /// Reading can write: when the two fields disagree, the value is rebuilt from the copy. With
    /// salt 37, setting 100 stores 137; if the plain field is later changed to 9999, the next read
    /// returns 100 again.
    /// </summary>
    public int Value
    {
        get
        {
            if (!IsValid)
            {
                _value = _valueControl - _valueSalt;
            }
            return _value;
        }
        set
        {
            _value = value;
            _valueControl = _value + _valueSalt;
        }
    }

    /// <summary>
    /// Logs a warning each time the two fields disagree.
    /// </summary>
    public bool IsValid
    {
        get
        {
            if (_value != (_valueControl - _valueSalt))
            {
                Debug.LogWarning("Param Cheat");
                return false;
            }
            return true;
        }
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    #region Equals and Compare 

    /// <summary>
    /// Compares the plain fields directly, without the repair that Value performs.
    /// </summary>
    public bool Equals(ProtectedParameter other)
    {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        return other._value == _value;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != typeof (ProtectedParameter)) return false;
        return Equals((ProtectedParameter) obj);
    }

    public override int GetHashCode()
    {
        return _value;
    }

    #region >

    public static bool operator >(ProtectedParameter c1, ProtectedParameter c2)
    {
        return c1.Value > c2.Value;
    }

    public static bool operator <(ProtectedParameter c1, ProtectedParameter c2)
    {
        return c1.Value < c2.Value;
    }

    public static bool operator !=(ProtectedParameter c1, ProtectedParameter c2)
    {
        return !(c1.Value == c2.Value);
    }

    /// <summary>
    /// Handles null on either side; the other operators read Value from both arguments.
    /// </summary>
    public static bool operator ==(ProtectedParameter c1, ProtectedParameter c2)
    {
        if (ReferenceEquals(c1, c2)) return true;
        if (ReferenceEquals(c1, null) || ReferenceEquals(c2, null)) return false;
        return c1.Value == c2.Value;
    }

    /// <summary>
    /// Mixed-type operators exist only with the int on the left.
    /// </summary>
    public static bool operator >(int c1, ProtectedParameter c2)
    {
        return c1 > c2.Value;
    }

    public static bool operator <(int c1, ProtectedParameter c2)
    {
        return c1 < c2.Value;
    }

    public static bool operator ==(int c1, ProtectedParameter c2)
    {
        return c1 == c2.Value;
    }

    public static bool operator !=(int c1, ProtectedParameter c2)
    {
        return !(c1 == c2.Value);
    }

    #endregion

    #endregion
}
