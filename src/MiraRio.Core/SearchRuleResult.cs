/// <summary>
/// Three outcomes of a search rule: keep looking, stop looking, or a valid result.
/// </summary>
public enum SearchRuleResult
{
    KeepLooking,
    StopLooking,
    ValidResult
}
