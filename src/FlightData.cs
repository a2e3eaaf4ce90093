/// <summary>
/// The record of one flight: who flew, how far, how long and what happened on the way.
/// </summary>
public class FlightData
{
    public int FlightID;
    public int PipID;
    public float DistanceTravelled;
    public float Duration;
    public float HeightReached;
    public int ObjectsHit;
    public int LevelPickups;
    public int PotteryBroken;
    public int SaltosMade;
    public int Finished;
    public int SecretsFound;
    public int ChainCompleted;
}
