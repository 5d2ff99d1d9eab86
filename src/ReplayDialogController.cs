/*
 * Confirmation dialog that fills its cost icon and amount from the current level cost before
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ReplayDialogController : GenericDialogController
{
	public Image costIcon;
	public TextMeshProUGUI costAmount;

	public override void Show ()
	{
		Utility.SetUpCosts(Session.LevelCost, new TextMeshProUGUI[]{this.costAmount}, new Image[]{this.costIcon}, null);
		base.Show();
	}
}
