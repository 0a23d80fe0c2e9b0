/*
 * Describes the damage percentage for one pairing of source element and level against target
 * element and level. GetKey builds a lookup string from those four values only, so damagePercent
 * is not part of the key.
 */
using System;

public class ElementProperty {
	
	public ElementType sourceType;
	public ElementType targetType;
	public int sourceLevel;
	public int targetLevel;
	public int damagePercent;
	
	public ElementProperty(ElementType sourceType, ElementType targetType, int sourceLevel, int targetLevel, int damagePercent) {
		this.sourceType = sourceType;
		this.targetType = targetType;
		this.sourceLevel = sourceLevel;
		this.targetLevel = targetLevel;
		this.damagePercent = damagePercent;
	}
	
	public static string GetKey(ElementProperty elementProperty) {
		string key = GetKey(elementProperty.sourceType, elementProperty.targetType, elementProperty.sourceLevel, elementProperty.targetLevel);
		return key;
	}
	
	public static string GetKey(ElementType sourceType, ElementType targetType, int sourceLevel, int targetLevel) {
		int sourceTypeInt = Convert.ToInt32(sourceType);
		int targetTypeInt = Convert.ToInt32(targetType);
		// Enums are turned into their underlying integers: a source type of 1, a target type of 2
		// and levels 3 and 4 give "1, 2, 3, 4".
		string key = sourceTypeInt + ", " + targetTypeInt + ", " + sourceLevel + ", " + targetLevel;
		return key;
	}
}
