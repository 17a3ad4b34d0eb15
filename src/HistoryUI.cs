/*
 * Shows a localized text over a world-map background and scrolls it upward. Start asks
 * AssetManager for the background texture, and its load callback shows the sprite and sets m_bRun,
 * which Update checks before moving the text. The first Update fills in the text, records its
 * start position and hooks the close button; later frames move the text up. backPopUp clears the
 * sprite and releases the loaded asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryUI : UIBase
{
    public tk2dSpriteFromTexture backImage;
    public tk2dUIItem m_btn;
    public Text m_Text;

    string imageName;

    Vector2 anchoredPosition;
    /// <summary>
    /// Scroll speed in UI units per second: 20 normally, 70 while the mouse button is held, so a
    /// 300-unit rise takes 15 s at 20 and about 4.3 s at 70.
    /// </summary>
    int m_nSpd = 20;

    void Start()
    {
        LoadImg();
    }

    private void TouchClose()
    {
        UIManager.instance.release_UI();
    }

    public override void backPopUp()
    {
        base.backPopUp();
        Release();
    }

    void Release()
    {
        backImage.Clear();
        ReleaseImage();
    }

    void Update()
    {
        if (!m_bInit)
        {
            m_Text.text = ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "History");
            anchoredPosition = m_Text.rectTransform.anchoredPosition;

            m_btn.OnClick += TouchClose;

            m_bInit = true;
        }
        else
        {
            if (Input.GetMouseButtonDown(0) == true)
            {
                m_nSpd = 70;
            }
            else if(Input.GetMouseButtonUp(0) == true)
            {
                m_nSpd = 20;
            }
            if (m_bRun && anchoredPosition.y < 300)
            {
                anchoredPosition.y += Time.deltaTime * m_nSpd;
                m_Text.rectTransform.anchoredPosition = anchoredPosition;
            }
        }
    }

    void ReleaseImage()
    {
        if (!string.IsNullOrEmpty(imageName))
        {
            AssetManager.instance.ReleaseAsset(imageName);
            imageName = null;
        }
    }
    
    #region IMAGE
    void LoadImg()
    {
        m_bRun = false;
        backImage.gameObject.SetActive(false);
       imageName = AssetManager.instance.LoadWorldMapTex(1, imgLoadComdel);

    }

    private void imgLoadComdel(string name)
    {
        backImage.gameObject.SetActive(true);
        Texture texture = AssetManager.instance.getAssetTexture(name);
        if (texture != null)
        {
            backImage.Create(tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(name), tk2dBaseSprite.Anchor.MiddleCenter, backImage.transform);
        }
        m_bRun = true;
    }
    #endregion
}
