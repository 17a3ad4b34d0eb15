/// <summary>
/// Normal is 0 and the default. The other four follow in the order listed.
/// </summary>
public enum AIType
{
    Normal = 0,    //기본
    AttackTanker,  //물리 딜러형     브레이커
    AttackADDealer,//물리 원거리 딜러 헌터
    AttackSupporter,//서포터형     네크로맨서
    AttackAPDealer,//마법 원거리 딜러 소서러
}
