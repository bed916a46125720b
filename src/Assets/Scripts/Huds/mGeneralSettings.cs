// General economy settings: the karma meter steps (the meter runs 0 to 100).
public class mGeneralSettings
{
	public float minKarma;
	public float midKarma;
	public float maxKarma;
}
