/// <summary>
/// A gem type placed at a board row and column.
/// </summary>
public class BonusCell
{
	public GemType cellType;
	public int row;
	public int column;

	public BonusCell(GemType cellType, int row, int column)
	{
		this.cellType = cellType;
		this.row = row;
		this.column = column;
	}
}
