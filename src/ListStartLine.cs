/// <summary>
/// A plain value type holding two integer fields, a and b.
/// </summary>
public struct ListStartLine {
    public int a;
    public int b;
}
