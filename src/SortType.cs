using UnityEngine;
/// <summary>
/// sort type.</summary>
public enum SortType
{
    /// <summary>
    /// Lv is zero, and values rise in order up to Max at 6.
    /// </summary>
    Lv,      //레벨이 높은 순
    Upgrade,  //등급이 높은 순
    Evolution, //진화 높은 순
    SoStone,   //정수 나오는 순
    Index,     //테이블 인덱스가 높은 순
    Power,     //전투력이 높은 순
    Max,       //Maximum value
    /// <summary>
    /// Grade restarts numbering at 0, so Grade equals Lv, Have equals Upgrade, and so on; switch
    /// cases on these members collide.
    /// </summary>
    Grade = 0,       //등급이 높은 순
    Have,        //보유한 것부터
    TypeOnly,    //타입만
    TypeGrade,   //타입과 등급모두
    AtkRange,    //원거리 공격
    /// <summary>
    /// CON is set to 7 explicitly, colliding with nothing below it; INT, DEX and Tuto become 8, 9
    /// and 10.
    /// </summary>
    CON = 7,     //내구력
    INT,         //지력
    DEX,         //숙련
    Tuto,        //튜토리얼
}
