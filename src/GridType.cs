/// <summary>
/// Two grid layout choices: arranged by rows or by columns.
/// </summary>
public enum GridType {RowBased, ColumnBased}
