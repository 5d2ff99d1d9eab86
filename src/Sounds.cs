/*
 * Holds the game's interface sounds and music as inspector fields, and SoundStrings gathers the
 * names of the assigned clips by reflection. It walks each public field of the runtime type.
 * Fields of type AudioClip add their clip's name, and fields of type List<AudioClip> add the name
 * of each entry. Unassigned fields, null lists and null entries are skipped. The HashSet drops
 * duplicate names, so a clip used in two fields appears once. A new clip or clip-list field added
 * here is picked up without further changes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Sounds : MonoBehaviour {

	public AudioClip defaultComboCallout;
	public AudioClip defaultLevelMusic;
	public AudioClip gameEntryBanner;
	public AudioClip gamePause;
	public AudioClip heroDetailDialogArrows;
	public AudioClip heroDetailDialogBuild;
	public AudioClip heroDetailDialogEvolveUpgrade;
	public AudioClip heroDetailDialogSuitUpgrade;
	public AudioClip heroDetailDialogModuleUpgrade;
	public AudioClip heroDetailDialogSliderGoDown;
	public AudioClip heroDetailDialogSliderGoUp;
	public AudioClip levelInfoPlaySuccess;
	public AudioClip levelInfoPlayFail;
	public AudioClip levelInfoUpgrade;
	public AudioClip levelInfoSelectHeroSelectUnlocked;
	public AudioClip levelInfoSelectHeroSelectLocked;
	public AudioClip levelUnlockedSelect;
	public AudioClip levelLockedSelect;
	public AudioClip levelGatedSelect;
	public AudioClip levelUnlocked;
	public AudioClip helpShow;
	public AudioClip homeSceneHeroButton;
	public AudioClip musicHome;
	public List<AudioClip> musicMapsRandom;
	public AudioClip mysteryChestReveal;
	public AudioClip levelCompletedBonusItem;
	public AudioClip levelCompleteBonusRow;
	public AudioClip levelCompleteStarEntrance;
	public List<AudioClip> levelCompleteSequence;
	public AudioClip levelCompleteContinue;
	public AudioClip levelCompleteReplay;
	public List<AudioClip> levelDefeatSequence;
	public AudioClip levelDefeatContinueButton;
	public AudioClip levelDefeatReplayButton;
	public AudioClip levelDefeatMysteryButton;
	public AudioClip pauseDialogButtonClick;
	public AudioClip questCollect;
	public AudioClip regionSelect;
	public AudioClip regionEnterSuccess;
	public AudioClip regionEnterFail;
	public AudioClip regionDifficultySlideDown;
	public AudioClip regionDifficultySlideUp;
	public AudioClip regionDifficultySelectSuccess;
	public AudioClip regionDifficultySelectFail;
	public AudioClip reviveDialogContinueButton;
	public AudioClip reviveDialogReviveButton;
	public AudioClip settingsButtonClick;
	public AudioClip settingsToggleOn;
	public AudioClip settingsToggleOff;
	public AudioClip storeSoftCurrencyButton;
	public AudioClip storePremiumCurrencyButton;
	public AudioClip storeMysteryButton;
	public AudioClip transitionBetweenScenes;
	public AudioClip toastCompletedQuest;
	public AudioClip toastUnlockedDifficulty;
	public AudioClip toastUnlockedRegion;
	public AudioClip tossDistanceIncrease;
	public AudioClip tossTextShow;

	public HashSet<string> SoundStrings() {
		HashSet<string> soundNames = new HashSet<string>();

		var fields = this.GetType().GetFields();
		foreach (FieldInfo field in fields) {
			// The type must match exactly, so an array of clips or a field of another collection
			// type is not collected.
			if (field.FieldType == typeof(List<AudioClip>)) {
				List<AudioClip> audioClipList = field.GetValue(this) as List<AudioClip>;
				if (audioClipList == null) {
					continue;
				}
				foreach (AudioClip audioClip in audioClipList) {
					// Because the variable is typed AudioClip, Unity's overloaded null check also
					// skips destroyed or missing clip references.
					if (audioClip == null) {
						continue;
					}
					soundNames.Add(audioClip.name);
				}
			}
			if (field.FieldType == typeof(AudioClip)) {
				AudioClip audioClip = field.GetValue(this) as AudioClip;
				if (audioClip == null) {
					// The two type checks exclude each other, so this continue skips nothing else.
					continue;
				}
				soundNames.Add(audioClip.name);
			}
		}

		return soundNames;
	}
}
