/// <summary>
/// The kinds of character that an object pool holds.
/// </summary>
public enum NPCType { Enemy, Boss }
