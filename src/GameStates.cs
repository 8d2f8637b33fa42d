/// <summary>
/// An enum with one member, Ready, whose value is zero.
/// </summary>
public enum GameStates { Ready }
