/// <summary>
/// Three shop items numbered 0 to 2, and MAXITEMS equals their count.
/// </summary>
[System.Serializable]
public enum ShopItem
{
	ExtendTime = 0,
	LengthenTongue = 1,
	PirateHat = 2,
	MAXITEMS = 3
}
