/*
 * One level of a training kind, with value, price and training time held as ObscuredInt. Clone is
 * a memberwise copy.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class TrainingLevel : ICloneable
{
	public TrainingType type;
	public ObscuredInt level;
	public ObscuredInt value;
	public ObscuredInt price;
	public ObscuredInt timeToTrain;

	public TrainingLevel(TrainingType type, int level, int value, int price, int timeToTrain)
	{
		this.type = type;
		this.level = level;
		this.value = value;
		this.price = price;
		this.timeToTrain = timeToTrain;
	}

	public object Clone()
	{
		return MemberwiseClone();
	}
}
