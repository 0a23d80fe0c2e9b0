/*
 * Indexes buff models by buff type. If a type repeats, the later model in the list replaces the
 * earlier one.
 */
using System.Collections.Generic;

public class BuffTypeData
{
	public Dictionary<BuffType, BuffTypeModel> buffTypeModelDict;

	public BuffTypeData(List<BuffTypeModel> buffTypeModelList)
	{
		buffTypeModelDict = new Dictionary<BuffType, BuffTypeModel>();
		buffTypeModelList.ForEach(buffTypeModel => buffTypeModelDict[buffTypeModel.buffType] = buffTypeModel);
	}
}
