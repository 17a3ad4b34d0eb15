/*
 * Holds one pending item drop: the GetItemData to award, the start and landing positions, and the
 * fall duration. The constructor passes its arguments through the public setters, which store them
 * unchecked.
 */
using UnityEngine;

public class WaitItemData
{
    private GetItemData     m_ItemData;
    private Vector3         m_vStartPos;
    private Vector3         m_vDropPos;
    private float           m_fFallTime;

    public WaitItemData(GetItemData _itemData, Vector3 _startPos, Vector3 _dropPos, float _fallTime)
    {
        itemData    = _itemData;
        startPos    = _startPos;
        dropPos     = _dropPos;
        fallTime    = _fallTime;
    }

    public GetItemData itemData
    {
        get { return m_ItemData; }
        set { m_ItemData = value; }
    }
    public Vector3 startPos
    {
        get { return m_vStartPos; }
        set { m_vStartPos = value; }
    }
    public Vector3 dropPos
    {
        get { return m_vDropPos; }
        set { m_vDropPos = value; }
    }
    public float fallTime
    {
        get { return m_fFallTime; }
        set { m_fFallTime = value; }
    }
}
