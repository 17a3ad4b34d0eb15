/*
 * Holds a fixed set of unit combat stats and turns their difference against another stat set into
 * display lines. get_StatList subtracts the other set's values from this one's and formats one
 * line for each stat that differs, using TextData format strings. Equal sets give an empty list.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class UnitStatData
{
	public UnitStatData(int _HP, int _AD, int _AP, int _AdDef, int _ApDef, float _AdAvd, float _ApAvd, float _Cri) {
		m_nMaxHp = _HP;
		m_nAD = _AD;
		m_nAP = _AP;
		m_nAdDefence = _AdDef;
		m_nApDefence = _ApDef;
		m_fAdAvoid = _AdAvd;
		m_fApAvoid = _ApAvd;
		m_fCri = _Cri;
	}

	public int HP { get { return m_nMaxHp; } }

	public int AD { get { return m_nAD; } }
	public int AP { get { return m_nAP; } }
	public int AdDefence { get { return m_nAdDefence; } }
	public int ApDefence { get { return m_nApDefence; } }
	public float AdAvoid { get { return m_fAdAvoid; } }
	public float ApAvoid { get { return m_fApAvoid; } }
	public float Cri { get { return m_fCri; } }

	#region Private
	private int m_nMaxHp;

	private int m_nAD;
	private int m_nAP;
	private int m_nAdDefence;
	private int m_nApDefence;
	private float m_fAdAvoid;
	private float m_fApAvoid;
	private float m_fCri;
	#endregion

	/// <summary>
	/// Each line is StatInfoText[0] filled with a StatTypeText label and the difference formatted
	/// by StatInfoText[4]. The order is AD, AP, both defences, both avoids, then Cri, and HP is not
	/// compared. Example: this AD 120 against AD 100 adds one line carrying 20. Negative
	/// differences pass through unchanged.
	/// </summary>
	public List<string> get_StatList(UnitStatData _data) {
		List<string> _list = new List<string>();

		if ( m_nAD - _data.AD != 0 ) {
			_list.Add(string.Format(TextData.StatInfoText[0], TextData.StatTypeText[1], (string.Format(TextData.StatInfoText[4], m_nAD-_data.AD)) ));
		}
		if ( m_nAP - _data.AP != 0 ) {
			_list.Add(string.Format(TextData.StatInfoText[0], TextData.StatTypeText[2], (string.Format(TextData.StatInfoText[4], m_nAP-_data.AP)) ));
		}
		if ( m_nAdDefence - _data.AdDefence != 0 ) {
			_list.Add(string.Format(TextData.StatInfoText[0], TextData.StatTypeText[3], (string.Format(TextData.StatInfoText[4], m_nAdDefence-_data.AdDefence)) ));
		}
		if ( m_nApDefence - _data.ApDefence != 0 ) {
			_list.Add(string.Format(TextData.StatInfoText[0], TextData.StatTypeText[4], (string.Format(TextData.StatInfoText[4], m_nApDefence-_data.ApDefence)) ));
		}
		// Float stats use exact inequality, so any nonzero difference, however small, adds a line.
		if ( m_fAdAvoid - _data.AdAvoid != 0f ) {
			_list.Add(string.Format(TextData.StatInfoText[0], TextData.StatTypeText[9], (string.Format(TextData.StatInfoText[4], m_fAdAvoid-_data.AdAvoid)) ));
		}
		if ( m_fApAvoid - _data.ApAvoid != 0f ) {
			_list.Add(string.Format(TextData.StatInfoText[0], TextData.StatTypeText[10], (string.Format(TextData.StatInfoText[4], m_fApAvoid-_data.ApAvoid)) ));
		}
		if ( m_fCri - _data.Cri != 0f ) {
			_list.Add(string.Format(TextData.StatInfoText[0], TextData.StatTypeText[7], (string.Format(TextData.StatInfoText[4], m_fCri-_data.Cri)) ));
		}

		return _list;
	}
}
