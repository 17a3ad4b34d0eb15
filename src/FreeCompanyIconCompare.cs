using System.Collections.Generic;

/// <summary>
/// Orders the free company hero icons: the strongest first, then by unit table id.
/// </summary>
public class FreeCompanyIconCompare : IComparer<FreeCompanyUnit_IconObj>
{
	public int Compare(FreeCompanyUnit_IconObj x, FreeCompanyUnit_IconObj y)
	{
		int nCom = y.unitData.power.CompareTo(x.unitData.power);
		if (nCom != 0) return nCom;
		return x.unitData.unitTableID.CompareTo(y.unitData.unitTableID);
	}
}
