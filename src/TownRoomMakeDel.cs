/*
 * Delegate reporting a town room object and its build duration in hours.
 */
using UnityEngine;
public delegate void TownRoomMakeDel(TownRoomObj _roomObj, int _makeHour);
