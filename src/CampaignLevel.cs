/*
 * Holds one campaign level's name, base reward, unlock state and objective sets.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CampaignLevel
{
    public string Name;
    public int BaseReward;
    public bool Unlocked;
    public List<ObjectiveSet> ObjectiveSets = new List<ObjectiveSet>();
}
