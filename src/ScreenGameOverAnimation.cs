/*
 * Open and close animation names for the game-over screen; a default value is open.
 */
using UnityEngine;

public enum ScreenGameOverAnimation
{
	open,
	close
}
