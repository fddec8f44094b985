/// <summary>
/// Outcome of one rock-paper-scissors round, from the player's side.
/// </summary>
public enum RPSResult {
	PlayerWin,
	PlayerLose,
	Tie
}
