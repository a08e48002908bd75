using System;

namespace Fensatix.Interact.Data.Outlook
{
  /// <summary>Contains event data associated with the raising of an event with a generic value.</summary>
  public class EventArgs<T> : EventArgs
  {
    /// <summary>Generic value.</summary>
    private readonly T val;
    /// <summary>Returns the value.</summary>
    public T Value { get { return val; } }

    /// <summary>Initializes a new instance of the <see cref="EventArgs{T}"/> class.</summary>
    /// <param name="aValue">Value associated with the event.</param>
    public EventArgs(T aValue)
    {
      val = aValue;
    }
  }
}
