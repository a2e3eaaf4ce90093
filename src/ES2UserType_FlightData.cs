/// <summary>
/// Saves a FlightData record as a fixed run of twelve values, nine Int32 and three Single, with no
/// names between them, so Read must take them back in exactly the order Write emits them.
/// </summary>
public class ES2UserType_FlightData : ES2Type
{
	public ES2UserType_FlightData() : base(typeof(FlightData))
	{}
	
	/// <summary>
	/// Inserting or reordering a field here without the same change in Read shifts every later
	/// value, and saves written in the old order would then load into the wrong fields.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
	    FlightData data = (FlightData)obj;
		writer.Write<System.Int32>((data.FlightID));
		writer.Write<System.Int32>((data.PipID));
		writer.Write<System.Single>((data.DistanceTravelled));
		writer.Write<System.Single>((data.Duration));
		writer.Write<System.Single>((data.HeightReached));
		writer.Write<System.Int32>((data.ObjectsHit));
		writer.Write<System.Int32>((data.LevelPickups));
		writer.Write<System.Int32>((data.PotteryBroken));
		writer.Write<System.Int32>((data.SaltosMade));
		writer.Write<System.Int32>((data.Finished));
		writer.Write<System.Int32>((data.SecretsFound));
		writer.Write<System.Int32>((data.ChainCompleted));
	}
	
	/// <summary>
	/// Allocates a new record and delegates to the two-argument Read, so both entry points share
	/// one field order.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		FlightData data = new FlightData();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    FlightData data = (FlightData)c;
		data.FlightID = reader.Read<System.Int32>();
		data.PipID = reader.Read<System.Int32>();
		data.DistanceTravelled = reader.Read<System.Single>();
		data.Duration = reader.Read<System.Single>();
		data.HeightReached = reader.Read<System.Single>();
		data.ObjectsHit = reader.Read<System.Int32>();
		data.LevelPickups = reader.Read<System.Int32>();
		data.PotteryBroken = reader.Read<System.Int32>();
		data.SaltosMade = reader.Read<System.Int32>();
		data.Finished = reader.Read<System.Int32>();
		data.SecretsFound = reader.Read<System.Int32>();
		data.ChainCompleted = reader.Read<System.Int32>();
	}
}
