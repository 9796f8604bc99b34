/*
 * Names the four screens; a default ScreenType value is welcome, its first member.
 */
using UnityEngine;

public enum ScreenType
{
	welcome,
	game,
	gameOver,
	shop
}
