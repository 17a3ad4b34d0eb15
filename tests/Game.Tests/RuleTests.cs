/*
 * Checks battle, table, clock and mission rules on live game objects. HeldBattle is built once for
 * BattleRuleTests: it taps from the lobby into stage 65, fills the party, waits for the battle
 * state and holds every unit still. The tests then call damage, heal, buff and targeting methods
 * directly on those held units. Each BattleRuleTests instance first calls Restore and then fixes
 * avoid, crit, penetration and defence so that every hit lands the same way.
 * TableTimeAndMissionRuleTests needs no battle: it feeds stored or hand-made replies to the table
 * loader, the time manager and the mission sort, then puts the stored data or the clock back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on: damage, buffs, skill and AI targeting on the units of a real stage
// battle held still; table parsing, server time and mission order on the game's own managers.

// Stage 65 started from the world map as a player starts it; every unit is paused once the fight begins.
public class HeldBattle : IDisposable
{
	/// <summary>
	/// Stamina as it was before the stage start spent some; Dispose writes it back so later tests
	/// see the same player.
	/// </summary>
	long m_WtBell;

	public HeldBattle()
	{
		// Starting from the lobby makes the story button and the stage icons the ones the taps
		// below expect.
		GameSession.ToLobby();
		m_WtBell = UserMain.instance.playerPoint(MoneyType.WtBell);
		GameSession.Tap("m_StoryBtn");
		// The icon is found by index among all scene objects, and First throws if stage 65 is not
		// on the map. A stage icon carries either a normal or a boss button, so whichever is set
		// gets clicked.
		StageObj icon = UnityEngine.Object.FindObjectsOfType<StageObj>().First(s => s.m_nStageIndex == 65);
		(icon.m_NormalStageBtn != null ? icon.m_NormalStageBtn : icon.m_BossStageBtn).SimulateClick();
		FrameLoop.Run(2);
		((UI_NormalStgEnterInfo)UIManager.instance.NowUiBase()).m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		UI_NormalStgEnterSetParty party = (UI_NormalStgEnterSetParty)UIManager.instance.NowUiBase();
		// Tops the party up to five with unselected units; with three already chosen, two are
		// tapped. ToList takes a snapshot, so the clicks that change selection do not alter the
		// sequence being walked.
		foreach (Unit_IconObj u in party.m_aUnitList.Where(u => !u.m_bIsSelect).Take(5 - party.partyUnitTableList.Count).ToList())
		{
			u.m_UnitIconObj.SimulateClick();
			FrameLoop.Run(1);
		}
		party.m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		// A party short of five gets a confirm popup before the start goes through.
		if (GameSession.Popup == PopUpUI.NormalPop)
			GameSession.Tap("btn_Yes");
		// Allows up to 900 frames for the start request, loading and round intro; the fixture
		// fails if the battle never begins.
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Game && BattleManager.instance.battleState == BattleState.Battle, 900));
		// Holding the units means no AI moves or attacks between test steps, so HP and stats
		// change only through the tests' direct calls.
		UnitManager.instance.pause_Unit(null);
	}

	public List<ComponentController> Heroes { get { return UnitManager.instance.heroUnitList; } }
	public List<ComponentController> Monsters { get { return UnitManager.instance.monUnitList; } }

	/// <summary>
	/// Every stat Restore puts back from the table values. Hp is not among them because the heal in
	/// Restore refills it.
	/// </summary>
	static readonly StatType[] Stats = { StatType.AD, StatType.AP, StatType.AdDefence, StatType.ApDefence, StatType.Cri,
		StatType.AdAvoid, StatType.ApAvoid, StatType.ReduceAdDefence, StatType.ReduceApDefence, StatType.MaxHp,
		StatType.LifeSteal, StatType.Reflect, StatType.ReduceDmg };

	// Back to the table stats and full HP; the monsters get HP enough that no test's hits kill them.
	public void Restore()
	{
		// Monster MaxHp is raised after the table value is written back. The 1000000 heal then
		// fills each unit to its MaxHp, which the heal assert in the lifesteal test relies on.
		foreach (ComponentController c in Heroes.Concat(Monsters))
		{
			foreach (StatType s in Stats)
				c.reset_InGameUnitData(s, c.get_OriData(s));
			if (c.get_TeamType() == TeamType.Monster)
				c.reset_InGameUnitData(StatType.MaxHp, 100000f);
			c.set_Heal(1000000, false, false);
		}
	}

	/// <summary>
	/// xUnit shares one class fixture across all of BattleRuleTests, so this runs once, after the
	/// last of those tests.
	/// </summary>
	public void Dispose()
	{
		UserMain.instance.updateSeverPoint(MoneyType.WtBell, m_WtBell);
		GameSession.ToLobby();
	}
}

/// <summary>
/// xUnit builds HeldBattle once and a new BattleRuleTests for each test, so the constructor's
/// Restore and Set run before every test.
/// </summary>
public class BattleRuleTests : IClassFixture<HeldBattle>
{
	readonly HeldBattle m_Battle;
	readonly ComponentController m_Hero, m_Mon;

	public BattleRuleTests(HeldBattle _battle)
	{
		m_Battle = _battle;
		m_Battle.Restore();
		// In most tests the first hero hits and the first monster takes the hit.
		m_Hero = _battle.Heroes[0];
		m_Mon = _battle.Monsters[0];
		// No roll decides these hits: the attacker pierces all avoid, the target resists every crit.
		Set(m_Hero, StatType.AdAvoid, 100000f, StatType.ApAvoid, 100000f, StatType.Cri, 0f, StatType.ReduceAdDefence, 0f,
			StatType.ReduceApDefence, 0f, StatType.LifeSteal, 0f);
		// With zero monster defence and reflect, a 100 AD hit costs exactly 100 HP unless a test
		// sets defence.
		Set(m_Mon, StatType.AdAvoid, 0f, StatType.ApAvoid, 0f, StatType.Cri, 100000f, StatType.AdDefence, 0f,
			StatType.ApDefence, 0f, StatType.Reflect, 0f);
	}

	/// <summary>
	/// Takes stat and value pairs; any numeric value is converted to float, and an odd count throws
	/// on the missing value.
	/// </summary>
	static void Set(ComponentController _c, params object[] _pairs)
	{
		for (int i = 0; i < _pairs.Length; i += 2)
			_c.reset_InGameUnitData((StatType)_pairs[i], Convert.ToSingle(_pairs[i + 1]));
	}

	/// <summary>
	/// HP is truncated to int so Hit can compare whole points.
	/// </summary>
	static int Hp(ComponentController _c) { return (int)_c.get_UnitData(StatType.Hp); }

	// The HP the target loses to one hit of the attacker.
	static int Hit(ComponentController _from, ComponentController _to, int _ad, int _ap, DamageData.DamageType _type = DamageData.DamageType.Normal)
	{
		int before = Hp(_to);
		// Only the attacker, AD, AP and damage type vary between calls; every other argument is
		// the same for each hit.
		_to.set_Damage(new DamageData(_from, _ad, _ap, false, false, _from.get_SubDamageData(), null, 1, _type));
		return before - Hp(_to);
	}

	[Fact]
	public void DefenceTakesAFifthOfItselfLessWhatThePenetrationPierces()
	{
		Set(m_Mon, StatType.AdDefence, 50f, StatType.ApDefence, 100f);
		Set(m_Hero, StatType.ReduceAdDefence, 25f);               // pierces 25 / 125 = 0.2
		// AD defence 50 takes a fifth of itself, 10. The 0.2 pierced gives back 2 of that, so the
		// hit costs 92.
		Assert.Equal(100 - 10 + 2, Hit(m_Hero, m_Mon, 100, 0));
		// AP defence 100 takes 20, and no AP penetration is set, so the hit costs 80.
		Assert.Equal(100 - 20, Hit(m_Hero, m_Mon, 0, 100));
		// True damage ignores defence.
		Assert.Equal(100, Hit(m_Hero, m_Mon, 100, 0, DamageData.DamageType.True));
	}

	[Fact]
	public void ACriticalHitIsHalfAgainBeforeDefenceAndAnAvoidedHitCostsNothing()
	{
		Set(m_Mon, StatType.AdDefence, 50f, StatType.Cri, 0f);
		Set(m_Hero, StatType.Cri, 100000f);
		// With the monster's Cri at 0 and the hero's raised, the hit crits: 100 becomes 150, then
		// defence 50 takes 10.
		Assert.Equal(150 - 10, Hit(m_Hero, m_Mon, 100, 0));
		// A true hit stays at 100 even with crit set.
		Assert.Equal(100, Hit(m_Hero, m_Mon, 100, 0, DamageData.DamageType.True));

		// Swapping the avoid values makes the monster dodge, so neither an AD nor an AP hit
		// changes its HP.
		Set(m_Mon, StatType.AdAvoid, 100000f, StatType.ApAvoid, 100000f);
		Set(m_Hero, StatType.AdAvoid, 0f, StatType.ApAvoid, 0f);
		Assert.Equal(0, Hit(m_Hero, m_Mon, 100, 0));
		Assert.Equal(0, Hit(m_Hero, m_Mon, 0, 100));
	}

	[Fact]
	public void AShareOfHpHitTakesThatShareOfWhatIsLeftPastDefence()
	{
		Set(m_Mon, StatType.AdDefence, 1000f);
		// Takes half the current HP with a true hit. HP stays well above zero because Restore gave
		// monsters 100000.
		Hit(m_Hero, m_Mon, Hp(m_Mon) / 2, 0, DamageData.DamageType.True);
		int left = Hp(m_Mon);
		// The 10 is read as a share of HP left, rounded up: with 50000 left it costs 5000, and
		// defence 1000 does not reduce it.
		Assert.Equal(Mathf.CeilToInt(left * 0.1f), Hit(m_Hero, m_Mon, 10, 0, DamageData.DamageType.TargetHpPer));
	}

	[Fact]
	public void ReductionLifeStealAndHealingMoveTheRightUnitsHp()
	{
		Set(m_Mon, StatType.ReduceDmg, 50f);
		// ReduceDmg 50 halves the 100 hit.
		Assert.Equal(50, Hit(m_Hero, m_Mon, 100, 0));

		Set(m_Mon, StatType.ReduceDmg, 0f, StatType.ApAvoid, 100000f);   // the monster's AP hit gets through
		Set(m_Hero, StatType.LifeSteal, 20f, StatType.ApAvoid, 0f);
		// Taking 300 from the hero first leaves room under MaxHp, so the lifesteal heal is not
		// capped.
		Hit(m_Mon, m_Hero, 0, 300, DamageData.DamageType.True);
		int heroHp = Hp(m_Hero);
		Assert.Equal(100, Hit(m_Hero, m_Mon, 100, 0));
		// LifeSteal 20 on a hit of 100 heals the attacker 20.
		Assert.Equal(heroHp + 20, Hp(m_Hero));

		m_Hero.set_Heal(1000000, false, false);
		// A heal far above the loss stops at MaxHp.
		Assert.Equal((int)m_Hero.get_UnitData(StatType.MaxHp), Hp(m_Hero));
	}

	[Fact]
	public void ABuffRaisesItsStatWhileItLastsAndEndsOnTheFrameLoop()
	{
		float ad = m_Hero.get_OriData(StatType.AD);
		// The finally block undoes this call and set_ControllPos, leaving the hero held as the
		// other tests expect.
		UnitManager.instance.pause_Unit(m_Hero);
		m_Hero.set_ControllPos(true);     // runs its components, but does not fight
		try
		{
			m_Hero.add_Buff(BuffSkillType.Buff_AdUp, BuffType.Buff, BuffStatType.Per, 20f, 1f);
			m_Hero.add_Buff(BuffSkillType.Buff_AdUp, BuffType.Buff, BuffStatType.Fixed, 10f, 2f);
			// The fixed buff adds first and the percent buff scales the sum: AD 100 becomes (100 +
			// 10) * 1.2 = 132, compared to 3 decimals.
			Assert.Equal((ad + 10f) * 1.2f, m_Hero.get_UnitData(StatType.AD), 3);
			m_Hero.add_Buff(BuffSkillType.Debuff_AdDown, BuffType.Debuff, BuffStatType.Per, 150f, 0.5f);
			// A 150% cut would push AD below zero, but the stat stops at 0.
			Assert.Equal(0f, m_Hero.get_UnitData(StatType.AD));

			FrameLoop.Run(20);                                           // 0.67 s at 30 frames a second
			// The 0.5 s debuff has run out; both 1 s and 2 s buffs remain.
			Assert.Equal((ad + 10f) * 1.2f, m_Hero.get_UnitData(StatType.AD), 3);
			FrameLoop.Run(12);
			// After 32 frames, about 1.07 s, the 1 s percent buff is gone and only the fixed 10
			// remains.
			Assert.Equal(ad + 10f, m_Hero.get_UnitData(StatType.AD), 3);
			FrameLoop.Run(32);
			// After 64 frames, about 2.13 s, every buff has ended and AD is the table value again.
			Assert.Equal(ad, m_Hero.get_UnitData(StatType.AD), 3);
		}
		finally
		{
			m_Hero.set_ControllPos(false);
			UnitManager.instance.pause_Unit(null);
		}
	}

	[Fact]
	public void ASkillConditionPicksItsUnitOnTheSideTheSkillAims()
	{
		// The first argument gives the caster's side: true acts as a hero, so MyTeam means heroes.
		// With false, the sides swap.
		Assert.Equal(TeamType.Hero, UnitManager.instance.get_SkillSendTeamType(true, SkillTarget.MyTeam));
		Assert.Equal(TeamType.Monster, UnitManager.instance.get_SkillSendTeamType(true, SkillTarget.EnemyTeam));
		Assert.Equal(TeamType.Monster, UnitManager.instance.get_SkillSendTeamType(false, SkillTarget.MyTeam));
		Assert.Equal(TeamType.Hero, UnitManager.instance.get_SkillSendTeamType(false, SkillTarget.EnemyTeam));

		List<ComponentController> heroes = m_Battle.Heroes;
		Assert.True(heroes.Count >= 3);
		// Each condition gets a unit that stands out by far: MaxHp 1 for HpLow and AD 100000 for
		// ADHigh.
		Set(heroes[1], StatType.MaxHp, 1f);
		Set(heroes[2], StatType.AD, 100000f);
		Set(m_Mon, StatType.ApAvoid, 100000f);
		// The last hero loses half its HP, so NowHpLow, which goes by current HP, picks a
		// different hero than HpLow.
		Assert.True(Hit(m_Mon, heroes[heroes.Count - 1], 0, Hp(heroes[heroes.Count - 1]) / 2, DamageData.DamageType.True) > 0);
		Assert.Same(heroes[1], UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.HpLow));
		Assert.Same(heroes[2], UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.ADHigh));
		Assert.Same(heroes[heroes.Count - 1], UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.NowHpLow));
		Set(m_Battle.Monsters[1], StatType.AP, 100000f);
		// This needs at least two monsters on the stage.
		Assert.Same(m_Battle.Monsters[1], UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Monster, SkillTargetCondi.ApHigh));
	}

	[Fact]
	public void AUnitsAiTargetsTheNearestLivingEnemy()
	{
		// Both monsters are moved to set distances from the hero, and their positions are put back
		// in finally.
		ComponentController far = m_Battle.Monsters[0], near = m_Battle.Monsters[1];
		Vector3 farPos = far.get_transform.position, nearPos = near.get_transform.position;
		try
		{
			Vector3 at = m_Hero.get_Pos();
			far.get_transform.position = at + new Vector3(8f, 0f, 0f);
			// The near monster stands 3 units away, the far one 8.
			near.get_transform.position = at + new Vector3(0f, 0f, -3f);
			AIComponent ai = (AIComponent)m_Hero.get_Component(ComponentType.AIComponent);
			ai.find_Target();
			Assert.Same(near, ai.get_TargetUnit());

			// Moving the near one out to 20 makes the first monster the nearest.
			near.get_transform.position = at + new Vector3(20f, 0f, 0f);
			ai.find_Target();
			Assert.Same(far, ai.get_TargetUnit());

			AIComponent monAi = (AIComponent)far.get_Component(ComponentType.AIComponent);
			monAi.find_Target();
			// The monster's pick is checked against the hero nearest by straight distance,
			// computed here.
			ComponentController nearestHero = m_Battle.Heroes.OrderBy(h => Vector3.Distance(h.get_Pos(), far.get_Pos())).First();
			Assert.Same(nearestHero, monAi.get_TargetUnit());
		}
		finally
		{
			far.get_transform.position = farPos;
			near.get_transform.position = nearPos;
		}
	}
}

/// <summary>
/// These tests change shared game managers and put them back themselves, with no fixture.
/// </summary>
public class TableTimeAndMissionRuleTests
{
	// The rows of one table in the title's reply (GetReferenceDB), in the real shape.
	static Dictionary<string, object> TableReply(int _tableID)
	{
		// Searches the stored replies of the table request on disk; the first file holding this
		// table ID wins, and null means none did.
		foreach (string file in Directory.GetFiles(Path.Combine(GameSession.Server.RepliesDir, "GetReferenceDB")))
		{
			// A reply's Data maps each table ID, as a string, to that table's object.
			Dictionary<string, object> data = (Dictionary<string, object>)((Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(file)))["Data"];
			if (data.ContainsKey(_tableID.ToString()))
				return (Dictionary<string, object>)data[_tableID.ToString()];
		}
		return null;
	}

	[Fact]
	public void ATableReplyFillsItsRowsAndABadRowFaultsTheLoad()
	{
		GameSession.ToLobby();
		Dictionary<string, object> reply = TableReply((int)TableIndex.EtcItem);
		List<object> rows = (List<object>)reply["Data"];
		// Row 49 of the item table; each row is a list whose first field is its index.
		List<object> ticket = (List<object>)rows.First(r => Convert.ToInt32(((List<object>)r)[0]) == 49);
		// A copy, so the stored row stays as it was for the later loads.
		List<object> changed = new List<object>(ticket);
		// The values 2, 7 and 123 and the new name come back as grade, val, sellPrice and name in
		// the assert below; type and no keep their stored values.
		changed[1] = 2L; changed[2] = 7L; changed[5] = 123L; changed[6] = "Ticket B";
		try
		{
			// Loads a reply whose only row is the changed one.
			TableDataManager.instance.loadData((int)TableIndex.EtcItem, new Dictionary<string, object> { { "TableId", 26L }, { "Data", new List<object> { changed } } });
			EtcItemTableData row = TableDataManager.instance.get_EtcItemTableData(49);
			Assert.Equal(new object[] { 49, EtcItemType.ClrTicket, 1, 2, 7, 123, "Ticket B" },
				new object[] { row.idx, row.type, row.no, row.grade, row.val, row.sellPrice, row.name });

			List<object> shortRow = ticket.Take(5).ToList();
			// A five-field row makes the load throw. The good row ahead of it is still taken in,
			// so row 49 gets back its stored name.
			Assert.ThrowsAny<ArgumentException>(() => TableDataManager.instance.loadData((int)TableIndex.EtcItem,
				new Dictionary<string, object> { { "Data", new List<object> { ticket, shortRow } } }));
			Assert.Equal(ticket[6], TableDataManager.instance.get_EtcItemTableData(49).name);
		}
		finally
		{
			// Reloading the stored reply puts the whole table back for other tests.
			TableDataManager.instance.loadData((int)TableIndex.EtcItem, reply);
		}
	}

	[Fact]
	public void TheServerClockOpensDungeonsByWeekAndHourBitsAndCountsDown()
	{
		GameSession.ToLobby();
		TimeManager tm = TimeManager.instance;
		DateTime server = new DateTime(2024, 5, 15, 13, 30, 0);    // a Wednesday
		try
		{
			// A canned time reply, written with the manager's own format string so its parser
			// reads it.
			GameSession.Server.SetReply("GetSerTm", "{\"Data\":{\"ServerTime\":\"" + server.ToString(tm.m_sTimeParser) + "\"}}");
			tm.GetServerTime();
			// The reply arrives over frames. Now must come within 5 seconds of the set time inside
			// 120 frames.
			Assert.True(FrameLoop.RunUntil(() => Math.Abs((tm.Now - server).TotalSeconds) < 5, 120), "server time " + tm.Now);

			// Day bits are 1 << DayOfWeek and hour bits are 1 << hour, so Wednesday with hour 13
			// matches 13:30.
			Assert.True(tm.checkDayWeekHourBit(1 << (int)DayOfWeek.Wednesday, 1 << 13));
			// A zero mask stands for any day and any hour.
			Assert.True(tm.checkDayWeekHourBit(0, 0));
			Assert.False(tm.checkDayWeekHourBit(1 << (int)DayOfWeek.Tuesday, 0));
			// Hour 14 does not match 13:30 even with any day allowed.
			Assert.False(tm.checkDayWeekHourBit(0, 1 << 14));
			// Hour bit 15 on any day opens at 15:00 on the same day.
			Assert.Equal(new DateTime(2024, 5, 15, 15, 0, 0), tm.checkDayWeekHourOpenTime(0, 1 << 15));
			// Wednesday at any hour closes at the midnight that follows.
			Assert.Equal(new DateTime(2024, 5, 16, 0, 0, 0), tm.checkDayWeekHourCloseTime(1 << (int)DayOfWeek.Wednesday, 0));

			// Days print as the number with the day text, two spaces, then hh:mm:ss. The half
			// second is dropped, not rounded.
			Assert.Equal("1" + TextData.TimeText[8] + "  02:03:04", tm.getCountDownText(tm.Now + new TimeSpan(1, 2, 3, 4, 500)));
			Assert.Equal("00:09:59", tm.getCountDownText(tm.Now + new TimeSpan(0, 9, 59) + TimeSpan.FromMilliseconds(500)));
			// A time already past shows zeros.
			Assert.Equal("00:00:00", tm.getCountDownText(tm.Now.AddHours(-1)));
			Assert.Equal(server, tm.ParseExact(server.ToString(tm.m_sTimeParser)));
		}
		finally
		{
			// Sets the clock back to the machine's time and waits for it, so later tests read a
			// normal Now.
			GameSession.Server.SetReply("GetSerTm", "{\"Data\":{\"ServerTime\":\"" + DateTime.Now.ToString(tm.m_sTimeParser) + "\"}}");
			tm.GetServerTime();
			FrameLoop.RunUntil(() => Math.Abs((tm.Now - DateTime.Now).TotalSeconds) < 5, 120);
			GameSession.Server.ClearReplies();
		}
	}

	// MissionTests check the order by status; within one status the kind decides.
	[Fact]
	public void MissionsOfOneStatusPutSoulStoneRewardsOrSpecialIndicesFirst()
	{
		GameSession.ToLobby();
		// Each row gives the index first and the status third. All three are Open, so only the
		// kind orders them.
		List<MissionData> login = new[] { 6006, 6005, 6007 }.Select(i => new MissionData(new List<object> { i, 0, (int)MissionSta.Open })).ToList();
		login.Sort(new MissionCompare(MissionType.Always));
		Assert.Equal(6007, login[0].idx);           // the soul stone reward

		List<MissionData> special = new[] { 10003, 10001, 10002 }.Select(i => new MissionData(new List<object> { i, 0, (int)MissionSta.Open })).ToList();
		special.Sort(new MissionCompare(MissionType.Special));
		// Special missions sort by ascending index.
		Assert.Equal(new[] { 10001, 10002, 10003 }, special.Select(m => m.idx));
	}
}
