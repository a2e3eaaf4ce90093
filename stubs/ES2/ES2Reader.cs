// Stand-in for Easy Save 2 (ES2Reader): reads values back through their registered ES2Type, in
// the format ES2Writer writes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ES2Reader
{
    public BinaryReader reader;

    internal ES2Reader(Stream stream) { reader = new BinaryReader(stream); }

    public T Read<T>() { return (T)ReadValue(typeof(T)); }
    public T[] ReadArray<T>() { return (T[])ReadValue(typeof(T[])); }

    public T[] ReadArray<T>(ES2Type type)
    {
        int n = reader.ReadInt32();
        if (n < 0) return null;
        T[] result = new T[n];
        for (int i = 0; i < n; i++) result[i] = (T)FromRaw(type.Read(this), typeof(T));
        return result;
    }

    internal object ReadValue(Type t)
    {
        ES2Type es2 = ES2TypeManager.GetES2Type(t);
        if (es2 != null) return FromRaw(es2.Read(this), t);
        Type elem = ES2TypeManager.ElementType(t);
        if (elem == null) throw ES2TypeManager.Unsupported(t);
        int n = reader.ReadInt32();
        if (n < 0) return null;
        IList list = t.IsArray ? Array.CreateInstance(elem, n) : (IList)Activator.CreateInstance(t);
        for (int i = 0; i < n; i++)
        {
            object item = ReadValue(elem);
            if (t.IsArray) list[i] = item; else list.Add(item);
        }
        return list;
    }

    // The System.Enum serializer reads the raw number; turn it into the wanted enum.
    static object FromRaw(object value, Type t)
    {
        if (t.IsEnum && value != null && !t.IsInstanceOfType(value)) return Enum.ToObject(t, value);
        return value;
    }
}
