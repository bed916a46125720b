// One slot of the prize wheel (economy data).
public class mWheelSlot
{
	public float startAngle;
	public float endAngle;
	public float probability;	// percent, the slots add up to 100
	public int quantity;
	public int rewardType;		// 1 coins, 2 bucks, 3 gold bars, 7 diamonds, any other a prize
}
