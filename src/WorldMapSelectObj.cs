/*
 * Drives the selection marker on the chosen stage: set_SelectImg colours and sizes its particles
 * by dungeon and stage type and moves it to the stage's world position, while Update bobs the
 * arrow up and down.
 */
using UnityEngine;

public class WorldMapSelectObj : MonoBehaviour
{
    public tk2dSprite m_SelectArrowImg;
    public ParticleSize m_ParticleSizeCon;
    public ParticleSize m_ArrowEffectSize;

    float runTime;
    Vector3 startArrowPos;
    Vector3 ArrowMovePos;

    Transform m_SelectArrowTrans;        // 스테이지선택 화살표   
    
    int dir = 1;    // -1 : 아래, 1 : 위

    float moveLen = 15;
    float moveSpeed = 2;
    
    //-----------------------------------------------------------------------------------

    public void set_SelectImg(Transform _objTr, DungeonType _dungeonType, StageType _stageType)
    {
        // 이펙트 색상 세팅
        if(_dungeonType == DungeonType.Normal)
            m_ParticleSizeCon.SetColor(Color.white);
        else
            m_ParticleSizeCon.SetColor(Color.red);

        // Normal stages get a 0.7-scale marker; other stage types use full scale with larger
        // particles.
        if (_stageType == StageType.Normal)
        {
            m_ParticleSizeCon.SetSize(1f);
            transform.localScale = Vector3.one * 0.7f;
            m_ArrowEffectSize.SetSize(0.7f);
        }
        else
        {
            transform.localScale = Vector3.one;
            m_ParticleSizeCon.SetSize(2f);
            m_ArrowEffectSize.SetSize(1f);
        }

        transform.position = _objTr.position;
    }

    void Start()
    {
        m_SelectArrowTrans = m_SelectArrowImg.transform;

        startArrowPos = m_SelectArrowTrans.localPosition;
        ArrowMovePos = startArrowPos;
    }

    void Update()
    {
        // At speed 2, runTime goes from 0 to 1 in half a second, then resets and flips the
        // direction.
        runTime += Time.deltaTime * moveSpeed;
        if (runTime >= 1)
        {
            dir *= -1;
            runTime = 0;
        }

        // Going up, the offset rises from 0 to 15; going down, it falls from 15 to 0. So runTime
        // 0.4 gives 6 on the way up and 9 on the way down.
        float _calMove = dir == 1 ? runTime * moveLen : moveLen - (runTime * moveLen);

        ArrowMovePos.y = startArrowPos.y + _calMove;
        m_SelectArrowTrans.localPosition = ArrowMovePos;
    }
}
