public enum HeroType
{
    /// <summary>
    /// Max is 2, one past APHero.
    /// </summary>
    ADHero = 0,         // AD 기반 영웅
    APHero,             // AP 기반 영웅
    Max
}
