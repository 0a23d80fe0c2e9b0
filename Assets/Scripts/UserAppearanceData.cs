/*
 * One appearance item for a gender, with a sort order; the constructor leaves stance false.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class UserAppearanceData : AbstractThumbData {
	public string name;
	public Gender gender;
    public int order;
    public bool stance;

	public UserAppearanceData(string name, Gender gender, int order){
		this.name = name;
		this.gender = gender;
        this.order = order;
	}
}
