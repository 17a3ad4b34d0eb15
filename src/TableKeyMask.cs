/// <summary>
/// Bit shifts that split a table key into its parts, four bits a level; for example an etc item
/// key shifted right by Third gives its item type.
/// </summary>
public enum TableKeyMask
{
    First = 12,
    Second = 8,
    Third = 4,
}
