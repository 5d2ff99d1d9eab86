/*
 * Tracks live enemies and projectiles as obstacles, keeping them in a list sorted by BackEdge with
 * an index map for neighbour lookups. Each FixedUpdate, and each add or remove, re-sorts the list
 * and recomputes the nearest obstacle on each side, whether each side is paused, and whether
 * player auto-movement is blocked. While any actor is engaged, only engaged obstacles count as
 * nearest and only engaged enemies may attack the player. Add and remove events, and tutorial
 * notices, go out for enemies only.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ObstacleMovementController : MonoBehaviour
{
	public EnemySpawningController enemySpawningController;
	/// <summary>
	/// Recomputed by UpdateObstacles and null when no obstacle qualifies.
	/// </summary>
	public ActorController nearestLeftObstacle;
	public ActorController nearestRightObstacle;
	public bool leftSidePaused;
	public bool rightSidePaused;
	public bool playerAutoMovementBlocked;

	private HashSet<EnemyController> swappingEnemyControllers = new HashSet<EnemyController>();
	private HashSet<ActorController> engagedActorControllers = new HashSet<ActorController>();
	private HashSet<ActorController> obstacles = new HashSet<ActorController>();
	private HashSet<EnemyController> enemyControllers = new HashSet<EnemyController>();
	private HashSet<ProjectileController> projectileControllers = new HashSet<ProjectileController>();
	private List<ActorController> sortedObstacles = new List<ActorController>();
	/// <summary>
	/// Maps each obstacle to its position in sortedObstacles; rebuilt after every sort.
	/// </summary>
	private Dictionary<ActorController, int> sortedObstaclesIndices = new Dictionary<ActorController, int>();

	/// <summary>
	/// One delegate is stored so each sort reuses it instead of converting the method group again.
	/// </summary>
	private Comparison<ActorController> actorControllerComparison = CompareActorControllers;

	public delegate void EnemyControllerParameter(EnemyController enemyController);
	public event EnemyControllerParameter AddedEnemyController = delegate { };
	public event EnemyControllerParameter RemovedEnemyController = delegate { };
	public event VoidDelegate DisengagedActors = delegate { };

	private void Awake()
	{
		// Replaces any value set in the inspector with the component on the same object.
		enemySpawningController = GetComponent<EnemySpawningController>();
	}

	private void FixedUpdate()
	{
		UpdateObstacles();
	}

	public void AddEngagedActor(ActorController actorController)
	{
		engagedActorControllers.Add(actorController);
 	}

	public void RemoveEngagedActor(ActorController actorController)
	{
		engagedActorControllers.Remove(actorController);
	}

	public void AddSwappingEnemyController(EnemyController enemyController)
	{
		swappingEnemyControllers.Add(enemyController);
	}

	public void RemoveSwappingEnemyController(EnemyController enemyController)
	{
		swappingEnemyControllers.Remove(enemyController);
	}

	public void DisengageActors()
	{
		engagedActorControllers.Clear();
		DisengagedActors();
	}

	public void AddEnemyController(EnemyController enemyController)
	{
		enemyControllers.Add(enemyController);
		AddObstacle(enemyController);
		AddedEnemyController(enemyController);
		MonoBehaviorSingleton<TutorialController>.Instance.EnemyAdded(enemyController);
	}

	public void RemoveEnemyController(EnemyController enemyController)
	{
		enemyControllers.Remove(enemyController);
		RemoveObstacle(enemyController);
		RemovedEnemyController(enemyController);
		MonoBehaviorSingleton<TutorialController>.Instance.EnemyRemoved(enemyController);
	}

	public void AddProjectileController(ProjectileController projectileController)
	{
		projectileControllers.Add(projectileController);
		AddObstacle(projectileController);
	}

	public void RemoveProjectileController(ProjectileController projectileController)
	{
		projectileControllers.Remove(projectileController);
		RemoveObstacle(projectileController);
	}

	/// <summary>
	/// Updates straight away so the sorted list and index map include the new obstacle before the
	/// next FixedUpdate.
	/// </summary>
	private void AddObstacle(ActorController actorController)
	{
		obstacles.Add(actorController);
		sortedObstacles.Add(actorController);
		UpdateObstacles();
	}

	private void RemoveObstacle(ActorController actorController)
	{
		obstacles.Remove(actorController);
		sortedObstacles.Remove(actorController);
		UpdateObstacles();
	}

	private void SortObstacles()
	{
		sortedObstacles.TimSort(actorControllerComparison);
		int count = sortedObstacles.Count;
		sortedObstaclesIndices.Clear();
		for(int i = 0; i < count; i++)
		{
			sortedObstaclesIndices[sortedObstacles[i]] = i;
		}
	}
	/// <summary>
	/// Ascending by BackEdge: edges 2 and 5 compare as -1, putting the first one earlier.
	/// </summary>
	public static int CompareActorControllers(ActorController obstacle1, ActorController obstacle2)
	{
		var backEdge1 = obstacle1.BackEdge;
		var backEdge2 = obstacle2.BackEdge;

		return backEdge1.CompareTo(backEdge2);
	}

    public HashSet<ActorController> Obstacles
    {
        get { return obstacles; }
    }

    public HashSet<EnemyController> EnemyControllers
    {
        get { return enemyControllers; }
    }

    public HashSet<ProjectileController> ProjectileControllers
    {
        get { return projectileControllers; }
    }

	public bool EnemiesSwapping
	{
		get { return swappingEnemyControllers.Count > 0; }
	}

	public bool Engaged
	{
		get { return engagedActorControllers.Count > 0; }
	}

	public bool MultipleEngages
	{
		get { return engagedActorControllers.Count > 1; }
	}

	public void UpdateObstacles()
	{
		SortObstacles();
		nearestLeftObstacle = null;
		nearestRightObstacle = null;
		var engaged = Engaged;
		// Starts from the game controller's own block; the second loop can only turn it on.
		playerAutoMovementBlocked = GameController.gameController.ProgressionBlocked;

		float leftBestEdge = float.NegativeInfinity;
		float rightBestEdge = float.PositiveInfinity;

		// Both sides start paused whenever the game is not on; otherwise any active, living
		// obstacle can pause a side.
		leftSidePaused = !GameController.gameController.GameOn;
		rightSidePaused = !GameController.gameController.GameOn;

		foreach (var obstacle in obstacles)
		{
			if(!obstacle.Active || !(obstacle.Alive))
				continue;

			// True only when an engagement exists and this obstacle is not part of it.
			var notEngaged = engaged && !EngagedActorController(obstacle);
			float obstacleFrontEdge = obstacle.FrontEdge;

			// Nearest right obstacle
			if (!notEngaged && obstacle.Direction < 0 && rightBestEdge > obstacleFrontEdge)
			{
				rightBestEdge = obstacleFrontEdge;
				nearestRightObstacle = obstacle;
			}
			
			// Nearest left item or enemy
			if (!notEngaged && obstacle.Direction > 0 && leftBestEdge < obstacleFrontEdge)
			{
				leftBestEdge = obstacleFrontEdge;
				nearestLeftObstacle = obstacle;
			}

			if (!rightSidePaused && obstacle.PauseMovementInDirection(1))
				rightSidePaused = true;

			if (!leftSidePaused && obstacle.PauseMovementInDirection(-1))
				leftSidePaused = true;
		}

		// Checks every tracked obstacle, including inactive and dead ones, and stops at the first
		// blocker.
		foreach (var obstacle in obstacles)
		{
			if(obstacle.BlocksPlayerAutoMove())
			{
				playerAutoMovementBlocked = true;
				break;
			}
		}
	}

	/// <summary>
	/// Steps Direction places through the BackEdge order. An obstacle at index 3 with Direction -1
	/// gets the one at index 2. Untracked obstacles give null.
	/// </summary>
	public ActorController NextObstacleInMyDirection(ActorController obstacle)
	{
		if(!sortedObstaclesIndices.ContainsKey(obstacle))
			return null;
		
		var myIndex = sortedObstaclesIndices[obstacle];

		return sortedObstacles.ElementAtIndex(myIndex + obstacle.Direction);
	}

	public ActorController NearestActiveObstacleInDirection(int direction)
	{
		// A zero direction is treated as left.
		if(direction > 0)
		{
			return nearestRightObstacle;
		}
        else
        {
            return nearestLeftObstacle;
        }
	}

	public bool EngagedActorController(ActorController actorController)
	{
		return engagedActorControllers.Contains(actorController);
	}

	public bool CanAttackPlayer(EnemyController enemyController)
	{
		// True when nothing is engaged or this enemy is one of the engaged actors.
		return !(Engaged && !EngagedActorController(enemyController));
	}
}
