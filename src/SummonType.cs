using UnityEngine;

public enum SummonType
{
    /// <summary>
    /// TombStone is zero, the default.
    /// </summary>
    TombStone,      //묘비
    StartPos,       //시작 지점 한개
    StartPosIndex,  //지정된 시작 위치 지정(index)
    Owner,          //소유자 주위 (나)
}
