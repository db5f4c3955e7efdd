/// <summary>
/// A cash and gold amount pair, added by addResource and parsed by Host from "cash,gold".
/// </summary>
public class Resource {

	public int cash;

	public int gold;

	public Resource(int cash, int gold)
	{
		this.cash = cash;
		this.gold = gold;
	}
}
