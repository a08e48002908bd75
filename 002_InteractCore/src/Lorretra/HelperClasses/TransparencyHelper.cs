/*
 * Immutable two-value pair with value equality. Equals and GetHashCode both use the default
 * equality comparers of the two type arguments, so pairs that are equal also hash alike, and the
 * pair can serve as a dictionary key. ToString formats both values through a format string read
 * from Strings.
 */
namespace App {
internal sealed class ValuePair<TFirst, TSecond>
{
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly TFirst first;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly TSecond second;
  [System.Diagnostics.DebuggerHidden]
  public ValuePair(TFirst firstValue, TSecond secondValue)
  {
    this.first = firstValue;
    this.second = secondValue;
  }

  public TFirst First {
    get {
      return this.first;
    }
  }

  /// <summary>
  /// Returns the second value; the property keeps the name 'actual'.
  /// </summary>
  public TSecond actual {
    get {
      return this.second;
    }
  }

  [System.Diagnostics.DebuggerHidden]
  public override bool Equals(object value)
  {
    ValuePair<TFirst, TSecond> other = value as ValuePair<TFirst, TSecond>;
    if (other != null) {
      if (System.Collections.Generic.EqualityComparer<TFirst>.Default.Equals(first, other.first)) {
        return System.Collections.Generic.EqualityComparer<TSecond>.Default.Equals(second, other.second);
      }
    }
    return ConstantTable.ReadInt(0) != 0;
  }

  [System.Diagnostics.DebuggerHidden]
  public override int GetHashCode()
  {
    System.Collections.Generic.IEqualityComparer<TFirst> firstComparer;
    System.Collections.Generic.IEqualityComparer<TSecond> secondComparer;
    firstComparer = System.Collections.Generic.EqualityComparer<TFirst>.Default;
    secondComparer = System.Collections.Generic.EqualityComparer<TSecond>.Default;
    // Follows a seed-times-multiplier pattern: (seed × m + h(first)) × m + h(second), which wraps
    // on overflow in the default unchecked context. Swapping first and second therefore usually
    // changes the hash.
    return (ConstantTable.ReadInt(4) * ConstantTable.ReadInt(8) + firstComparer.GetHashCode(first)) * ConstantTable.ReadInt(12) + secondComparer.GetHashCode(second);
  }

  [System.Diagnostics.DebuggerHidden]
  public override string ToString()
  {
    System.IFormatProvider provider;
    System.String format;
    System.Object[] args;
    System.Int32 firstIndex;
    System.Object firstValue;
    System.Int32 secondIndex;
    System.Object secondValue;
    System.String firstText;
    System.String secondText;
    provider = null;
    format = Strings.ReadString(1);
    args = new System.Object[ConstantTable.ReadInt(16)];
    firstIndex = ConstantTable.ReadInt(20);
    firstValue = First;
    if (firstValue == null) {
      firstText = null;
    }
    else {
      firstText = firstValue.ToString();
    }
    args[firstIndex] = firstText;
    secondIndex = ConstantTable.ReadInt(24);
    secondValue = actual;
    if (secondValue == null) {
      secondText = null;
    }
    else {
      secondText = secondValue.ToString();
    }
    args[secondIndex] = secondText;
    return System.String.Format(provider, format, args);
  }
}

}
