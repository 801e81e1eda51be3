public class GangMember : NPC
{
    /// <summary>
    /// 0 to 1, shown on the crime bars.
    /// </summary>
    public float crimeProbability;
}
