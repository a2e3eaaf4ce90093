/// <summary>
/// Stores the three objective flags of a PipRunnerData as Booleans, A then B then C, and restores
/// them in the same order. PipData's serializer embeds this record inside its own stream.
/// </summary>
public class ES2UserType_PipRunnerData : ES2Type
{
	public ES2UserType_PipRunnerData() : base(typeof(PipRunnerData))
	{}
	
	public override void Write(object obj, ES2Writer writer)
	{
	    PipRunnerData data = (PipRunnerData)obj;
		writer.Write<System.Boolean>((data.ObjectiveA_Finished));
		writer.Write<System.Boolean>((data.ObjectiveB_Finished));
		writer.Write<System.Boolean>((data.ObjectiveC_Finished));
	}
	
	public override object Read(ES2Reader reader)
	{
		PipRunnerData data = new PipRunnerData();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    PipRunnerData data = (PipRunnerData)c;
		data.ObjectiveA_Finished = reader.Read<System.Boolean>();
		data.ObjectiveB_Finished = reader.Read<System.Boolean>();
		data.ObjectiveC_Finished = reader.Read<System.Boolean>();
	}
}
