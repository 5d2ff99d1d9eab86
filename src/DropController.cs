using UnityEngine;

/// <summary>
/// An item dropped by a killed enemy. It is added to the battle report at once (paid on a win), so
/// drops of the last kills are in the report sent at game over; it flies to the HUD's drop target
/// and on arrival is shown by the drop text. The battle ends only once every drop has arrived.
/// </summary>
public class DropController : MonoBehaviour
{
	private DropDefinition dropDefinition;
	private int amount;
	private Vector3 startPosition;
	private float startTime;
	private float flyDuration = 0.75f;

	public static void Drop(DropDefinition dropDefinition, int amount, Vector3 position)
	{
		if (amount <= 0)
			return;

		DropController dropController = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve("Drop", position).GetComponent<DropController>();
		dropController.dropDefinition = dropDefinition;
		dropController.amount = amount;
		dropController.startPosition = position;
		dropController.startTime = Time.time;
		GameController.gameController.dropsActive.Add(dropController);
		GameController.gameController.battleReportBuilder.AddWinOnlyItemDefinition(dropDefinition.ItemDefinition, amount);
	}

	private void Update()
	{
		float progress = (Time.time - startTime) / flyDuration;
		transform.position = Vector3.Lerp(startPosition, GameController.gameController.dropFlyTo.transform.position, progress);
		if (progress >= 1f)
			Collect();
	}

	private void Collect()
	{
		GameController.gameController.dropsActive.Remove(this);
		GameController.gameController.dropTextController.Add(dropDefinition, amount);
		MonoBehaviorSingleton<GameObjectPool>.Instance.Store(gameObject);
	}
}
