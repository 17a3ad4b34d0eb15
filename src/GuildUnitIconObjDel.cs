/// <summary>
/// Callback receiving the GuildUnitIconObj that raised the event.
/// </summary>
public delegate void GuildUnitIconObjDel(GuildUnitIconObj _obj);
