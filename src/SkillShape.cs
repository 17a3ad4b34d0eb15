using UnityEngine;
/// <summary>
/// skill movement type.</summary>
public enum SkillShape
{
    /// <summary>
    /// None is zero, the default.
    /// </summary>
    None,
    Circle,         //원형 표함
    Rect,           //직사각 형태
    FrontRectAll,   //전체 가로형 직사각 ( 화면 전체를 차지 across the screen )
    DirectLIne,     //직선
    Capsule,        //캡슐형
}
