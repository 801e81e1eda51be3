/*
 * Carries a wave's base reward and base XP values.
 */
using System;

[Serializable]
public class OneWave
{
    public int BaseReward;
    public int BaseXP;
}
