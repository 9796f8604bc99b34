/*
 * Lists four resource kinds and a per-level record holding two type-and-amount pairs, labelled up
 * and down.
 */
using UnityEngine;

public enum ResourcesType {
	Wood,
	Iron,
	Gold,
	Diamond
}

public struct ResourceData {

	public int level;

	public ResourcesType resTypeUp;
	public int resValueUp;
	public ResourcesType resTypeDown;
	public int resValueDown;
}
