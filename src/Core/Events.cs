using System;
using System.Collections.Generic;

namespace ObriRa.Core
{
    /// <summary>
    /// Hands out the one instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : new();
    }

    public delegate bool LoadedEventHandler(ref bool bRet);

    /// <summary>
    /// Publish calls every subscriber in the order of subscription, passing one bRet by ref.
    /// </summary>
    public abstract class LoadedEvent
    {
        private readonly List<LoadedEventHandler> handlers = new List<LoadedEventHandler>();

        public void Subscribe(LoadedEventHandler handler)
        {
            handlers.Add(handler);
        }

        public void Publish(bool bRet)
        {
            foreach (var handler in handlers.ToArray())
            {
                handler(ref bRet);
            }
        }
    }

    /// <summary>
    /// The board's print parameters are ready to be read.
    /// </summary>
    public class ParamLoadedEvent : LoadedEvent { }

    /// <summary>
    /// The board's head modules are ready to be read.
    /// </summary>
    public class ProjectLoadedEvent : LoadedEvent { }

    /// <summary>
    /// Asks the motion control to move or stop an axis.
    /// </summary>
    public class MoveControlEvent
    {
        private readonly List<Action<MoveInfo>> handlers = new List<Action<MoveInfo>>();

        public void Subscribe(Action<MoveInfo> handler)
        {
            handlers.Add(handler);
        }

        public void Publish(MoveInfo info)
        {
            foreach (var handler in handlers.ToArray())
            {
                handler(info);
            }
        }
    }

    public enum MoveType
    {
        STOP
    }

    public class MoveInfo
    {
        public MoveInfo(string axis, MoveType type, double value)
        {
            Axis = axis;
            Type = type;
            Value = value;
        }

        public string Axis { get; }
        public MoveType Type { get; }
        public double Value { get; }
    }
}
