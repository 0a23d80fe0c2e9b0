using UnityEngine;

// One thumb of a ReuseScrollView: it is given a data to show, and cleared when the list no longer needs it.
public abstract class AbstractReuseScrollItem : MonoBehaviour
{
	public AbstractThumbData data { get; private set; }

	public void SetData(AbstractThumbData thumbData)
	{
		// data is set before Init, so Init may read it.
		data = thumbData;
		Init(thumbData);
	}

	public abstract void Init(AbstractThumbData data);

	public abstract void Clear();
}
