// Stand-in for Unity's UnityEngine.AnimationCurve and UnityEngine.Keyframe (the engine is not here): a curve evaluated linearly between its keys.
namespace UnityEngine
{
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
            System.Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Before the first key and after the last the curve holds the end value (Unity's default Clamp wrap mode).
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            for (int i = 1; i < m_Keys.Length; i++)
            {
                if (time <= m_Keys[i].time)
                {
                    Keyframe from = m_Keys[i - 1];
                    Keyframe to = m_Keys[i];
                    float span = to.time - from.time;
                    if (span <= 0f)
                    {
                        return to.value;
                    }
                    // A straight-line blend between the two keys here; Unity interpolates along a
                    // Hermite curve shaped by each key's tangents.
                    return from.value + (to.value - from.value) * ((time - from.time) / span);
                }
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
