/*
 * Animates a Text counting from valueBegin to valueEnd over time T. Roll or BeginRoll splits one
 * constant-acceleration motion into segments, each played at its own average speed; Update
 * advances the value every few frames and CheckSegment moves to the next segment or ends. While
 * rolling, lower digits too fast to read are shown as random digits. End snaps the text to
 * valueEnd and runs the optional Lua callback once.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine.UI;


public class SuperWinNumber : MonoBehaviour
{
    #region 定义


    /// <summary>
    /// One displayed digit slot; index 0 in bits is the lowest place, and value is the digit
    /// currently drawn.
    /// </summary>
    public class NumberBit
    {
        public int value;
        public int countdown = 1;

        public void Tick()
        {
            countdown--;
        }
    }

    /// <summary>
    /// One slice of the roll: Ta..Tb is its time window in seconds from the start, Sa..Sb the
    /// values it covers, V its average speed, and fake[j] whether digit j is scrambled during it.
    /// </summary>
    public class SegmentData
    {
        public int Id;
        public bool stop;
        public float Ta;
        public float Tb;
        public float Sa;
        public float Sb;
        public float V;
        public List<bool> fake;

        public void Print()
        {
            string content = string.Format
                (
                    "段号:{0}\t时间:[{1}:{2}]\t面值:[{3}:{4}]\t速度:{5}\t锁位:{6}",
                    Id + 1, Ta.ToString("0.000"), Tb.ToString("0.000"), Sa, Sb, V, GetLockLog()
                );
            Debug.Log(content);
        }

        private string GetLockLog()
        {
            var sb = new System.Text.StringBuilder();
            // Flags are joined lowest digit first with '/' between them, so {true, false} gives
            // "Y/N"; an empty list gives an empty string.
            for (int i = 0; i < fake.Count; i++)
            {
                if (i < fake.Count - 1)
                {
                    sb.Append(fake[i] ? "Y/" : "N/");
                }
                else
                {
                    sb.Append(fake[i] ? "Y" : "N");
                }
            }
            return sb.ToString();
        }
    }

    #endregion

    #region 成员变量


    //小心用,不合理的参数组合会导致执行过程莫名中断
    [Tooltip("日志开关")]
    public bool log = false;

    //-----输入值---------------------------------------

    [Tooltip("初始值(输入值)")]
    public long valueBegin;

    [Tooltip("终止值(输入值)")]
    public long valueEnd;

    [Tooltip("分段数量(输入值)")]
    public int segmentCount = 5;

    [Tooltip("总时间(输入值)")]
    public float T;

    [Tooltip("起始速度(输入值)")]
    public float V0;

    /// <summary>
    /// frameRate and framePerTick set bitMaxSpeed, the speed at and above which the units digit is
    /// scrambled.
    /// </summary>
    [Tooltip("帧率(输入值)")]
    public int frameRate = 60;

    [Tooltip("刷新间隔帧数(输入值)")]
    public int framePerTick = 2;

    //------计算值-------
    [Tooltip("加速度(计算值)")]
    private float A = 0f;
    //--------

    [Tooltip("每段时间(计算值)")]
    private float T1;

    /// <summary>
    /// At 0 UpdateValue recomputes and reloads framePerTick, then counts down, so updates come
    /// every framePerTick + 1 frames.
    /// </summary>
    private int frameCountdown;
    //-------------------------------------------------



    private List<SegmentData> segments = null;
    private SegmentData curSegment = null;
    private double curValue;
    /// <summary>
    /// Time.time when the current segment was selected; UpdateValue measures elapsed time from
    /// here.
    /// </summary>
    private float curSegmentBeginMoment;

    [Tooltip("滚动状态标志(自动控制)")]
    private bool isRolling = false;

    private Text txt;
    private List<NumberBit> bits = new List<NumberBit>();
    private List<int> ints = new List<int>();

    [Tooltip("某一位临界速度(计算值)")]
    private float bitMaxSpeed;

    /// <summary>
    /// Run once by End and then dropped; Stop and the WithoutCallback paths leave it set.
    /// </summary>
    private LuaFunction callback;
    #endregion


    #region Mono事件


    private void Start()
    {
        //本脚本挂载在Text组件上
        CheckComponent();
    }

    private void Update()
    {
        if (isRolling)
        {
            UpdateValue();
            CheckSegment();
        }
    }

    #endregion
    #region 公共函数

    /// <summary>
    /// 计算分段
    /// </summary>
    public void CalcSegments()
    {
        segments = new List<SegmentData>();

        // A solves valueEnd - valueBegin = V0*T + A*T*T/2, so the segments together land on
        // valueEnd: begin 0, end 1000, T 2, V0 0 gives A = 500.
        A = (valueEnd - valueBegin - V0 * T) * 2 / T / T;

        //计算每一段时间
        T1 = T / segmentCount;


        float curT = 0f;
        float curTarget;

        float curV = V0;
        float nextV;

        float curS = valueBegin;
        float curTargetS;


        for (int i = 0; i < segmentCount; i++)
        {
            SegmentData data = new SegmentData();

            //计算下一个速度 即本段速度+加速度*时间
            nextV = curV + A * T1;

            //计算每一段当前段时间终点
            curTarget = curT + T1;

            //根据位移=v0*t+attb
            curTargetS = curS + (curV * T1 + A * T1 * T1 / 2f);

            // Continuing the example with 5 segments (T1 = 0.4): segment 0 covers 0 to 40 at V
            // 100, segment 1 covers 40 to 160 at V 300, and the spans 40, 120, 200, 280, 360 sum
            // to 1000.
            data.Id = i;
            data.Ta = curT;
            data.Tb = curTarget;
            data.Sa = curS;
            data.Sb = curTargetS;
            // V is the segment's average speed, so speed steps up between segments instead of
            // growing smoothly.
            data.V = (curTargetS - curS) / T1;
            data.fake = new List<bool>();

            //计算每位的速度最大值
            bitMaxSpeed = frameRate / framePerTick;
            //倒序 0为最低位

            //计算准备滚动的值需要滚动几位
            int bitCount = CountBits((long)curTargetS);

            // bitMaxSpeed uses integer division, so 60 / 2 gives 30. Digit j is scrambled when V
            // reaches 30 * 10^j: at V 100 the units digit scrambles and the tens digit (threshold
            // 300) shows truly. The flag count is the digit count of Sb.
            for (int j = 0; j < bitCount; j++)
            {
                //计算每一位的速度阈值
                float bitSpeed = bitMaxSpeed * Mathf.Pow(10f, j);
                LogW(string.Format("位:{0}\t速度阈值:{1}\t实际速度:{2}", j, bitSpeed, data.V));
                data.fake.Add(data.V >= bitSpeed);
            }

            if (log)
            {
                data.Print();
            }

            segments.Add(data);

            //每段速度和当前位置累加

            curT = curTarget;
            curV = nextV;
            curS = curTargetS;
        }
    }


    /// <summary>
    /// 开始滚动
    /// </summary>
    public void BeginRoll()
    {
        //檢錯
        if (T <= 0f)
        {
            // A non-positive T would divide by zero in CalcSegments, so the roll does not start.
            Debug.LogError("时间必须为正数!");
            return;
        }

        // CalcSegments must build the list before SelectSegment(0) indexes it, and segmentCount
        // must be at least 1 or that index throws.
        Reset();

        CalcSegments();
        //选择第一段数据
        SelectSegment(0);

        //开始滚动
        isRolling = true;
    }

    /// <summary>
    /// 选择分段 影响滚动速度
    /// </summary>
    /// <param name="id"></param>
    void SelectSegment(int id)
    {
        LogW("切换到分段 " + id);
        // Restarting at Sa discards overshoot from the previous segment, and the new start moment
        // resets UpdateValue's elapsed time to zero.
        curSegment = segments[id];
        curValue = curSegment.Sa;
        curSegmentBeginMoment = Time.time;
    }

    /// <summary>
    /// 检查分段停止
    /// </summary>
    private void CheckSegment()
    {
        // A segment whose Sb equals Sa, as when begin and end match and V0 is 0, passes this test
        // on its first check.
        if (curValue >= curSegment.Sb)
        {
            if (curSegment.Id >= segmentCount - 1)
            {
                //到达末尾 停止
                End();
            }
            else
            {
                //切换下一分段
                SelectSegment(curSegment.Id + 1);
            }
        }
    }

    /// <summary>
    /// 正常结束老虎机
    /// </summary>
    public void End()
    {
        EndWithoutCallback();

        if (callback != null)
        {
            LogW("SuperWinNumber执行回调");
            callback.Call();
            callback = null;
        }
    }

    /// <summary>
    /// 不执行回调的结束
    /// </summary>
    public void EndWithoutCallback()
    {
        LogW("SuperWinNumber结束");

        isRolling = false;
        // Snapping to valueEnd makes the final text exact whatever float drift the segments built
        // up.
        curValue = valueEnd;
        txt.text = string.Format("{0:N0}", valueEnd);
    }

    /// <summary>
    /// 滚动中显示当前值
    /// </summary>
    /// <param name="value"></param>
    private void ShowValue(float value)
    {
        txt.text = MakeFakeNumber(value);
    }

    /// <summary>
    /// 每帧更新当前值
    /// </summary>
    private void UpdateValue()
    {
        if (frameCountdown == 0)
        {
            float delta = Time.time - curSegmentBeginMoment;
            // Linear inside a segment: Sa 40, V 300 and 0.2 s elapsed give 100.
            curValue = curSegment.Sa + curSegment.V * delta;
            ShowValue((float)curValue);
            frameCountdown = framePerTick;
        }
        else
        {
            frameCountdown--;
        }
    }

    /// <summary>
    /// 日志开关控制日志
    /// </summary>
    /// <param name="content"></param>
    private void LogW(string content)
    {
        if (log)
        {
            Debug.LogWarning(content);
        }
    }

    /// <summary>
    /// 制作假按位滚动数
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private string MakeFakeNumber(float value)
    {
        //缓存value 假数缓存
        long valueInt = (long)value;
        

        //计算当前值的位数
        int digitCount = CountBits(valueInt);

        //当前bits数组位数不够则补充bits数组
        while (bits.Count < digitCount)
        {
            // New slots start with a random digit that no existing slot shows.
            NumberBit bit = new NumberBit();
            bit.value = GetRandomBeginValueFromPool();
            bits.Add(bit);
        }

        //清空缓存
        ints.Clear();

        //临时索引10指数
        long placeValue = 1;

        // Splits the value into digits, lowest first, stopping once placeValue exceeds it: 345
        // gives 5, 4, 3. A value below 1 gives digitCount 0, and the text shows 0.
        while (true)
        {
            //求个位数字
            int digit = (int)(valueInt / placeValue % 10L);

            //小心个位0入数组
            if (valueInt == 0)
            {
                ints.Add(0);
                break;
            }
            else if ((valueInt >= placeValue) && (digit >= 0))
            {
                ints.Add(digit);
                placeValue *= 10;
            }
            else
            {
                break;
            }

        }


        //处理假数 倒序 0为最低位
        for (int i = 0; i < digitCount; i++)
        {
            //最高两位显示真数
            if (i == (digitCount - 1) || i == (digitCount - 2))
            {
                // The two highest digits always show truly, so values of one or two digits are
                // never scrambled.
                bits[i].value = ints[i];
            }
            else
            {
                //如果当前阶段为假 则随机数字字典中取数值
                if (curSegment.fake[i])
                {
                    // Only digits flagged for the current segment draw a new random digit on each
                    // update.
                    bits[i].Tick();
                    bits[i].value = GetRandomBeginValueFromPool();
                }
                //否则显示真值
                else
                {
                    bits[i].value = ints[i];
                }
            }
        }

        //按位拼回数值
        long fakeValue = 0;
        for (int i = 0; i < digitCount; i++)
        {
            // Digits are recombined by place value; N0 then adds the current culture's group
            // separators, so 1234567 shows as 1,234,567 under en-US.
            fakeValue += bits[i].value * (long)Mathf.Pow(10f, i);
        }

        //处理钱逗号分割
        return string.Format("{0:N0}", fakeValue);
    }


    #region 随机数字字典


    private void ResetRandomPool()
    {
        randomValuePool = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    }

    /// <summary>
    /// 10个数字字典中取不重复于当前数的随机数字
    /// </summary>
    /// <returns></returns>
    int GetRandomBeginValueFromPool()
    {
        ResetRandomPool();

        // Removing every digit now in bits, including the one being replaced, makes the draw
        // differ from all of them; if all ten are taken the full pool is used. Random.Range with
        // ints excludes the upper bound.
        foreach (NumberBit bit in bits)
        {
            //去掉已经用过的数
            randomValuePool.Remove(bit.value);
        }

        if (randomValuePool.Count == 0)
        {
            ResetRandomPool();
        }

        int index = Random.Range(0, randomValuePool.Count);
        return randomValuePool[index];
    }

    #endregion
    List<int> randomValuePool;


    //新滚动数字 含重置
    public void Reset()
    {
        bits.Clear();

        //刷新数字字典
        ResetRandomPool();
    }

    /// <summary>
    /// 无动画设置数值
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(long value)
    {       
        Debug.LogWarning(string.Format("SuperWinNumber:SetValue {0}", value));

        // Repeated here and in Roll so txt is found even when called before Start.
        CheckComponent();

        bits.Clear();
        isRolling = false;
        valueBegin = value;
        valueEnd = value;
        curValue = value;

        txt.text = string.Format("{0:N0}", valueBegin);
    }

    /// <summary>
    /// 滚动数字
    /// </summary>
    /// <param name="valueBegin"></param>
    /// <param name="valueEnd"></param>
    /// <param name="time"></param>
    /// <param name="callback"></param>
    public void Roll(long valueBegin, long valueEnd, float time, LuaFunction callback = null)
    {
        Debug.LogWarning(string.Format("SuperWinNumber:Roll valueBegin = {0} valueEnd = {1} time = {2}", valueBegin, valueEnd, time));

        CheckComponent();

        bits.Clear();
        this.callback = callback;
        this.valueBegin = valueBegin;
        this.valueEnd = valueEnd;
        T = time;

        BeginRoll();
    }

    /// <summary>
    /// 结束滚动,中断  不会执行callback回调
    /// </summary>
    public void Stop()
    {
        // Only halts updates: the text keeps its last, possibly scrambled, value and curValue is
        // not snapped.
        isRolling = false;
    }

    /// <summary>
    /// 结束滚动,正常结束 会执行callback回调
    /// </summary>
    public void StopToEnd()
    {
        End();
    }

    /// <summary>
    /// 结束滚动,正常结束 不会执行callback回调
    /// </summary>
    public void StopToEndWithoutCallback()
    {
        EndWithoutCallback();
    }

    /// <summary>
    /// 获取当前显示的值
    /// </summary>
    /// <returns></returns>
    public string GetCurrentValue()
    {

        // The underlying value truncated to a whole number, not the scrambled digits in the text.
        return ((long)curValue).ToString();
    }

    /// <summary>
    /// Tetx组件检错
    /// </summary>
    private void CheckComponent()
    {
        txt = GetComponent<Text>();
    }

    /// <summary>
    /// 算出10的指数
    /// </summary>
    /// <param name="intValue"></param>
    /// <returns></returns>
    private int CountBits(long intValue)
    {
        // Counts decimal digits of a positive value: 1000 gives 4, while 0 and negatives give 0.
        int digitCount = 0;
        while (intValue >= 1)
        {
            intValue /= 10;
            digitCount++;
        }
        return digitCount;
    }
    #endregion
}
