/// <summary>
/// Holds game settings indexed by GameSetting as an adder and a multiplier each, read as adder
/// times multiplier. The constructor sizes the storage by LastElement and, like Clear, runs Setup,
/// which sets the TimeScale, combo speed and experience adders to 1. Index changes from the base
/// are turned into TimeScaleChange only for TimeScale.
/// </summary>
public class GameSettingsValueArray : ValueArray
{
	public delegate void VoidParameter();
	public event VoidParameter TimeScaleChange = delegate{};

	public GameSettingsValueArray() : base((int)GameSetting.LastElement)
	{
		IndexChange += OnIndexChanged;
		Setup();
	}

	public override void Clear()
	{
		base.Clear();
		Setup();
	}

	public void Setup()
	{
		SetAdder(GameSetting.TimeScale, 1f, this);
		SetAdder(GameSetting.ComboSpeedIncreaseMultiplier, 1f, this);
		SetAdder(GameSetting.ExperienceMultiplier, 1f, this);
	}

	public void SetAdder(GameSetting gameSetting, float value, object source)
	{
		SetAdder((int)gameSetting, value, source);
	}

	public void SetMultiplier(GameSetting gameSetting, float value, object source)
	{
		SetMultiplier((int)gameSetting, value, source);
	}

	private void OnIndexChanged(int index)
	{
		var gameSetting = (GameSetting)index;
		switch(gameSetting)
		{
			case GameSetting.TimeScale:
				TimeScaleChange();
				break;
		}
	}

	public float TimeScale
	{
		get { return this[GameSetting.TimeScale]; }
	}

	public float this[GameSetting gameSetting]
	{
		get
		{
			return adders[(int)gameSetting] * multipliers[(int)gameSetting];
		}
	}
}
