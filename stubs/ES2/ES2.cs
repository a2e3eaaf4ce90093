// Stand-in for Easy Save 2 (ES2): Save/Load/Exists/Delete with paths "file?tag=name". A relative file
// lives under Application.persistentDataPath. File format: "ES2STANDIN1", an entry count, then per
// entry its tag ("" for a tag-less whole-file value), the saved type's name and the bytes its ES2Type wrote.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ES2
{
    const string Magic = "ES2STANDIN1";
    public static bool initialised;

    class Entry { public string tag; public string typeName; public byte[] data; }

    public static void Save<T>(T param, string path)
    {
        string file, tag;
        Parse(path, out file, out tag);
        MemoryStream ms = new MemoryStream();
        ES2Writer w = new ES2Writer(ms);
        w.WriteValue(param, typeof(T));
        w.writer.Flush();
        Entry entry = new Entry { tag = tag ?? "", typeName = TypeName(typeof(T)), data = ms.ToArray() };
        List<Entry> entries = tag != null && File.Exists(file) ? ReadFile(file) : new List<Entry>();
        entries.RemoveAll(e => e.tag == entry.tag);
        entries.Add(entry);
        WriteFile(file, entries);
    }

    public static T Load<T>(string path)
    {
        string file, tag;
        Parse(path, out file, out tag);
        if (!File.Exists(file)) throw new FileNotFoundException("ES2: cannot load " + path + ": file " + file + " does not exist.", file);
        Entry entry = ReadFile(file).Find(e => e.tag == (tag ?? ""));
        if (entry == null)
            throw new InvalidOperationException(tag == null ? "ES2: file " + file + " holds only tagged values; load one with ?tag=."
                                                            : "ES2: tag '" + tag + "' does not exist in file " + file + ".");
        if (entry.typeName != TypeName(typeof(T)))
            throw new InvalidOperationException("ES2: " + path + " holds a " + entry.typeName + ", not a " + TypeName(typeof(T)) + ".");
        using (MemoryStream ms = new MemoryStream(entry.data))
            return (T)new ES2Reader(ms).ReadValue(typeof(T));
    }

    public static bool Exists(string path)
    {
        string file, tag;
        Parse(path, out file, out tag);
        if (!File.Exists(file)) return false;
        return tag == null || ReadFile(file).Exists(e => e.tag == tag);
    }

    public static void Delete(string path)
    {
        string file, tag;
        Parse(path, out file, out tag);
        if (!File.Exists(file)) return;
        if (tag == null) { File.Delete(file); return; }
        List<Entry> entries = ReadFile(file);
        if (entries.RemoveAll(e => e.tag == tag) > 0) WriteFile(file, entries);
    }

    static string TypeName(Type t) { return t.FullName ?? t.Name; }

    static void Parse(string path, out string file, out string tag)
    {
        if (path == null) throw new ArgumentNullException("path");
        tag = null;
        int q = path.IndexOf('?');
        file = q < 0 ? path : path.Substring(0, q);
        // Only the tag parameter is read in this stub; other path parameters, such as encrypt and
        // password, are ignored here, while Easy Save 2 applies them.
        if (q >= 0)
            foreach (string p in path.Substring(q + 1).Split('&'))
                if (p.StartsWith("tag=", StringComparison.Ordinal)) tag = p.Substring(4);
        if (file.Length == 0) file = "defaultFile.txt";
        if (!Path.IsPathRooted(file)) file = Path.Combine(Application.persistentDataPath, file);
    }

    static List<Entry> ReadFile(string file)
    {
        List<Entry> entries = new List<Entry>();
        using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
        {
            try
            {
                if (r.ReadString() != Magic) throw new InvalidDataException("not an ES2 file");
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    Entry e = new Entry { tag = r.ReadString(), typeName = r.ReadString() };
                    e.data = r.ReadBytes(r.ReadInt32());
                    entries.Add(e);
                }
            }
            catch (Exception ex)
            {
                throw new InvalidDataException("ES2: file " + file + " is not a valid save file (" + ex.Message + ").", ex);
            }
        }
        return entries;
    }

    static void WriteFile(string file, List<Entry> entries)
    {
        string dir = Path.GetDirectoryName(file);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        string tmp = file + ".tmp";
        using (BinaryWriter w = new BinaryWriter(File.Create(tmp)))
        {
            w.Write(Magic);
            w.Write(entries.Count);
            foreach (Entry e in entries)
            {
                w.Write(e.tag);
                w.Write(e.typeName);
                w.Write(e.data.Length);
                w.Write(e.data);
            }
        }
        File.Move(tmp, file, true);
    }
}
