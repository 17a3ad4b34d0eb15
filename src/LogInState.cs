/// <summary>
/// Login progress: None = 0, LogInWait, ProgressLogIn, then LogIn.
/// </summary>
public enum LogInState
{
	None = 0,
	LogInWait,
	ProgressLogIn,
	LogIn
}
