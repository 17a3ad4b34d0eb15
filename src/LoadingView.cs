/*
 * Shows a rotating tip image and tip text while loading. LoadImg requests a new texture through
 * AssetManager, and imgLoadComdel swaps it in when ready. The previous texture's name is kept in
 * imageNameBackUp and released only after the new one is shown, so the old image stays visible in
 * the meantime.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadingView : MonoBehaviour {

    public tk2dSpriteFromTexture    tipImage;
    public int						maxTipImageNum;
    public Text                     m_tipText;

    float m_nTime;
    int m_nImgNo;

    string imageName;
    string imageNameBackUp;

    void OnEnable()
    {
        tipImage.gameObject.SetActive(false);
        LoadImg();
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        tipImage.Clear();
        ReleaseImage();

		if( AssetManager.instance != null)
		{
			AssetManager.instance.ReleaseAsset(imageName);
		}
    }

    void Update()
    {
        m_nTime += Time.deltaTime;
        if (m_nTime > 5f)
        {
            LoadImg();
            
        }
    }
    void ReleaseImage()
    {
        if (!string.IsNullOrEmpty(imageNameBackUp))
        {
            AssetManager.instance.ReleaseAsset(imageNameBackUp);
            imageNameBackUp = null;   
        }
    }

    void LoadImg()
    {
        imageNameBackUp = imageName;
        // Avoids repeating the last image: with maxTipImageNum 4 and a previous image of 3, a roll
        // of 3 becomes 4 and wraps to 0.
        int newImg = Random.Range(0, maxTipImageNum);
        if(newImg == m_nImgNo)
        {
            newImg += 1;
            if(newImg >= maxTipImageNum)
            {
                newImg = 0;
            }
        }
        m_nImgNo = newImg; 

        m_tipText.text = string.Empty;
        imageName = AssetManager.instance.LoadingTex(m_nImgNo, imgLoadComdel);
        // Update reloads once m_nTime passes 5, so a load that never completes retries after 10
        // seconds, while imgLoadComdel resets it to 0 for a 5 second display.
        m_nTime = (-5f);
    }

    void imgLoadComdel(string _name)
    {
        m_nTime = 0f;

        tipImage.gameObject.SetActive(true);

        m_tipText.text = TextData.TipText[Random.Range(0, TextData.TipText.Count)];

        Texture image = AssetManager.instance.getAssetTexture(_name);
        if(image != null)
        {
            tipImage.Clear();
            tipImage.Create(tk2dSpriteCollectionSize.ForTk2dCamera(),
            AssetManager.instance.getAssetTexture(_name),
            tk2dBaseSprite.Anchor.MiddleCenter, tipImage.transform);
        }
        
        ReleaseImage();
    }
}
