/*
 * Holds inspector-set timings for a stepping spin animation; it has no behaviour, so other code
 * must read these fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 百宝袋转动跳动脚本
/// </summary>
public class ArmoryAnimController : MonoBehaviour
{
    [Tooltip("最小跳动圈数")]
    public int minRounds = 0;
    [Tooltip("终止跳动随机最小次数")]
    public int minStopCount = 0;
    [Tooltip("匀速跳动间隔")]
    public float mainInterval = 0;
    [Tooltip("启动跳动间隔")]
    public List<float> beginIntervals;
    [Tooltip("终止跳动间隔")]
    public List<float> stopIntervals;
}
