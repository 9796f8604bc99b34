/*
 * Plain holder for one reward: an ID, a percent range, an animation position and two amounts.
 */
using UnityEngine;
using UnityEngine.UI;

class RewardData
{
	public int rewardID { get; set; }
	public float percentMin { get; set; }
	public float percentMax { get; set; }
	public float posAnimX { get; set; }
	public float posAnimY { get; set; }
	public float bubz { get; set; }
	public int zeeps { get; set; }
}
