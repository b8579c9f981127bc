using System.Runtime;

#pragma warning disable 1591

/// <summary>Table of 16-bit values indexed by keys within a fixed range.
/// Provides constant time lookups, but a limited size.</summary>
internal struct OffsetShortMap
{
  private readonly int total_nums;
  private readonly int num_offset;
  private readonly int num_elements;
  private readonly short[] values;

  /// <summary>Initialize a table</summary>
  public OffsetShortMap(int total, int offset, int size)
  {
    this.total_nums = total;
    this.num_offset = offset;
    this.num_elements = size;
    this.values = new short[total];
  }

  /// <summary>Initialize a table from key/value pairs</summary>
  public OffsetShortMap(int[] values)
  {
    // Count is the number of pairs given, including duplicates and zero values, not the number of
    // nonzero entries stored.
    this.num_elements = values.Length / 2;
    // Both bounds start at 0, so the range always includes 0. For example, keys {5, 9} give offset
    // 0 and 10 slots.
    int min = 0;
    int max = 0;
    for (int index = 0; index < values.Length; index += 2)
    {
      if (values[index] < min)
        min = values[index];
      else if (values[index] > max)
        max = values[index];
    }
    this.total_nums = max - min + 1;
    this.num_offset = min;
    this.values = new short[this.total_nums];
    for (int index = 0; index < values.Length; index += 2)
      this.Set(values[index], values[index + 1]);
  }

  /// <summary>Insert a value into this table</summary>
  /// <param name="value">Any value, though limited to 16-bits.</param>
  public void Set(int key, int value)
  {
    int index = key - this.num_offset;
    if (index >= this.total_nums || index < 0)
      return;
    // Values are cut to 16 bits. Keys outside the range are ignored.
    this.values[index] = (short) value;
  }

  /// <summary>Determine whether this table contains a particular key.</summary>
  public bool Contains(int key)
  {
    int index = key - this.num_offset;
    if (index >= this.total_nums || index < 0)
      return false;
    // A stored value of 0 is the same as an absent key.
    return this.values[index] != 0;
  }

  /// <summary>Return a value associated with a particular key.</summary>
  public int Get(int key)
  {
    int index = key - this.num_offset;
    if (index >= this.total_nums || index < 0)
      return 0;
    return this.values[index];
  }

  /// <summary>Attempt to return a value associated with a particular key.</summary>
  /// <remarks>This inline method may be faster than Contains/Get separately</remarks>
  [TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
  public bool TryGet(int key, out int value)
  {
    int index = key - this.num_offset;
    if (index >= this.total_nums || index < 0)
    {
      value = 0;
      return false;
    }
    // A stored zero returns false even when the key is in range.
    return (value = this.values[index]) != 0;
  }

  public int Count
  {
    [TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
    get
    {
      return this.num_elements;
    }
  }

  /// <summary>Read the keys of all elements in this table</summary>
  public int[] PresentKeys
  {
    [TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
    get
    {
      // The array is sized from the pair count, which can be larger than the number of nonzero
      // slots. Unfilled entries stay 0.
      int[] present = new int[this.num_elements];
      int count = 0;
      for (int index = 0; index < this.total_nums; ++index)
      {
        if (this.values[index] != 0)
          present[count++] = index + this.num_offset;
      }
      return present;
    }
  }
}
