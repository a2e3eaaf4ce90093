// Stand-in for Easy Save 2's built-in serializers (ES2_*) that ES2Init registers: primitives,
// string, DateTime, Enum, object and the Unity value types really write and read their values.
using System;
using UnityEngine;

public sealed class ES2_bool : ES2Type
{
    public ES2_bool() : base(typeof(bool)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((bool)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadBoolean(); }
}

public sealed class ES2_byte : ES2Type
{
    public ES2_byte() : base(typeof(byte)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((byte)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadByte(); }
}

public sealed class ES2_sbyte : ES2Type
{
    public ES2_sbyte() : base(typeof(sbyte)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((sbyte)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadSByte(); }
}

public sealed class ES2_char : ES2Type
{
    public ES2_char() : base(typeof(char)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((ushort)(char)data); }
    public override object Read(ES2Reader reader) { return (char)reader.reader.ReadUInt16(); }
}

public sealed class ES2_decimal : ES2Type
{
    public ES2_decimal() : base(typeof(decimal)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((decimal)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadDecimal(); }
}

public sealed class ES2_double : ES2Type
{
    public ES2_double() : base(typeof(double)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((double)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadDouble(); }
}

public sealed class ES2_float : ES2Type
{
    public ES2_float() : base(typeof(float)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((float)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadSingle(); }
}

public sealed class ES2_int : ES2Type
{
    public ES2_int() : base(typeof(int)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((int)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt32(); }
}

public sealed class ES2_uint : ES2Type
{
    public ES2_uint() : base(typeof(uint)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((uint)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadUInt32(); }
}

public sealed class ES2_long : ES2Type
{
    public ES2_long() : base(typeof(long)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((long)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt64(); }
}

public sealed class ES2_ulong : ES2Type
{
    public ES2_ulong() : base(typeof(ulong)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((ulong)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadUInt64(); }
}

public sealed class ES2_short : ES2Type
{
    public ES2_short() : base(typeof(short)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((short)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt16(); }
}

public sealed class ES2_ushort : ES2Type
{
    public ES2_ushort() : base(typeof(ushort)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((ushort)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadUInt16(); }
}

// A null string is kept apart from "" by a leading flag.
public sealed class ES2_string : ES2Type
{
    public ES2_string() : base(typeof(string)) { }
    public override void Write(object data, ES2Writer writer)
    {
        writer.writer.Write(data != null);
        if (data != null) writer.writer.Write((string)data);
    }
    public override object Read(ES2Reader reader) { return reader.reader.ReadBoolean() ? reader.reader.ReadString() : null; }
}

public sealed class ES2_DateTime : ES2Type
{
    public ES2_DateTime() : base(typeof(DateTime)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write(((DateTime)data).ToBinary()); }
    public override object Read(ES2Reader reader) { return DateTime.FromBinary(reader.reader.ReadInt64()); }
}

// Any enum, as its number; ES2Reader turns the number into the requested enum type.
public sealed class ES2_Enum : ES2Type
{
    public ES2_Enum() : base(typeof(Enum)) { }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write(Convert.ToInt64(data)); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt64(); }
}

// A value typed as object: its runtime type's name, then the value through that type's serializer.
public sealed class ES2_object : ES2Type
{
    public ES2_object() : base(typeof(object)) { }
    public override void Write(object data, ES2Writer writer)
    {
        if (data == null) { writer.writer.Write(""); return; }
        Type t = data.GetType();
        if (t == typeof(object)) throw ES2TypeManager.Unsupported(t);
        writer.writer.Write(t.AssemblyQualifiedName);
        writer.WriteValue(data, t);
    }
    public override object Read(ES2Reader reader)
    {
        string name = reader.reader.ReadString();
        if (name.Length == 0) return null;
        Type t = Type.GetType(name);
        if (t == null) throw new InvalidOperationException("ES2: saved type " + name + " was not found.");
        return reader.ReadValue(t);
    }
}

public sealed class ES2_Vector2 : ES2Type
{
    public ES2_Vector2() : base(typeof(Vector2)) { }
    public override void Write(object data, ES2Writer writer) { Vector2 v = (Vector2)data; ES2Floats.Write(writer, v.x, v.y); }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 2); return new Vector2(f[0], f[1]); }
}

public sealed class ES2_Vector3 : ES2Type
{
    public ES2_Vector3() : base(typeof(Vector3)) { }
    public override void Write(object data, ES2Writer writer) { Vector3 v = (Vector3)data; ES2Floats.Write(writer, v.x, v.y, v.z); }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 3); return new Vector3(f[0], f[1], f[2]); }
}

public sealed class ES2_Vector4 : ES2Type
{
    public ES2_Vector4() : base(typeof(Vector4)) { }
    public override void Write(object data, ES2Writer writer) { Vector4 v = (Vector4)data; ES2Floats.Write(writer, v.x, v.y, v.z, v.w); }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 4); return new Vector4(f[0], f[1], f[2], f[3]); }
}

public sealed class ES2_Quaternion : ES2Type
{
    public ES2_Quaternion() : base(typeof(Quaternion)) { }
    public override void Write(object data, ES2Writer writer) { Quaternion q = (Quaternion)data; ES2Floats.Write(writer, q.x, q.y, q.z, q.w); }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 4); return new Quaternion(f[0], f[1], f[2], f[3]); }
}

public sealed class ES2_Color : ES2Type
{
    public ES2_Color() : base(typeof(Color)) { }
    public override void Write(object data, ES2Writer writer) { Color c = (Color)data; ES2Floats.Write(writer, c.r, c.g, c.b, c.a); }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 4); return new Color(f[0], f[1], f[2], f[3]); }
}

public sealed class ES2_Color32 : ES2Type
{
    public ES2_Color32() : base(typeof(Color32)) { }
    public override void Write(object data, ES2Writer writer)
    {
        Color32 c = (Color32)data;
        writer.writer.Write(c.r); writer.writer.Write(c.g); writer.writer.Write(c.b); writer.writer.Write(c.a);
    }
    public override object Read(ES2Reader reader)
    {
        System.IO.BinaryReader r = reader.reader;
        return new Color32(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte());
    }
}

public sealed class ES2_Rect : ES2Type
{
    public ES2_Rect() : base(typeof(Rect)) { }
    public override void Write(object data, ES2Writer writer) { Rect v = (Rect)data; ES2Floats.Write(writer, v.x, v.y, v.width, v.height); }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 4); return new Rect(f[0], f[1], f[2], f[3]); }
}

