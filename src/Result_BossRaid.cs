/*
 * Shows the result of a guild boss raid battle and reports it to the server. BringIn runs its
 * setup once. It computes this battle's damage from the raid boss's remaining HP and formats the
 * play time. It starts loading the boss portrait, decides clear or fail from the guild's earlier
 * damage plus this battle's, and sends the result. The server reply updates black coins and the
 * guild raid result; the OK button ends the battle, and backPopUp frees the portrait.
 */
using UnityEngine;
using System.Collections.Generic;

public class Result_BossRaid : UIBase {
	
	public tk2dTextMesh totalDmgText;
	public tk2dTextMesh playTimeText;
	public tk2dTextMesh getRewardNum;

	public tk2dUIItem m_btnOk;

	public Transform m_bossIconTrans;
	public tk2dSprite m_bossIcon;

	public GameObject m_clearInfoObj;
	public GameObject m_failInfoObj;

	public TextLabel clearMsgText;

	public TextMesh m_bossNameTxt;
	public tk2dUIProgressBar m_bossProcessBar;
	public tk2dTextMesh m_bossProcessText;

	string m_sImgName;
	int iconSpriteID;

	Vector3 clearIconPos = new Vector3(96f,63f,0f);

	GuildRaidData m_pRaidData;
	
	public override void BringIn() {
		base.BringIn();

		if( !m_bInit ) {
			m_btnOk.OnClick += TouchOkBtn;
			
			m_pRaidData = GuildManager.instance.guildRaidData;

			// Damage is the fixed raid HP minus the boss's current HP, so 50000 with 32000 left
			// shows 18000.
			totalDmgText.text = (DefineClass.RaidBossHp - (int)BattleManager.instance.m_pRaidBossCon.get_UnitData(StatType.Hp)).ToString();
			
			// Seconds are the time limit minus roundPlayTime, split into zero-padded minutes and
			// seconds, so 125 shows 02 and 05.
			int _playTime = (int)(DefineClass.MAX_RaidBATTLETIME - BattleManager.instance.roundPlayTime);
			
			playTimeText.text = string.Format(TextData.StatInfoText[12],UtilMain.NumFrontAddZero( 2, _playTime/60), UtilMain.NumFrontAddZero( 2, _playTime%60));
			
			// 클리어 시 획득 블랙 코인.
			getRewardNum.text = UtilMain.NumFrontAddZero( 2, m_pRaidData.raidTable.RwdBlcCo);
			
			// 보스 캐릭터
			m_bossIcon.gameObject.SetActive(false);
			// 아이템 idx * 10 + grade
			iconSpriteID = m_pRaidData.unitTable.assetID / 10;
			m_sImgName = AssetManager.instance.LoadSpriteCollection( MoneyType.Mon, imageLoadComDel);
			
			int _damage = DefineClass.RaidBossHp - (int)BattleManager.instance.m_pRaidBossCon.get_UnitData(StatType.Hp);

			// A battle clears when the guild total reaches the boss HP: BossHp 1000, TotalDmg 700
			// and damage 300 give 1000 <= 1000, which clears.
			bool _bClear = m_pRaidData.BossHp <=  m_pRaidData.TotalDmg + _damage;
			m_clearInfoObj.SetActive( _bClear );
			m_failInfoObj.SetActive( !_bClear );

			if( _bClear ) {
				m_bossIconTrans.localPosition = clearIconPos;
				clearMsgText.text = TextData.GuildUIText[34];
			}
			else {
				m_bossNameTxt.text = TextData.FormatText( TextData.GuildUIText[83],TableDataManager.instance.get_StageTableData( GameData.SelectStage.stageIndex ).stageName );
				// The bar shows combined damage over boss HP, so 900 of 1000 fills to 0.9.
				m_bossProcessBar.Value = (float)( m_pRaidData.TotalDmg + _damage ) / (float)m_pRaidData.BossHp;
				m_bossProcessText.text = ( m_pRaidData.TotalDmg + _damage > m_pRaidData.BossHp ? 0 : m_pRaidData.BossHp - ( m_pRaidData.TotalDmg + _damage )).ToString();
			}
			
			// The reply is handled in reciveRaidResultDel.
			NetManager.instance.Send_GuildRaidEnd( m_pRaidData.OpenStgIdx, _damage , reciveRaidResultDel );
			
			// The flag stops later BringIn calls from resending the result or adding the OK
			// handler again.
			m_bInit = true;
		}
	}

	void reciveRaidResultDel(Dictionary<string,object> _pData) {
		UserMain.instance.updateSeverPoint( MoneyType.BlkCo, System.Convert.ToInt32(JsonDecode.toInt(JsonKey.BlkCo, _pData)));
		
		// This value is measured against the fixed raid HP, the same as the displayed damage.
		GuildManager.instance.set_GuildRaidResult( DefineClass.RaidBossHp - (int)BattleManager.instance.m_pRaidBossCon.get_UnitData(StatType.Hp) , _pData);
		
		SoundManager.instance.playFxSound( SoundIndex.Gacha_hero );
	}

	void imageLoadComDel(string _imgName) {
		m_bossIcon.gameObject.SetActive(true);
		AssetManager.instance.setAssetSprite( _imgName, m_bossIcon, iconSpriteID.ToString() );
	}
	
	void TouchOkBtn() {
		// 배틀 종료.
		BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
		Main.instance.set_State(MainState.EndGame);
	}
	
	/// <summary>
	/// Clears the name after releasing, so a second call releases nothing.
	/// </summary>
	public override void backPopUp() {
		base.backPopUp();

		if( !string.IsNullOrEmpty( m_sImgName ) ) {
			AssetManager.instance.ReleaseAsset(m_sImgName);
			m_sImgName = null;
		}
	}
}
