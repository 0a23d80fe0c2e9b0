/// <summary>
/// Visitor over stages; implementers handle each Stage passed in.
/// </summary>
public interface StageVisitor
{
	void Visit(Stage stage);
}
