/// <summary>
/// A board position given as row and column.
/// </summary>
public class GemVector
{
	public int row;
	public int column;

	public GemVector(int row, int column)
	{
		this.row = row;
		this.column = column;
	}
}
