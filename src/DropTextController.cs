/*
 * Queues item drops and shows them one at a time in a text label, with at least dropDelay seconds
 * of Time.fixedTime between them, playing a fade in and out each time. Runs of queued drops for
 * the same item are merged into one line. For example, A×2, A×3, B×1 shows "x5 A", and then B at
 * least 1.1 s later.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Collections;

public class DropTextController : MonoBehaviour
{
	public TextMeshProUGUI itemText;
	public SimpleEffectController simpleEffectController;

	private float nextDropTextAllowTime;
	private Queue<DropAmountStruct> drops = new Queue<DropAmountStruct>();

	private float dropDelay = 1.1f;

	private void Awake()
	{
		itemText.enabled = false;
	}

	public void Add(DropDefinition dropDefinition, int amount)
	{
		// Null definitions, null items and counts of zero or less are ignored, so every queued
		// entry has an item to name.
		if(dropDefinition == null || amount <= 0 || dropDefinition.ItemDefinition == null)
		{
			return;
		}

		drops.Enqueue(new DropAmountStruct(dropDefinition, amount));
    }

	private void LateUpdate()
	{
		if(Time.fixedTime > nextDropTextAllowTime && drops.Count > 0)
		{
			itemText.enabled = true;
			nextDropTextAllowTime = Time.fixedTime + dropDelay;
			var currentDrop = drops.Dequeue();
            var name = currentDrop.dropDefinition.ItemDefinition.displayName;
			var count = currentDrop.itemCount;

			// Only neighbours in the queue are merged; A, B, A still shows three lines.
			while(drops.Count > 0)
			{
				var next = drops.Peek();

				// Different item type being queued, break
				if(next.dropDefinition.ItemDefinition != currentDrop.dropDefinition.ItemDefinition)
				{
					break;
				}

				count += next.itemCount;
				drops.Dequeue();
			}

			if(count > 1)
            {
				itemText.text = string.Format("x{0} {1}", count, name);
            }
            else
            {
                itemText.text = name;
            }

			simpleEffectController.FadeInOut();
		}
	}

	private struct DropAmountStruct
	{
		public DropDefinition dropDefinition;
		public int itemCount;

		public DropAmountStruct(DropDefinition dropDefinition, int itemCount)
		{
			this.dropDefinition = dropDefinition;
			this.itemCount = itemCount;
        }
	}
}
