/*
 * Holds a per-object string list, serialized as a public field, starting empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstanceMemory : MonoBehaviour
{
    public List<string> variables = new List<string>();

    public InstanceMemory()
    {

    }
}
