/*
 * Turns player events into Animator parameter writes: bool setters for ongoing states and triggers
 * for one-shot actions. Awake fetches the Animator, and Start fetches the PlayerController and
 * logs an error for each unassigned clip field. Each physics step copies the controller state's
 * speed multiplier onto the Animator. The reset system receives Reset at first priority, which
 * clears the three bools.
 */
using System.Collections.Generic;
using UnityEngine;

// this class acts as a mask on top of the animator class; for helpful semantic wrapper and to limit external interactions with the animator
public class PlayerAnimatorInterface:MonoBehaviour,PrioritizedResettable {
	protected PlayerController controller;
	protected Animator animator;

	public AnimationClip dazedClip;
	public AnimationClip ultraWindUpClip;
	public AnimationClip levelUpWindUpClip;
	public AnimationClip levelUpWindDownClip;

	/// <summary>
	/// These names must match the parameters defined in the Animator controller exactly, or Unity
	/// warns and ignores the call.
	/// </summary>
	protected class Parameters {
		public const string isMoving = "isMoving";
		public const string isDead = "isDead";
		public const string isRelaxed = "isRelaxed";
		public const string Stagger = "Stagger";
		public const string Victory = "Victory";
		public const string LevelUp = "LevelUp";
		public const string Land = "Land";
		public const string Jump = "Jump";
		public const string Daze = "Daze";
		public const string Attack = "Attack";
		public const string CurrentAttack = "CurrentAttack";
		public const string UltraAttack = "UltraAttack";
		public const string EvolveMinor = "EvolveMinor";
		public const string EvolveMajor = "EvolveMajor";
		public const string EvolveFinal = "EvolveFinal";
		public const string ArmorMinor = "ArmorMinor";
		public const string ArmorFinal = "ArmorFinal";
		public const string ModuleMinor = "ModuleMinor";
		public const string ModuleFinal = "ModuleFinal";
	}

	/// <summary>
	/// Fetched in Awake so the setters work even when called before this component's Start.
	/// </summary>
	void Awake() {
		animator = gameObject.GetComponent<Animator>();
	}

	void Start() {
		controller = GetComponent<PlayerController>();

		VerifyClip(dazedClip, "dazedClip");
		VerifyClip(ultraWindUpClip, "ultraWindUpClip");
		VerifyClip(levelUpWindUpClip, "levelUpWindUpClip");
		VerifyClip(levelUpWindDownClip, "levelUpWindDownClip");
	}

	private void VerifyClip(AnimationClip clip, string clipName) {
		if (clip == null) {
			Debug.LogErrorFormat("PlayerAnimatorInterface: Cannot find a {0} clip. Hook this up via inspector", clipName);
		}
	}

	/// <summary>
	/// Registers a single entry, Reset under FirstReset.
	/// </summary>
	public Dictionary<ResetPriority, VoidReset> PrioritizedResetFunctions() {
		var Resets = new Dictionary<ResetPriority, VoidReset>();
		Resets.Add(ResetPriority.FirstReset, Reset);
		return Resets;
	}

	void FixedUpdate() {
		// Skips physics steps before Start has found the controller and while it has no current
		// state.
		if (controller != null && controller.State != null) {
			animator.speed = controller.State.AnimatorSpeedMultiplier;
		}
	}

	/// <summary>
	/// Only the bools are restored; triggers are left as they are, so one already set can still
	/// fire after a reset.
	/// </summary>
	public void Reset() {
		IsDead = false;
		IsMoving = false;
		IsRelaxed = false;
	}
		
	/// <summary>
	/// Write-only: the Animator holds the value, so there is no getter.
	/// </summary>
	public virtual bool IsMoving {
		set { animator.SetBool(Parameters.isMoving, value); }
	}

	public virtual bool IsDead {
		set { animator.SetBool(Parameters.isDead, value); }
	}

	public virtual bool IsRelaxed {
		set { animator.SetBool(Parameters.isRelaxed, value); }
	}

	public virtual void Swung(int attackIndex) {
		// The index is set before the trigger so the transition fired by Attack can read which
		// attack to play.
		animator.SetInteger(Parameters.CurrentAttack, attackIndex);
		animator.SetTrigger(Parameters.Attack);
	}
		
	public virtual void UltraWindUp() {
		animator.SetTrigger(Parameters.UltraAttack);
	}

	public virtual void Victory() {
		animator.SetTrigger(Parameters.Victory);
	}

	public virtual void Hit() {
		animator.SetTrigger(Parameters.Stagger);
	}

	public virtual void Daze() {
		animator.SetTrigger(Parameters.Daze);
	}

	public virtual void Jump() {
		animator.SetTrigger(Parameters.Jump);
	}

	public virtual void Land() {
		animator.SetTrigger(Parameters.Land);
	}

	public virtual void LevelUp() {
		animator.SetTrigger(Parameters.LevelUp);
	}

	public void EvolveMinor() {
		animator.SetTrigger(Parameters.EvolveMinor);
	}

	public void EvolveMajor() {
		animator.SetTrigger(Parameters.EvolveMajor);
	}

	public void EvolveFinal() {
		animator.SetTrigger(Parameters.EvolveFinal);
	}

	public void ArmorMinor() {
		animator.SetTrigger(Parameters.ArmorMinor);
	}

	public void ArmorFinal() {
		animator.SetTrigger(Parameters.ArmorFinal);
	}

	public void ModuleMinor() {
		animator.SetTrigger(Parameters.ModuleMinor);
	}

	public void ModuleFinal() {
		animator.SetTrigger(Parameters.ModuleFinal);
	}

	/// <summary>
	/// Cancels a Daze trigger that is set but not yet consumed; a daze state already entered is not
	/// left.
	/// </summary>
	public virtual void ClearDaze() {
		animator.ResetTrigger(Parameters.Daze);
	}
}
