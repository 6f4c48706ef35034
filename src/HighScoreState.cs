/// <summary>
/// Lists three states of the high score display: waiting, presenting, alerting.
/// </summary>
enum HighScoreState
{
	WAITING,
	PRESENTING,
	ALERTING
}
