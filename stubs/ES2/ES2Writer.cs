// Stand-in for Easy Save 2 (ES2Writer): writes values through their registered ES2Type into a
// BinaryWriter; arrays and lists are a count (-1 for null) followed by the elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ES2Writer
{
    public BinaryWriter writer;

    internal ES2Writer(Stream stream) { writer = new BinaryWriter(stream); }

    public void Write<T>(T param) { WriteValue(param, typeof(T)); }
    public void Write<T>(T[] param) { WriteValue(param, typeof(T[])); }
    public void Write<T>(List<T> param) { WriteValue(param, typeof(List<T>)); }

    internal void WriteValue(object value, Type t)
    {
        ES2Type es2 = ES2TypeManager.GetES2Type(t);
        if (es2 != null) { es2.Write(value, this); return; }
        Type elem = ES2TypeManager.ElementType(t);
        if (elem == null) throw ES2TypeManager.Unsupported(t);
        IList list = (IList)value;
        if (list == null) { writer.Write(-1); return; }
        writer.Write(list.Count);
        foreach (object item in list) WriteValue(item, elem);
    }
}
