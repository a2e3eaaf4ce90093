/// <summary>
/// Lists three robot kinds with explicit values 0, 1 and 2.
/// </summary>
public enum RobotType {
  Weather = 0,
  Toxic = 1,
  Radio = 2,
}
