/*
 * Holds a machine's settings as parallel name and value lists, edited per component. Each lookup
 * scans the names in order and returns the value at the same index as the first match.
 */
using UnityEngine;

using System.Collections.Generic;

public class MachineCfg : MonoBehaviour
{
    public int rollingSpeed;
    public int minRollingLoopCnt;

    public List<string> curveNames;
    public List<AnimationCurve> curves;

    public List<string> paramNames;
    public List<int> parameters;

    public AnimationCurve GetCurve(string name)
    {
        int index = -1;
        for (int i = 0; i < curveNames.Count; i++)
        {
            if (curveNames[i] == name)
            {
                index = i;
                break;
            }
        }
        // An unknown curve name returns null rather than throwing.
        if (index == -1)
        {
            return null;
        }

        return curves[index];
    }

    public int GetParameter(string name)
    {
        int index = -1;
        for (int i = 0; i < paramNames.Count; i++)
        {
            if (paramNames[i] == name)
            {
                index = i;
                break;
            }
        }
        // An unknown name returns -1, which a caller cannot tell apart from a stored value of -1.
        if (index == -1)
        {
            return -1;
        }

        return parameters[index];
    }
}
