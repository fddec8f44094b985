/// <summary>
/// One row of end-of-session standings: display name, trick score and surfer ID.
/// </summary>
public class SurferResult {
	public string name;
	public int score;
	public SurferID id;
	
	public SurferResult () {}
}
