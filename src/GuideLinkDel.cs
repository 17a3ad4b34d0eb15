/// <summary>
/// Callback receiving the GuideObjType chosen from a guide link.
/// </summary>
public delegate void GuideLinkDel(GuideObjType _type);
