/// <summary>
/// Counts enemies killed: each battle's kills are added from its report when the game is over.
/// </summary>
public class EnemiesKilledQuestProgress : QuestProgress
{
	protected override void OnGameOverComplete()
	{
		Progress += BattleReportBuilder.report.enemiesKilled;
	}
}
