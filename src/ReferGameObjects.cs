/*
 * Maps names to referenced objects through a names list and a monos array kept in the same order.
 * Get finds a name's position and passes it to GetByIndex, which takes a 1-based index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReferGameObjects : MonoBehaviour
{
    [HideInInspector]
    public List<string> names;
    [HideInInspector]
    public Object[] monos;

    public Object Get(string n)
    {
        int index = names.IndexOf(n);
        if (index == -1)
        {
            return null;
        }
        // Example: a name at list position 0 becomes index 1, which GetByIndex turns back into
        // monos[0].
        return GetByIndex(index + 1);
    }

    public Object GetByIndex(int index)
    {
        // Indexes run from 1 here, so 0 or anything past Length returns null.
        --index;
        if (index >= 0 && index < monos.Length)
        {
            return monos[index];
        }
        return null;
    }

    public int Length
    {
        get { return monos != null ? monos.Length : 0; }
    }
}
