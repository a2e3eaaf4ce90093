/// <summary>
/// Writes a LevelData_Save entry as a Boolean unlock flag, a Single level time and eleven Int32
/// counters and scores. It reads them back by position into the same fields.
/// </summary>
public class ES2UserType_LevelData_Save : ES2Type
{
	public ES2UserType_LevelData_Save() : base(typeof(LevelData_Save))
	{}
	
	/// <summary>
	/// A new field must go in at the same position in both Write and Read. For example, adding one
	/// between Area and Level here alone would make Read put the new value into Level and shift all
	/// three scores by one.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
	    LevelData_Save data = (LevelData_Save)obj;
		writer.Write<System.Boolean>((data.IsUnlocked));
		writer.Write<System.Single>((data.LevelTime));
		writer.Write<System.Int32>((data.LevelPickups));
		writer.Write<System.Int32>((data.SecretsFound));
		writer.Write<System.Int32>((data.LevelStart));
		writer.Write<System.Int32>((data.LevelQuit));
		writer.Write<System.Int32>((data.LevelFinished));
		writer.Write<System.Int32>((data.LevelContinue));
		writer.Write<System.Int32>((data.Area));
		writer.Write<System.Int32>((data.Level));
		writer.Write<System.Int32>((data.Q_Pickup_Score));
		writer.Write<System.Int32>((data.Q_Time_Score));
		writer.Write<System.Int32>((data.Q_Puzzle_Score));
	}
	
	/// <summary>
	/// Returns a fresh instance filled by the overload below, and that overload can also fill an
	/// existing object in place.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		LevelData_Save data = new LevelData_Save();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    LevelData_Save data = (LevelData_Save)c;
		data.IsUnlocked = reader.Read<System.Boolean>();
		data.LevelTime = reader.Read<System.Single>();
		data.LevelPickups = reader.Read<System.Int32>();
		data.SecretsFound = reader.Read<System.Int32>();
		data.LevelStart = reader.Read<System.Int32>();
		data.LevelQuit = reader.Read<System.Int32>();
		data.LevelFinished = reader.Read<System.Int32>();
		data.LevelContinue = reader.Read<System.Int32>();
		data.Area = reader.Read<System.Int32>();
		data.Level = reader.Read<System.Int32>();
		data.Q_Pickup_Score = reader.Read<System.Int32>();
		data.Q_Time_Score = reader.Read<System.Int32>();
		data.Q_Puzzle_Score = reader.Read<System.Int32>();
	}
}
