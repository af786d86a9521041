// Stand-in for Unity's Playables and Timeline (UnityEngine.Playables, UnityEngine.Timeline) as the Spine flip clip uses them.
using System;

namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
    }

    public class PlayableBehaviour : ICloneable
    {
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    public struct Playable
    {
        internal PlayableBehaviour behaviour;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        private T behaviour;

        /// <summary>
        /// The graph and inputCount are ignored in this stub, unlike Unity, which creates the
        /// playable inside that graph with that many inputs.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            return new ScriptPlayable<T> { behaviour = template == null ? new T() : (T)template.Clone() };
        }

        public T GetBehaviour()
        {
            return behaviour;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable { behaviour = playable.behaviour };
        }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            return new ScriptPlayable<T> { behaviour = (T)playable.behaviour };
        }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps
    {
        None = 0
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }
}
