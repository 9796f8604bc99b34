/*
 * Lists the block kinds and a value struct holding a level plus one integer field for each kind
 * except None.
 */
using UnityEngine;

public enum BlockType {
    None,
    Wood,
    Iron,
    Gold,
    Diamond,
    Creeper,
    Ghast
}

public struct BlockData {

	public int level;

	public int wood;
	public int iron;
	public int gold;
	public int diamond;
	public int creeper;
	public int ghast;


}
