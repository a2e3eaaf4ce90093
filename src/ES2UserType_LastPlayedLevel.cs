/// <summary>
/// Stores a LastPlayedLevel as SceneName, the QuestType value QType, two Int32 star counts and the
/// Claimed flag, in that order. Both Read overloads end in the two-argument version, which must
/// read the values in the same sequence.
/// </summary>
public class ES2UserType_LastPlayedLevel : ES2Type
{
	public ES2UserType_LastPlayedLevel() : base(typeof(LastPlayedLevel))
	{}
	
	public override void Write(object obj, ES2Writer writer)
	{
	    LastPlayedLevel data = (LastPlayedLevel)obj;
		writer.Write<System.String>((data.SceneName));
		writer.Write<QuestType>((data.QType));
		writer.Write<System.Int32>((data.StarsReached));
		writer.Write<System.Int32>((data.OldStars));
		writer.Write<System.Boolean>((data.Claimed));
	}
	
	public override object Read(ES2Reader reader)
	{
		LastPlayedLevel data = new LastPlayedLevel();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    LastPlayedLevel data = (LastPlayedLevel)c;
		data.SceneName = reader.Read<System.String>();
		data.QType = reader.Read<QuestType>();
		data.StarsReached = reader.Read<System.Int32>();
		data.OldStars = reader.Read<System.Int32>();
		data.Claimed = reader.Read<System.Boolean>();
	}
}
