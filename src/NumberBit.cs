/// <summary>
/// Holds one decimal digit that Tick advances, wrapping 9 back to 0.
/// </summary>
public class NumberBit
{
	public int value;

	public void Tick()
	{
		value = value + 1;
		if(value > 9)
		{
			value = 0;
		}
	}
}
