/*
 * Places and drives the small extra-reward marker beside a stage icon on the world map.
 * set_IconPos reads the stage's reward row, offsets the marker to one side of the stage, turns its
 * arrow to match, and then calls refresh_State. refresh_State hides the marker once the reward is
 * claimed; otherwise it shows the open or closed look depending on whether the stage has any
 * stars. Tapping the marker opens the reward popup for the stored stage index.
 */
using UnityEngine;

public class StageExtraRewardObj : MonoBehaviour
{
    public tk2dUIItem m_Btn;
    public GameObject m_OpenImg;
    public GameObject m_CloseImg;
    public Transform m_ArrowRotateTr;
    public GameObject m_OpenEffect;

    private int m_nStageIndex;
    private Vector3 m_vPos;
    private StageExtraRewardTable m_StageExtraRewardTable;
    private bool m_bClear = false;

    private int m_nMidGapSize = 130;    // 보스 - 중간 보스(월드보스)
    private int m_nSmallGapSize = 100;  // 일반 스테이지

    //--------------------------------------------------------------------------------------------------

	// Use this for initialization
	void Start () 
    {
        m_Btn.OnClick += ExtraRewardBtnUI;
	}

    public void Release()
    {
    }

    public void set_IconPos(int _stageIndex)
    {
        m_nStageIndex = _stageIndex;
        m_StageExtraRewardTable = TableDataManager.instance.get_StageExtraReward(m_nStageIndex);

        m_vPos = Vector3.zero;
        Quaternion _qtn = Quaternion.identity;

        // Normal stages use the 100 gap and every other stage type uses 130, so a Right marker on
        // a boss stage lands at x = 130.
        int _gapSize = TableDataManager.instance.get_StageTableData(_stageIndex).stageType == StageType.Normal 
            ? m_nSmallGapSize : m_nMidGapSize;

        // Only one axis is offset; a direction not listed leaves the marker at the stage centre
        // with an unrotated arrow.
        switch (m_StageExtraRewardTable.uiDir)
        {
            case ExtraRewardDir.Top:
                m_vPos.y = _gapSize;
                _qtn = Quaternion.Euler(0f, 0f, 0f);
                break;
            case ExtraRewardDir.Right:
                m_vPos.x = _gapSize;
                _qtn = Quaternion.Euler(0f, 0f, 270f);
                break;
            case ExtraRewardDir.Bottom:
                m_vPos.y = -_gapSize;
                _qtn = Quaternion.Euler(0f, 0f, 180f);
                break;
            case ExtraRewardDir.Left:
                m_vPos.x = -_gapSize;
                _qtn = Quaternion.Euler(0f, 0f, 90f);
                break;
        }
        m_ArrowRotateTr.localRotation = _qtn;
        // A z of -10 draws the marker in front of the stage icon.
        m_vPos.z = -10f;
        transform.localPosition = m_vPos;

        refresh_State();
    }

    private void ExtraRewardBtnUI()
    {
        PopupData _popupData = new PopupData(PopupType.Notice, string.Empty);
        _popupData.set_Object(m_nStageIndex);
        PopUpManager.instance.addPopDialog(PopUpUI.StageExtraRewardPopup, _popupData);
    }

    public void refresh_State()
    {
        if (UserMain.instance.get_StageExtraReward(m_nStageIndex))
        {
            this.gameObject.SetActive(false);
            return;
        }

        // One or more stars counts as cleared, which shows the open image and its effect.
        set_ClearState(UserMain.instance.get_StageStarNum(m_nStageIndex) > 0);
    }

    private void set_ClearState(bool _bClear)
    {
        m_bClear = _bClear;
        m_OpenEffect.SetActive(m_bClear);
        
        m_CloseImg.SetActive(!m_bClear);
        m_OpenImg.SetActive(m_bClear);
    }
	
}
