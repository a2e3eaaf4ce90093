/// <summary>
/// Saves a PipTownData as its single favoriteColor value and reads it back into the same field. It
/// is also written nested inside PipData records.
/// </summary>
public class ES2UserType_PipTownData : ES2Type
{
	public ES2UserType_PipTownData() : base(typeof(PipTownData))
	{}
	
	public override void Write(object obj, ES2Writer writer)
	{
	    PipTownData data = (PipTownData)obj;
		writer.Write<UnityEngine.Color>((data.favoriteColor));
	}
	
	public override object Read(ES2Reader reader)
	{
		PipTownData data = new PipTownData();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    PipTownData data = (PipTownData)c;
		data.favoriteColor = reader.Read<UnityEngine.Color>();
	}
}
