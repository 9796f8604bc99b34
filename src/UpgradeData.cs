/*
 * Lists four upgrade kinds and a struct holding a level, a resource type, and current and next
 * effect values.
 */
using UnityEngine;

public enum UpgradeType {
    Strength,
    Life,
    Timer,
    Lava
}

public struct UpgradeData {
    public int level;
    public ResourcesType type;
    public float currentEffect;
    public float nextEffect;
}
