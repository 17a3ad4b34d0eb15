using UnityEngine;

public enum RoomState
{
    /// <summary>
    /// Implicit values in declaration order from NONE at zero.
    /// </summary>
    NONE,
    GAME_RECRUIT,
    SECRET_ROOM, 
    LOAD_WAIT,  // 모두들어와서 로딩 대기시간
    GAME_PLAY,
    GAME_END
}