public sealed class ES2_Bounds : ES2Type
{
    public ES2_Bounds() : base(typeof(Bounds)) { }
    public override void Write(object data, ES2Writer writer)
    {
        Bounds b = (Bounds)data;
        ES2Floats.Write(writer, b.center.x, b.center.y, b.center.z, b.size.x, b.size.y, b.size.z);
    }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 6); return new Bounds(new Vector3(f[0], f[1], f[2]), new Vector3(f[3], f[4], f[5])); }
}

public sealed class ES2_Matrix4x4 : ES2Type
{
    public ES2_Matrix4x4() : base(typeof(Matrix4x4)) { }
    public override void Write(object data, ES2Writer writer)
    {
        Matrix4x4 m = (Matrix4x4)data;
        ES2Floats.Write(writer, m.m00, m.m10, m.m20, m.m30, m.m01, m.m11, m.m21, m.m31, m.m02, m.m12, m.m22, m.m32, m.m03, m.m13, m.m23, m.m33);
    }
    public override object Read(ES2Reader reader)
    {
        float[] f = ES2Floats.Read(reader, 16);
        return new Matrix4x4 { m00 = f[0], m10 = f[1], m20 = f[2], m30 = f[3], m01 = f[4], m11 = f[5], m21 = f[6], m31 = f[7],
                               m02 = f[8], m12 = f[9], m22 = f[10], m32 = f[11], m03 = f[12], m13 = f[13], m23 = f[14], m33 = f[15] };
    }
}

public sealed class ES2_GradientAlphaKey : ES2Type
{
    public ES2_GradientAlphaKey() : base(typeof(GradientAlphaKey)) { }
    public override void Write(object data, ES2Writer writer) { GradientAlphaKey k = (GradientAlphaKey)data; ES2Floats.Write(writer, k.alpha, k.time); }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 2); return new GradientAlphaKey(f[0], f[1]); }
}

public sealed class ES2_GradientColorKey : ES2Type
{
    public ES2_GradientColorKey() : base(typeof(GradientColorKey)) { }
    public override void Write(object data, ES2Writer writer)
    {
        GradientColorKey k = (GradientColorKey)data;
        ES2Floats.Write(writer, k.color.r, k.color.g, k.color.b, k.color.a, k.time);
    }
    public override object Read(ES2Reader reader) { float[] f = ES2Floats.Read(reader, 5); return new GradientColorKey(new Color(f[0], f[1], f[2], f[3]), f[4]); }
}

// Plain: these Unity objects are not saved by this stand-in.
public sealed class ES2_Gradient : ES2PlainType { public ES2_Gradient() : base(typeof(Gradient)) { } }
/// <summary>
/// Transform is written as nothing and read back as null here, while Easy Save 2 itself saves a
/// Transform's position, rotation and scale.
/// </summary>
public sealed class ES2_Transform : ES2PlainType { public ES2_Transform() : base(typeof(Transform)) { } }
public sealed class ES2_ES2AutoSaveManager : ES2PlainType { public ES2_ES2AutoSaveManager() : base(typeof(ES2AutoSaveManager)) { } }

// Stand-in for Easy Save 2's auto-save component: does nothing here.
public class ES2AutoSaveManager : MonoBehaviour { }

// Float helpers for the value-type serializers.
static class ES2Floats
{
    public static void Write(ES2Writer writer, params float[] values) { foreach (float v in values) writer.writer.Write(v); }
    public static float[] Read(ES2Reader reader, int n)
    {
        float[] f = new float[n];
        for (int i = 0; i < n; i++) f[i] = reader.reader.ReadSingle();
        return f;
    }
}
