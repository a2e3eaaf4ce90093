/// <summary>
/// Serializes a PipData in twelve positional steps: flags, strings and ints, the PipState value, a
/// Vector3 position, then the nested PipTownData and PipRunnerData records and two Single totals.
/// Read mirrors the sequence exactly.
/// </summary>
public class ES2UserType_PipData : ES2Type
{
	public ES2UserType_PipData() : base(typeof(PipData))
	{}
	
	public override void Write(object obj, ES2Writer writer)
	{
	    PipData data = (PipData)obj;
		writer.Write<System.Boolean>((data.Unselectable));
		writer.Write<System.String>((data.name));
		writer.Write<System.Int32>((data.layoutNr));
		writer.Write<System.String>((data.skinName));
		writer.Write<System.Int32>((data.pipID));
		writer.Write<PipData.PipState>((data.state));
		writer.Write<System.Int32>((data.level));
		writer.Write<UnityEngine.Vector3>((data.lastPosition));
		// The nested records are written inline through writer.Write<T>, so their own serializers,
		// registered in ES2Init, decide how many values each adds to this stream.
		writer.Write<PipTownData>((data.pipTownData));
		writer.Write<PipRunnerData>((data.pipRunnerData));
		writer.Write<System.Single>((data.totalHappiness));
		writer.Write<System.Single>((data.totalEnergy));
	}
	
	public override object Read(ES2Reader reader)
	{
		PipData data = new PipData();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    PipData data = (PipData)c;
		data.Unselectable = reader.Read<System.Boolean>();
		data.name = reader.Read<System.String>();
		data.layoutNr = reader.Read<System.Int32>();
		data.skinName = reader.Read<System.String>();
		data.pipID = reader.Read<System.Int32>();
		data.state = reader.Read<PipData.PipState>();
		data.level = reader.Read<System.Int32>();
		data.lastPosition = reader.Read<UnityEngine.Vector3>();
		// Assigns whatever reader.Read returns, replacing the references these fields held before.
		data.pipTownData = reader.Read<PipTownData>();
		data.pipRunnerData = reader.Read<PipRunnerData>();
		data.totalHappiness = reader.Read<System.Single>();
		data.totalEnergy = reader.Read<System.Single>();
	}
}
