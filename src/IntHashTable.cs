using System.Runtime;

#pragma warning disable 1591

/// <summary>Integer hash table with a fixed capacity.
/// Provides constant time lookups, but a limited size.</summary>
internal sealed class IntHashTable
{
  /// <summary>
  /// Number of keys added; Add stops accepting keys once this reaches maximum_size.
  /// </summary>
  private int element_count;
  private int maximum_size;
  private int free_count;
  internal int[] keys;
  internal int[] values;
  internal int[] links;

  /// <summary>Initialize an integer hash table</summary>
  public IntHashTable(int maximumSize = 6)
  {
    this.maximum_size = maximumSize;
    this.Reset();
  }

  /// <summary>Reinitialize/clear this hash table</summary>
  internal void Reset()
  {
    // Slots below maximum_size are hash buckets and slots from maximum_size up are overflow cells,
    // so doubling the size leaves one cell per possible element.
    int size = this.maximum_size + this.maximum_size;
    this.keys = new int[size];
    this.values = new int[size];
    this.links = new int[size];
    this.element_count = 0;
    // Next unused overflow slot. It starts at maximum_size, so a link of 0 can mean "end of
    // chain", since no overflow slot is ever index 0.
    this.free_count = this.maximum_size;
  }

  /// <summary>Insert a value into this hashtable</summary>
  /// <param name="key">The non-zero key</param>
  public void Add(int key, int value)
  {
    // When the table is full the key is dropped silently and nothing reports it.
    if (this.element_count == this.maximum_size)
      return;
    ++this.element_count;
    // The key is cast to uint first so negative keys still give a bucket in range. For example,
    // with size 6 the key -1 becomes 4294967295, which gives bucket 3.
    int index = (int) ((uint) key % this.maximum_size);
    // A zero key marks an empty slot, so a key of 0 is stored but looks like an empty bucket to
    // later inserts and to ActiveKeys.
    if (this.keys[index] != 0)
    {
      int next;
      // Walk to the last cell of the chain. Duplicate keys are not checked, so each one takes a
      // new cell.
      for (next = this.links[index]; next != 0; next = this.links[index = next])
      {
      }
      next = this.free_count++;
      this.links[index] = next;
      index = next;
    }
    this.values[index] = value;
    this.keys[index] = key;
  }

  /// <summary>Determine whether this hashtable contains a particular key.</summary>
  public bool ContainsKey(int key)
  {
    // A lookup follows the chain from the bucket until the key matches or the link is 0.
    int index = (int) ((uint) key % this.maximum_size);
    while (this.keys[index] != key)
    {
      if ((index = this.links[index]) == 0)
        return false;
    }
    return true;
  }

  /// <summary>Return a value associated with a particular key.</summary>
  public int Get(int key)
  {
    int index = (int) ((uint) key % this.maximum_size);
    while (this.keys[index] != key)
    {
      if ((index = this.links[index]) == 0)
        return 0;
    }
    return this.values[index];
  }

  /// <summary>Attempt to return a value associated with a particular key.</summary>
  /// <remarks>This inline method may be faster than ContainsKey/Get separately</remarks>
  [TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
  public bool TryGetValue(int key, out int value)
  {
    value = 0;
    int index = (int) ((uint) key % this.maximum_size);
    while (this.keys[index] != key)
    {
      if ((index = this.links[index]) == 0)
        return false;
    }
    value = this.values[index];
    return true;
  }

  public int Count
  {
    [TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
    get
    {
      return this.element_count;
    }
  }

  /// <summary>Read the keys of all elements in this hashtable</summary>
  public int[] ActiveKeys
  {
    [TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
    get
    {
      int[] active = new int[this.element_count];
      int count = 0;
      // The bucket slots and the overflow cells in use, up to free_count, are scanned.
      for (int index = 0; index < this.free_count; ++index)
      {
        if (this.keys[index] != 0)
          active[count++] = this.keys[index];
      }
      return active;
    }
  }
}
