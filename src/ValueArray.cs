using System.Collections.Generic;

/// <summary>
/// Indexed values built from contributions set by source. Per index, the adders of every source are
/// summed (0 when none) and the multipliers multiplied (1 when none); unsetting a source removes
/// all of its contributions.
/// </summary>
public class ValueArray
{
	public delegate void ParameterInt(int index);
	/// <summary>
	/// Raised with the index whose adder or multiplier total changed.
	/// </summary>
	public event ParameterInt IndexChange = delegate{};

	protected float[] adders;
	protected float[] multipliers;
	private Dictionary<object, float>[] adderSources;
	private Dictionary<object, float>[] multiplierSources;

	public ValueArray(int count)
	{
		adders = new float[count];
		multipliers = new float[count];
		adderSources = new Dictionary<object, float>[count];
		multiplierSources = new Dictionary<object, float>[count];
		for (int index = 0; index < count; index++)
		{
			adderSources[index] = new Dictionary<object, float>();
			multiplierSources[index] = new Dictionary<object, float>();
			multipliers[index] = 1f;
		}
	}

	/// <summary>
	/// Drops every source: adders back to 0, multipliers back to 1.
	/// </summary>
	public virtual void Clear()
	{
		for (int index = 0; index < adders.Length; index++)
		{
			adderSources[index].Clear();
			multiplierSources[index].Clear();
			adders[index] = 0f;
			multipliers[index] = 1f;
		}
	}

	/// <summary>
	/// Replaces this source's adder at the index.
	/// </summary>
	public void SetAdder(int index, float value, object source)
	{
		adderSources[index][source] = value;
		Recalculate(index);
	}

	/// <summary>
	/// Replaces this source's multiplier at the index.
	/// </summary>
	public void SetMultiplier(int index, float value, object source)
	{
		multiplierSources[index][source] = value;
		Recalculate(index);
	}

	public void UnsetSource(object source)
	{
		for (int index = 0; index < adders.Length; index++)
		{
			if (adderSources[index].Remove(source) | multiplierSources[index].Remove(source))
			{
				Recalculate(index);
			}
		}
	}

	private void Recalculate(int index)
	{
		float adder = 0f;
		foreach (float value in adderSources[index].Values)
		{
			adder += value;
		}
		float multiplier = 1f;
		foreach (float value in multiplierSources[index].Values)
		{
			multiplier *= value;
		}
		if (adder == adders[index] && multiplier == multipliers[index])
		{
			return;
		}
		adders[index] = adder;
		multipliers[index] = multiplier;
		IndexChange(index);
	}
}
