/*
 * Open and close animation names for the welcome screen; a default value is open.
 */
using UnityEngine;

public enum ScreenWelcomeAnimation
{
	open,
	close
}
