/// <summary>
/// Callback receiving the EvdafenRoomObj of a clicked room.
/// </summary>
public delegate void EvdafenRoomClickDel(EvdafenRoomObj _data);
