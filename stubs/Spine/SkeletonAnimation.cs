// Spine runtime stand-in: a skeleton animation with no skeleton data. Every animation lasts 1 s ÷ timeScale, a
// finished one gives way to the next queued one, and each animation started is one Debug line.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string AnimationName { get; internal set; }
        internal float m_Time, m_Delay;
    }

    public class AnimationState
    {
        readonly GameObject m_Owner;
        readonly Queue<TrackEntry> m_Queue = new Queue<TrackEntry>();
        internal TrackEntry m_Current;

        internal AnimationState(GameObject owner) { m_Owner = owner; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            m_Queue.Clear();
            return Begin(new TrackEntry { AnimationName = animationName });
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { AnimationName = animationName, m_Delay = delay };
            if (m_Current == null) return Begin(entry);
            m_Queue.Enqueue(entry);
            return entry;
        }

        internal void Update(float delta)
        {
            if (m_Current == null) return;
            m_Current.m_Time += delta;
            if (m_Queue.Count > 0 && m_Current.m_Time >= (m_Queue.Peek().m_Delay > 0 ? m_Queue.Peek().m_Delay : 1))
                Begin(m_Queue.Dequeue());
        }

        TrackEntry Begin(TrackEntry entry)
        {
            m_Current = entry;
            Debug.Log("Spine " + m_Owner.name + ": " + entry.AnimationName);
            return entry;
        }
    }

    public class Skeleton { }
    public class AtlasPage { }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object { }
    public class MeshGenerator { }

    public class SkeletonAnimation : MonoBehaviour
    {
        AnimationState m_State;
        public float timeScale = 1;

        public AnimationState state => m_State ?? (m_State = new AnimationState(gameObject));
        public string AnimationName => state.m_Current?.AnimationName;

        void Update() => state.Update(Time.deltaTime * timeScale);
    }
}
