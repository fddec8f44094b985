/// <summary>
/// The throws a rock-paper-scissors hand can make, plus None.
/// </summary>
public enum RPSThrow {
	None,
	Rock,
	Paper,
	Scissors
}
