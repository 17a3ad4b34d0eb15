/// <summary>
/// Items of type T expose settable prev and next links for chaining.
/// </summary>
public interface IEZLinkedListItem<T>
{
    T prev { get; set; }
    T next { get; set; }
}
