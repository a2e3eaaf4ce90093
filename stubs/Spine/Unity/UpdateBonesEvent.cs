// Part of the Spine stand-in (spine-unity): holds the handlers of UpdateLocal, UpdateWorld and
// UpdateComplete. The stand-ins cannot name src's UpdateBonesDelegate or ISkeletonAnimation, so a
// handler is kept as any delegate of one parameter; it receives the raising component when that
// fits its parameter type, else null.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Spine.Unity
{
    public sealed class UpdateBonesEvent
    {
        readonly List<Delegate> handlers = new List<Delegate>();

        public static UpdateBonesEvent operator +(UpdateBonesEvent e, Delegate handler)
        {
            e = e ?? new UpdateBonesEvent();
            if (handler != null) e.handlers.Add(handler);
            return e;
        }

        public static UpdateBonesEvent operator -(UpdateBonesEvent e, Delegate handler)
        {
            if (e != null) { int i = e.handlers.LastIndexOf(handler); if (i >= 0) e.handlers.RemoveAt(i); }
            return e;
        }

        internal static void Raise(UpdateBonesEvent e, object animated)
        {
            if (e == null) return;
            foreach (Delegate d in e.handlers.ToArray())
            {
                ParameterInfo[] p = d.Method.GetParameters();
                object[] args = p.Length == 0 ? null : new[] { p[0].ParameterType.IsInstanceOfType(animated) ? animated : null };
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException x) { ExceptionDispatchInfo.Capture(x.InnerException ?? x).Throw(); }
            }
        }
    }
}
