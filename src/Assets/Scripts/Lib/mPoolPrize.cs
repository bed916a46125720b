// a prize of a table's pools: its id (1..10) and colour (0 yellow, 1 blue, 2 red)
public class mPoolPrize
{
	public int id;
	public int color;
}
