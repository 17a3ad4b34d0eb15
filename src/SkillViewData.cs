/// <summary>
/// Reads a skill view entry from a decoded dictionary. The enemy count is clamped to 1..3, so 0
/// becomes 1 and 5 becomes 3; the hero count is kept as read.
/// </summary>
public class SkillViewData
{
    public int idx;
    public int type;
    
    public int heroCnt;
    public int enemyCnt;

    public SkillViewData(System.Collections.Generic.Dictionary<string, object> _pData)
    {
        idx = JsonDecode.toInt(JsonKey.IDX, _pData);
        type = JsonDecode.toInt(JsonKey.Type, _pData);

        heroCnt = JsonDecode.toInt(TextData.HERO, _pData);
        enemyCnt = JsonDecode.toInt(TextData.MONSTER, _pData);

        enemyCnt = UnityEngine.Mathf.Clamp(enemyCnt, 1, 3);
    }
}
