// The data shown by one thumb of a scroll list.
public abstract class AbstractThumbData
{
}
