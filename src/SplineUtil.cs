using UnityEngine;

public class SplineUtil
{
    /// <summary>
    /// 인덱스의 최대, 최소 값 범위를 지정
    /// </summary>
    /// <param name="idx">Index.</param>
    /// <param name="len">Length.</param>
    public static int ClampIndex(int idx, int len)
    {
        if (idx < 0)
            idx = 0;
        else if (idx > (len - 1))
            idx = (len - 1);
        return idx;
    }

    /// <summary>
    /// 인덱스의 최대, 최소 값 범위를 넘어 갔을 때, 
    /// idx는 맨 목에서, index - 1은 맨 앞에서 계산되며 양 끝에서 루프한다.
    /// </summary>
    /// <param name="idx">Index.</param>
    /// <param name="len">Length.</param>
    public static int WrapIndex(int idx, int len)
    {
        // A negative idx is counted back from the end. For example, -1 with len 5 gives 4.
        if (idx < 0)
            idx = (len + (idx % len)) % len;
        else if (idx >= (len - 1))
            idx %= len;

        return idx;
    }

    /// <summary>
    /// 위치의 최대, 최소 값 범위를 SplineWrapMode값에 따라 지정
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="len">Length.</param>
    public static float WrapPosition(BaseSpline.SplineWrapMode wrapmode, float pos, float len)
    {
        switch (wrapmode)
        {
        case BaseSpline.SplineWrapMode.Loop:
            if (pos < 0)
            {
                // Shifts by whole lengths into range. For example, with len 1, -2.5 gives count 3
                // and ends at 0.5, and 2.5 also ends at 0.5.
                int count = (int)(-pos / len) + 1;
                pos += count * len;
            }
            else if (pos >= len)
            {
                int count = (int)(pos / len);
                pos -= count * len;
            }
            break;
        case BaseSpline.SplineWrapMode.PingPong:
            if (pos < 0)
            {
                int count = (int)(-pos / len) + 1;
                // An even count keeps the direction, while an odd count mirrors the position from
                // the far end.
                if (count % 2 == 0)
                    pos += count * len;
                else
                    pos = len - (pos + count * len);
            }
            else if (pos >= len)
            {
                int count = (int)(pos / len);
                if (count % 2 == 0)
                    pos -= count * len;
                else
                    pos = len - (pos - count * len);
            }
            break;
        // Gives the same result as Loop.
        case BaseSpline.SplineWrapMode.Repeat:
            if (pos < 0)
            {
                int count = (int)(-pos / len) + 1;
                pos += count * len;
            }
            else if (pos >= len)
            {
                int count = (int)(pos / len);
                pos -= count * len;
            }
            break;
        // Clamps to [0, len]. A position equal to len is kept, unlike the other modes.
        case BaseSpline.SplineWrapMode.Once:
            if (pos < 0)
            {
                pos = 0;
            }
            else if (pos > len)
            {
                pos = len;
            }
            break;
        }
        return pos;
    }
}
