/*
 * Plain value struct pairing a level with an integer col and float time, delay and rate fields.
 */
using UnityEngine;

public struct LavaData {

	public int level;

    public int col;
    public float time;
    public float delay;
    public float rate;


}
