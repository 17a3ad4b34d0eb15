/*
 * A callback that receives the GuildSubLeaderSetListItem involved.
 */
using UnityEngine;

public delegate void SubLeaderSetDel(GuildSubLeaderSetListItem _delItem);
