/*
 * A callback that receives a stage index and its DungeonType.
 */
using UnityEngine;

public delegate void StageEventDel(int _stageIndex, DungeonType _dungeonType);
