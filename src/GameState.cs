/// <summary>
/// Base state for GameController whose GameOn, GameOver and ShowHud flags all default to false.
/// </summary>
public class GameState : ComponentState<GameController>
{
	public GameState(GameController controller) : base(controller)
	{
        stateName = "Game State";
    }

	public virtual bool GameOn
	{
		get { return false; }
	}

	public virtual bool GameOver
	{
		get { return false; }
	}

    public virtual bool ShowHud
    {
        get { return false; }
    }
}
