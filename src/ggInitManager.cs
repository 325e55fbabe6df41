/*
 * Queues initialization callbacks with a priority and runs them in one batch. Register only stores
 * each callback. Init sorts them by ascending value, calls each one, then empties the queue. Lower
 * numbers run first, and callbacks registered after Init wait for the next call.
 */
using System.Collections.Generic;

// This class should be used to init things with priority

public class ggInitManager
{
    public delegate void InitDelegate();

    public const uint HighestPriority = 0;
    public const uint HighPriority = uint.MaxValue / 4;
    public const uint MediumPriority = uint.MaxValue / 2;
    public const uint LowPriority = 3221225470u;
    public const uint LowestPriority = uint.MaxValue;

    private static List<KeyValuePair<InitDelegate, uint>> mDelegateList = new List<KeyValuePair<InitDelegate, uint>>(32);

    private static int Compare(KeyValuePair<InitDelegate, uint> x, KeyValuePair<InitDelegate, uint> y)
    {
        return x.Value.CompareTo(y.Value);
    }

    public static void Register(InitDelegate a_InitDelegate, uint a_Priority)
    {
        mDelegateList.Add(new KeyValuePair<InitDelegate, uint>(a_InitDelegate, a_Priority));
    }

    public static void Init()
    {
        // List.Sort is not stable, so callbacks that share a priority have no guaranteed order.
        mDelegateList.Sort(Compare);

        foreach (KeyValuePair<InitDelegate, uint> i in mDelegateList)
        {
            i.Key();
        }

        mDelegateList.Clear();
    }
}
