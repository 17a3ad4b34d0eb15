/*
 * Spawns treasure-box pickups from a prefab loaded by init_InGameItemManager and tracks them in
 * itemList. When a pickup is collected, its count is credited to the gold total or the box total.
 * Each credit starts a short counting animation that Update advances and pushes to the game UI.
 * init_InGameItemManager must run before make_InGameItem, and after any Release, because Release
 * drops the prefab reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameItemManager {
    public InGameItemManager() { }
    private static InGameItemManager itemMain;

    private bool m_bPlayDrop = false;
    protected bool m_bAwake = false;

    private List<InGameItemControl> m_ItemList = new List<InGameItemControl>();
    /// <summary>
    /// Holds the prefab loaded in setLoadItemObject. It is null before init and after Release.
    /// </summary>
    private Object m_pUnitItem = null;

    /// <summary>
    /// Each counter has three values: the real total, the value currently shown, and the value the
    /// animation starts from.
    /// </summary>
    private int m_nGoldNum = 0;
    private int m_nAniGoldNum = 0;
    private int m_nPreGoldNum = 0;
    private bool bGoldAni = false;
    /// <summary>
    /// This value is static, so the countingAniTime setter changes the duration for every instance.
    /// </summary>
    private static float m_fCountingAniTime = 0.5f;
    private float m_fGoldAniTime = 0.0f;

    private int m_nBoxNum = 0;
    private int m_nAniBoxNum = 0;
    private int m_nPreBoxNum = 0;
    private bool bBoxAni = false;
    private float m_fBoxAniTime = 0.0f;

    public List<InGameItemControl> itemList
    {
        get { return m_ItemList; }
        set { m_ItemList = value; }
    }

    public int goldNum 
    { 
        get { return m_nGoldNum; }
        set { m_nGoldNum = value; }
    }

    public int aniGoldNum
	{
		get { return m_nAniGoldNum; }
		set { m_nAniGoldNum = value; }
	}
	
	public int preGoldNum
	{
		get { return m_nPreGoldNum; }
		set { m_nPreGoldNum = value; }
	}

	public float goldAniTime
	{
		get { return m_fGoldAniTime; }
		set { m_fGoldAniTime = value; }
	}

    public int boxNum 
    { 
        get { return m_nBoxNum; }
        set { m_nBoxNum = value; }
    }

	public int aniBoxNum
	{
		get { return m_nAniBoxNum; }
		set { m_nAniBoxNum = value; }
	}
	
	public int preBoxNum
	{
		get { return m_nPreBoxNum; }
		set { m_nPreBoxNum = value; }
	}

	public float boxAniTime
	{
		get { return m_fBoxAniTime; }
		set { m_fBoxAniTime = value; }
	}

	public float countingAniTime
	{
		get { return m_fCountingAniTime; }
		set { m_fCountingAniTime = value; }
	}

    public static InGameItemManager instance
    {
        get
        {
            if (itemMain == null)
            {
                itemMain = new InGameItemManager();
            }
            return itemMain;
        }
    }
    public void init_InGameItemManager()
    {
        bGoldAni = false;
        goldNum = 0;
        preGoldNum = 0;
        aniGoldNum = 0;

        bBoxAni = false;
        boxNum = 0;
        preBoxNum = 0;
        aniBoxNum = 0;

        // Reloads the prefab, so later spawns work after an earlier Release.
        setLoadItemObject();
    }

    /// <summary>
    /// Calls each item's Release before destroying its GameObject, then empties the list.
    /// </summary>
    public void Release()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Release();
            Object.Destroy(itemList[i].gameObject);
        }

        itemList.Clear();
        m_pUnitItem = null;
    }

    public void make_InGameItem(Vector3 currentPos, Vector3 targetPos, Vector3 unitPos, float dropTime, GetItemData itemData)
    {
        // Needs the prefab loaded by init_InGameItemManager.
        GameObject go = Object.Instantiate(m_pUnitItem) as GameObject;
        InGameItemControl item = go.GetComponent<InGameItemControl>();

        item.set_ItemDropPos(go, currentPos, targetPos, unitPos, dropTime, UnitManager.instance.heroParent, itemData);
        itemList.Add(item);
    }

    /// <summary>
    /// Drops the shared instance, so the next access to instance builds a new manager.
    /// </summary>
    public void OnApplicationQuit()
    {
        itemMain = null;
    }

    void setLoadItemObject()
    {
        m_pUnitItem = Resources.Load("Effect/Etc/Tresure_Box_01");
    }

    /// <summary>
    /// The item leaves the list before ItemDestory, so a later Release does not touch it.
    /// </summary>
    public void set_RemoveAndGetItem(InGameItemControl item)
    {
        get_Item(item.itemData);
        UIManager.instance.m_pGameUI.getItemEffect(item.itemData.itemIconType);

        itemList.Remove(item);
        item.ItemDestory();
    }

    /// <summary>
    /// Gold goes to the gold counter. Every other icon type is counted as a box, with itemCount
    /// cast to int.
    /// </summary>
    public void get_Item(GetItemData itemData)
    {
        switch(itemData.itemIconType)
        {
            case MoneyType.Gold: add_Gold((int)itemData.itemCount); break;
            default: add_Box((int)itemData.itemCount); break;
        }
    }

    public void add_Gold(int addNum)
    {
        // If a count is already animating, the new animation starts from the number on screen
        // rather than the old total. From 100, adding 50 shows 125 after 0.25 of 0.5 seconds.
        // Adding 30 at that moment then animates from 125 to 180.
        preGoldNum = bGoldAni ? aniGoldNum : goldNum;
        bGoldAni = true;
        goldNum += addNum;

        goldAniTime = 0.0f;
    }

    public void add_Box(int addNum)
    {
        preBoxNum = bBoxAni ? aniBoxNum : boxNum;
        bBoxAni = true;
        boxNum += addNum;
        
        boxAniTime = 0.0f;
    }

    public void get_AllItem()
    {
        if (itemList == null)
            return;

        Vector3 posIcon;
        // The box icon's screen position is mapped through the GUI camera into a viewport point.
        // It then becomes a world point 50 units in front of the main camera.
        posIcon = UIManager.instance.m_pGameUI.get_ItemIconPos(MoneyType.Equip);
        posIcon = CameraManager.instance.GUICamera.WorldToViewportPoint(posIcon);
        posIcon = CameraManager.instance.mainCamera.ViewportToWorldPoint(new Vector3(posIcon.x, posIcon.y, 50.0f));

        for (int i = 0;i < itemList.Count; i++)
        {
            // Items already flying to the UI are skipped. The rest get a stagger of 0.05 times
            // their list index, so the item at index 2 gets 0.1.
            if(itemList[i].get_State() != InGameItemControl.State.MoveUI)
                itemList[i].move_UIIcon(0.05f * i,posIcon);
        }
    }

    /// <summary>
    /// Not a MonoBehaviour method, so it runs only when Update is called.
    /// </summary>
    void update_NumCountAni()
    {
        if (bGoldAni)
        {
            goldAniTime += Time.deltaTime;
            goldAniTime = Mathf.Clamp(goldAniTime, 0, countingAniTime);
            // The interpolation fraction is elapsed time over duration, clamped to the range 0 to
            // 1.
            aniGoldNum = (int)Mathf.Lerp((float)preGoldNum, (float)goldNum, goldAniTime/countingAniTime);

            // Truncation to int can stop short of the total, so the last gold frame snaps to
            // goldNum exactly.
            if(goldAniTime == countingAniTime)
            {
                aniGoldNum = goldNum;
            }

            UIManager.instance.m_pGameUI.set_ItemText(MoneyType.Gold, aniGoldNum);
            if (goldAniTime >= countingAniTime)
            {
                goldAniTime = countingAniTime;
                bGoldAni = false;
            }
        }
        
        if (bBoxAni)
        {
            boxAniTime += Time.deltaTime;
            boxAniTime = Mathf.Clamp(boxAniTime, 0, countingAniTime);
            aniBoxNum = (int)Mathf.Lerp((float)preBoxNum, (float)boxNum, boxAniTime/countingAniTime);

            UIManager.instance.m_pGameUI.set_ItemText(MoneyType.Equip, aniBoxNum);
            if (boxAniTime >= countingAniTime)
            {
                boxAniTime = countingAniTime;
                bBoxAni = false;
            }
        }
    }

    public void Update()
    {
        update_NumCountAni();
    }
}
