/*
 * Carries a string Key and an initially empty list of object parameters.
 */
using System.Collections.Generic;

public class ThreadEvent
{
    public string Key;
    public List<object> evParams = new List<object>();
}
