/// <summary>
/// Callback receiving the NavitaionGuideType chosen from a navigation guide.
/// </summary>
public delegate void GuideNavigationLinkDel(NavitaionGuideType _type);
