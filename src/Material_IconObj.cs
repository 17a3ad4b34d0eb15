/*
 * Shows one upgrade material. set_MaterialData stores the row, list index, size and equip state,
 * sets frame and background through set_UpgradeMatState, and loads the PmtMtr sprite collection,
 * whose callback picks the sprite by table ID. refresh_MaterialData redraws only when the row or
 * the equip state has changed. OnClick passes the row to whichever delegates were given.
 */
using UnityEngine;
using System.Collections;

public class Material_IconObj : MonoBehaviour {

    #region UI Prefab
    public tk2dUIItem m_Collider;
    public tk2dSprite m_Sp_Icon;
    public tk2dSlicedSprite m_Sp_Border;
    public tk2dSlicedSprite m_Sp_Back;
    public GameObject m_PieceIcon;  //장비 조각용
    public Transform m_Tr_Mat;
    #endregion

    #region Local Value
    private GameObject[] m_MatEquipEffect;
    private UpgradeUnitMatTableData m_MatData;
    private int m_nListIdx = 0;
    private bool m_bEquip;
    #endregion

    #region LoadImg
    private MatIcon_ClickDel m_ClickDel;
    private MatIcon_DeleteDel m_deleteDel;
    private float m_nSize;
    string m_sIconAssetName;
    #endregion

    /// <summary>_타입</summary>
    public UpgradeUnitMatTableData MatData { get { return m_MatData; } }

    #region 기본함수
    void Start()
    {
        m_Collider.OnClick += OnClick;
    }
    public void Release()
    {
        if (m_sIconAssetName != null)
        {
            AssetManager.instance.ReleaseAsset(m_sIconAssetName);
        }
    }
    #endregion
    #region 외부 Mat 정보 셋팅 함수
    /// <summary> 재료 정보 입력 자동 이미지 롣드 고고 함수 </summary>
    public void set_MaterialData(UpgradeUnitMatTableData _matData, int _listIdx, float _size, MatIcon_ClickDel _del)
    {
        // Each delegate overload stores only its own delegate and leaves the other as it was, so
        // an icon can end up with both.
        m_ClickDel = _del;
        set_MaterialData(_matData, _listIdx, _size);
    }

    /// <summary> 재료 정보 입력 자동 이미지 롣드 고고 함수 </summary>
    public void set_MaterialData(UpgradeUnitMatTableData _matData, int _listIdx, float _size, MatIcon_DeleteDel _del)
    {
        m_deleteDel = _del;
        set_MaterialData(_matData, _listIdx, _size);
    }

    /// <summary> 재료 정보 입력 자동 이미지 롣드 고고 함수 </summary>
    public void set_MaterialData(UpgradeUnitMatTableData _matData, int _listIdx, float _size)
    {
        // Without an explicit flag, the material is drawn as equipped.
        set_MaterialData(_matData, _listIdx, _size, true);
    }

    /// <summary> 재료 정보 입력 자동 이미지 롣드 고고 함수 </summary>
    public void set_MaterialData(UpgradeUnitMatTableData _matData, int _listIdx, float _size, bool _isEquip)
    {
        m_MatData = _matData;
        m_nListIdx = _listIdx;
        m_nSize = _size;
        m_bEquip = _isEquip;

        // The fields are stored even for a null row, so a later refresh compares against null,
        // while the visuals stay as they were.
        if (m_MatData == null)
            return;
        set_UpgradeMatState();
        m_Tr_Mat.localScale = new Vector3(_size, _size, 1);
        set_LoadImg(m_MatData.tableID, _isEquip);
    }
    private void set_UpgradeMatState() {
        // Equipped shows the grade frame, using the piece frame and marker for an eventID 1 row
        // that is not bMake. Unequipped shows a fixed thumbnail frame with a Normal-grade
        // background.
        if (m_bEquip) {
            if (m_MatData.eventID == 1 && !m_MatData.bMake) {
                //임시조각 UI
                m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, m_MatData.matGrade)); //해당 그레이드의 조각이미지
                m_PieceIcon.SetActive(true);
            } else {
                m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item, m_MatData.matGrade));
            }
            m_Sp_Back.SetSprite(TextData.getSpriteName(TextData.ItemBack, m_MatData.matGrade));
            m_Tr_Mat.localScale = new Vector3(m_nSize, m_nSize, 1);
        } else {    //포인트
            m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Hero_thumbnail, 13));
            m_Sp_Back.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)grade_T.Normal));

        }
    }
    #endregion
    #region 재료 정보 갱신 자동 갱신 함수
    public void refresh_MaterialData(UpgradeUnitMatTableData _matData, bool _isEquip, bool _bRunEquipEff, IEnumerator _del)
    {
        // A different row rebuilds everything with the stored index and size and plays no effect.
        // The same row redraws only when the equip state flips.
        if (m_MatData != _matData)
        {
            set_MaterialData(_matData, m_nListIdx, m_nSize, _isEquip);
            return;
        }

        if (m_bEquip != _isEquip)
        {
            m_bEquip = _isEquip;
            if (m_MatData == null)
                return;
            set_UpgradeMatState();
            set_LoadImg(m_MatData.tableID, m_bEquip);
            // Becoming equipped with _bRunEquipEff plays both mix effects and starts the given
            // coroutine on this component.
            if (m_bEquip && _bRunEquipEff)
            {
                EffectManager.instance.addUIOneShotEffect("mix_01", transform, new Vector3(0, 0, -10));
                EffectManager.instance.addUIOneShotEffect("mix_02", transform, new Vector3(0, 0, -10));
                if (_del != null) StartCoroutine(_del);
            }
        }
    }
    #endregion
    #region 자동 이미지 로딩용 함수
    private void set_LoadImg(int _tableID, bool _isEquip)
    {
        // The sprite itself is chosen in matTextureCompDel from m_MatData.tableID once the
        // collection is ready.
        m_sIconAssetName = AssetManager.instance.LoadSpriteCollection(MoneyType.PmtMtr, matTextureCompDel, _isEquip);
    }

    private void matTextureCompDel(string _name)
    {
        AssetManager.instance.setAssetSprite(_name, m_Sp_Icon, m_MatData.tableID.ToString());
    }
    #endregion
    void OnClick()
    {
        if (m_ClickDel != null)
            m_ClickDel(m_MatData);
        // Both delegates fire when both were set; the delete delegate also receives the list
        // index.
        if (m_deleteDel != null)
            m_deleteDel(m_MatData, m_nListIdx);
    }
}
