/*
 * Plays a random clip from the attack, deflect or emit list, through the base PlayRandomSound,
 * when a projectile hits, is deflected or is fired.
 */
using System.Collections.Generic;

public class ProjectileSounds : ActorSounds {
	public List<AudioClipSetting> attacks;
	public List<AudioClipSetting> deflects;
	public List<AudioClipSetting> emits;

	public void Attack() {
		PlayRandomSound(attacks);
	}

	public void Deflect() {
		PlayRandomSound(deflects);
	}

	public void Emit() {
		PlayRandomSound(emits);
	}
}
