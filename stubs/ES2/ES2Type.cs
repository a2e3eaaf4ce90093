// Stand-in for Easy Save 2 (ES2Type, ES2TypeManager): the per-type serializers and the table that
// ES2Init fills. Lookup: exact type, then enums through the System.Enum entry.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ES2Type
{
    public Type type;
    public byte key;

    public ES2Type(Type type) { this.type = type; }

    public abstract void Write(object data, ES2Writer writer);
    public abstract object Read(ES2Reader reader);

    public virtual void Read(ES2Reader reader, object c)
    {
        throw new NotSupportedException("ES2Type for " + type + " does not support reading into an existing object.");
    }
}

/// <summary>Serializer for Unity objects that can't be saved here: writes nothing, reads null (or the default value).</summary>
public abstract class ES2PlainType : ES2Type
{
    protected ES2PlainType(Type type) : base(type) { }
    public override void Write(object data, ES2Writer writer) { }
    public override object Read(ES2Reader reader) { return type.IsValueType ? Activator.CreateInstance(type) : null; }
    public override void Read(ES2Reader reader, object c) { }
}

public static class ES2TypeManager
{
    public static Dictionary<Type, ES2Type> types = new Dictionary<Type, ES2Type>();

    static ES2TypeManager() { PlayerLoop.OnReset += Clear; }

    static void Clear()
    {
        types = new Dictionary<Type, ES2Type>();
        ES2.initialised = false;
    }

    public static ES2Type GetES2Type(Type t)
    {
        if (types == null) return null;
        ES2Type es2;
        if (types.TryGetValue(t, out es2)) return es2;
        if (t.IsEnum && types.TryGetValue(typeof(Enum), out es2)) return es2;
        return null;
    }

    // Element type of a one-dimensional array or List<T>, which are written element-wise.
    internal static Type ElementType(Type t)
    {
        if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
        return null;
    }

    internal static Exception Unsupported(Type t)
    {
        if (types == null || types.Count == 0)
            return new InvalidOperationException("ES2 does not support type " + t + ": no types are registered (ES2Init.Init() has not run).");
        return new NotSupportedException("ES2 does not support type " + t + ": it is not in ES2TypeManager.types (register an ES2Type for it in ES2Init).");
    }
}
