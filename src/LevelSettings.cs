/*
 * Holds per-level inspector settings: game mode, a minutes and seconds clock, two interval
 * thresholds, and the flag that picks boxController's scoring variant.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSettings : MonoBehaviour {

	public enum ComponentType{mainGame=1, timeGame, boxGame};
	public ComponentType type=ComponentType.mainGame;
	public float seconds;
	[HideInInspector]
	public float firstIntervalMinutes;
	[HideInInspector]
	public float secondIntervalMinutes;
	[Space(10)]
	public float minutes=3;
	[Space(20)]
	public float firstIntervalSeconds;
	public float secondIntervalSeconds;
	[Space(20)]
	public bool boxGameAlternativeVariant = true;

}
