/*
 * Holds one list of AudioClipSetting entries per player event (attacks, daze, death, wind-ups,
 * revive, stagger, victory) and gives each event a method that hands its list to PlayRandomSound,
 * inherited from ActorSounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSounds : ActorSounds
{
	/// <summary>
	/// Each list is public and is filled outside this class; these methods do no null or empty
	/// check of their own.
	/// </summary>
	public List<AudioClipSetting> attacks;
	public List<AudioClipSetting> daze;
	public List<AudioClipSetting> death;
	public List<AudioClipSetting> levelWindUp;
	public List<AudioClipSetting> levelWindDown;
	public List<AudioClipSetting> revive;
	public List<AudioClipSetting> stagger;
	public List<AudioClipSetting> ultraWindUp;
	public List<AudioClipSetting> ultraWindDown;
	public List<AudioClipSetting> victory;


	/// <summary>
	/// All ten event methods follow this one-line pattern.
	/// </summary>
	public void Attack(){
		PlayRandomSound(attacks);
	}
	public void Daze(){
		PlayRandomSound(daze);
	}
	public void Death(){
		PlayRandomSound(death);
	}
	public void LevelWindUp(){
		PlayRandomSound(levelWindUp);
	}
	public void LevelWindDown(){
		PlayRandomSound(levelWindDown);
	}
	public void Revive(){
		PlayRandomSound(revive);
	}
	public void Stagger(){
		PlayRandomSound(stagger);
	}
	public void UltraWindUp(){
		PlayRandomSound(ultraWindUp);
	}
	public void UltraWindDown(){
		PlayRandomSound(ultraWindDown);
	}
	public void Victory(){
		PlayRandomSound(victory);
	}
}
